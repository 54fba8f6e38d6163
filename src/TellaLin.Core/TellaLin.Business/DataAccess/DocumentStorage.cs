/*
 * Stores and reads document folders, document records, document types and deduplicated binary
 * document content through the PrilaVia mapper, using the given TellaLin database connection. Read
 * methods open a short-lived LinqProvider per call, while write methods wrap their mapper calls in
 * a TDC.Transaction and commit at the end. Document records live in one table per SourceData area,
 * and GetDocumentType picks the mapped class for every per-area query, delete and count. Binary
 * content is kept apart from the records and keyed by a hex string of its SHA-256 hash, so several
 * records can point to one content row through CONTENT_ID. CanDeleteDocumentContentReference,
 * DeleteDocumentContent and DeleteUnreferencedDocumentContent check or remove content that records
 * no longer share.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;

using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TDC = TellaLin.Common.DataAccess;


namespace TellaLin.Business.DataAccess
{
    /// <summary>
    /// Dataprovider für die Speicherung von Dateien (Dokumenten)
    /// </summary>
    public class DocumentStorage : TellaLinDataAccessBase, IDocumentStorage
    {
        /// <summary>
        /// Deletes every content row that no document table points to: each LEFT JOIN keeps the
        /// content row, and a NULL CONTENT_ID on that side means there is no match in that table. A
        /// row survives if any one of the eight tables references it. The same eight tables are
        /// counted in CanDeleteDocumentContentReference, so a new document table must be added to
        /// both.
        /// </summary>
        private const string DELETE_UNREFERENCED_DOCUMENT_CONTENT = @"DELETE DC
FROM TP_DOCUMENT_CONTENT DC
LEFT JOIN TP_ACTIVE_ENTRIES_DOC AED ON DC.Id = AED.CONTENT_ID
LEFT JOIN TP_CUSTOMERS_DOC CD ON DC.Id = CD.CONTENT_ID
LEFT JOIN TP_ANWENDER_DOC AD ON DC.Id = AD.CONTENT_ID
LEFT JOIN TP_PROJECTS_DOC PD ON DC.Id = PD.CONTENT_ID
LEFT JOIN TP_TASKS_DOC TD ON DC.Id = TD.CONTENT_ID
LEFT JOIN TP_ENTRIES_DOC ED ON DC.Id = ED.CONTENT_ID
LEFT JOIN TP_USERGROUP_DOC UGD ON DC.Id = UGD.CONTENT_ID
LEFT JOIN TP_SUMMARY_DOC SD ON DC.Id = SD.CONTENT_ID
WHERE AED.CONTENT_ID IS NULL
  AND CD.CONTENT_ID IS NULL
  AND AD.CONTENT_ID IS NULL
  AND PD.CONTENT_ID IS NULL
  AND TD.CONTENT_ID IS NULL
  AND ED.CONTENT_ID IS NULL
  AND UGD.CONTENT_ID IS NULL
  AND SD.CONTENT_ID IS NULL";

        
        /// <summary>
        /// Anlegen der Bindung an den Service-Locator
        /// </summary>
        public static void InitBinding()
        {
            // TryRegister keyed by the full type name returns false once this type is registered,
            // so repeated calls bind the interface only once.
            if (!Mapper.TryRegister(typeof(DocumentStorage).FullName))
                return;

            // In singleton scope, every resolution of IDocumentStorage shares one instance. The
            // class keeps no per-call state in fields, because each method opens its own provider
            // or transaction.
            IoC.Kernel.Bind<IDocumentStorage>().To<DocumentStorage>().InSingletonScope();
        }
        /// <summary>
        /// Liste der Ordner laden
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Daten für die in den Ordnern eingestze Dokumente</param>
        /// <returns>Liste der gefundenen Ordner</returns>
        public IEnumerable<IFolder> ListFolder(ITellaLinConnection connection, SourceData source)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            // None is rejected here and in the other source-based methods because it has no
            // document table or folder area.
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");

            // Folders for active time entries are stored under Entries, so a request for
            // ActiveEntryDate lists the Entries folders.
            if (source == SourceData.ActiveEntryDate) source = SourceData.Entries;

            // ToList runs the query while the provider is still open. The sort by Path then runs
            // in memory on that list when the caller enumerates it.
            using (LinqProvider provider = new LinqProvider(connection))
                return (from f in provider.Folders where f.RelatedTo == source select f).ToList().OrderBy(f => f.Path);
        }
        /// <summary>
        /// Ordner anlegen
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Daten für die in den Ordnern eingestze Dokumente</param>
        /// <param name="path">Pfadinformation (beginnt mit Schrägstrich f[]r Hauptordner)</param>
        /// <param name="accessPermission">Login-Name(der), bei / alle berechtigt</param>
        /// <param name="managePermission">Login-Name(der), bei / alle berechtigt</param>
        /// <param name="documentTypeId">gewünschter Dokumenttyp</param>
        /// <returns>Ordnerdaten</returns>
        public IFolder CreateFolder(ITellaLinConnection connection, SourceData source, string path,
            string accessPermission, string managePermission, Guid documentTypeId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (path == null)
                throw new ArgumentNullException("path");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            // Paths are stored with a leading slash for top-level folders, and GetFolder applies
            // the same rule, so both methods agree on the stored form.
            if (!path.StartsWith("/"))
                throw new ArgumentException("path must start with a slash", "path");

            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                Folder folder = new Folder();
                folder.RelatedTo = source;
                folder.Path = path;
                folder.AccessPermission = accessPermission;
                folder.ManagePermission = managePermission;
                folder.DocumentTypeId = documentTypeId;
                folder.IsDeleted = false; // Wichtig!
                // The folder's Id is not set here, so the returned object carries whatever Id the
                // mapper holds after FlatSave. Commit is reached only if FlatSave does not throw.
                trans.Mapper.FlatSave(folder);

                trans.Commit();

                return folder;
            }
        }
        /// <summary>
        /// Ordnerdaten laden
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Daten für die in den Ordnern eingestze Dokumente</param>
        /// <param name="path">gewünschtes Verzeichnis (beginnt mit Schrägstrich f[]r Hauptordner)</param>
        /// <returns>Ordnerdaten</returns>
        public IFolder GetFolder(ITellaLinConnection connection, SourceData source, string path)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (path == null)
                throw new ArgumentNullException("path");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            if (!path.StartsWith("/"))
                throw new ArgumentException("path must start with a slash", "path");

            // The match is exact on both area and path, and FirstOrDefault returns null when no
            // folder matches.
            using (LinqProvider provider = new LinqProvider(connection))
                return (from f in provider.Folders where f.RelatedTo == source && f.Path == path select f).FirstOrDefault();
        }
        /// <summary>
        /// Daten eines bestimmten Ordners laden
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="folderId">gewünschter Ordner</param>
        /// <returns>Ordnerdaten</returns>
        public IFolder LoadFolder(ITellaLinConnection connection, Guid folderId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Returns null for an unknown id. Guid.Empty is not rejected and simply finds nothing
            // unless such a row exists.
            using (LinqProvider provider = new LinqProvider(connection))
                return (from f in provider.Folders where f.Id == folderId select f).FirstOrDefault();
        }
        /// <summary>
        /// Ordner speichern
        /// </summary>
        /// <param name="connection">Datenbank-Connection</param>
        /// <param name="folders">die zu speichernden Ordner</param>
        public void SaveFolder(ITellaLinConnection connection, IEnumerable<IFolder> folders)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (folders == null)
                throw new ArgumentNullException("folders");
            // The transaction is built on the provider's own mapper rather than on
            // this/connection, so the saves and the commit go through that mapper.
            using (LinqProvider prov = new LinqProvider(connection))
            using (TDC.Transaction trans = new TDC.Transaction(prov.Mapper))
            {
                foreach (var f in folders)
                {
                    // Each interface instance is copied into a concrete Folder, because the mapper
                    // saves the mapped class. The caller's objects are not the ones written.
                    Folder fold = f.Clone<Folder, IFolder>();
                    trans.Mapper.FlatSave(fold);
                }
                trans.Commit();
            }
        }
        /// <summary>
        /// Ordner löschen
        /// </summary>
        /// <param name="connection">Datenbank-Connection</param>
        /// <param name="folders">die zu löschenden Ordner</param>
        public void DeleteFolder(ITellaLinConnection connection, IEnumerable<IFolder> folders)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (folders == null)
                throw new ArgumentNullException("folders");

            // All deletes share one transaction, so the whole batch is committed together after
            // the loop.
            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                foreach (var f in folders)
                {
                    // Grund: Fehlermeldung im Page-Log (aber nur mit Feature Document-Bandwith)
                    // F4400.8 Fehler bei Löschung Dokumentordner et al.
                    Folder fold = f.Clone<Folder, IFolder>();
                    trans.Mapper.Delete(fold);
                    trans.Flush();
                }

                trans.Commit();
            }
        }
        /// <summary>
        /// Liste der möglichen Dokumenttypen
        /// </summary>
        /// <param name="connection">Aktuelle Datenbankverbindung</param>
        /// <returns>potentielle Dokumenttypen</returns>
        public IEnumerable<IDocumentType> GetDocumentTypes(ITellaLinConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Reads the complete document type table with no filter. The list is built before the
            // provider is disposed.
            using (LinqProvider prov = new LinqProvider(connection))
                return (from doc in prov.DocumentTypes select doc).ToList();
        }
        /// <summary>
        /// Dokumenttyp laden
        /// </summary>
        /// <param name="connection">Aktuelle Datenbankverbindung</param>
        /// <param name="documentTypeId">ID des Dokumenttyp</param>
        /// <returns>konkreter Dokumenttyp</returns>
        public IDocumentType LoadDocumentType(ITellaLinConnection connection, Guid documentTypeId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            using (LinqProvider prov = new LinqProvider(connection))
                return (from doc in prov.DocumentTypes where doc.Id == documentTypeId select doc).FirstOrDefault();
        }
        /// <summary>
        /// DocumentContent suchen
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="shaHash256">SHA256 Hashwert des gesuchten Dokumentenbinaryinhaltes</param>
        /// <returns>gefundene ID bzw. Guid.Empty sofern nicht vorhanden</returns>
        public Guid FindDocumentContentId(ITellaLinConnection connection, byte[] shaHash256)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (shaHash256 == null)
                throw new ArgumentNullException("shaHash256");

            // BitConverter gives uppercase hex pairs joined by dashes, and Replace strips the
            // dashes. For example, the bytes 0x1A 0x2B become "1A2B", and a 32-byte SHA-256 hash
            // becomes 64 characters. SaveDocumentContent builds the stored Hash the same way, so a
            // hash saved there is found here.
            var hashedString = BitConverter.ToString(shaHash256).Replace("-", "");
            // Guid.Empty signals "not found". It is returned when no content row has this hash,
            // and the null-conditional operator prevents a null dereference in that case.
            using (var prov = new LinqProvider(connection))
                return (from dc in prov.DocumentContents
                        where dc.Hash == hashedString
                        select dc
                        ).FirstOrDefault()?.Id ?? Guid.Empty;
        }
        /// <summary>
        /// DocumentContent anlegen
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="shaHash256">SHA256 Hashwert des gesuchten Dokumentenbinaryinhaltes</param>
        /// <param name="content">binärer Dokumenteninhalt</param>
        /// <returns></returns>
        public Guid SaveDocumentContent(ITellaLinConnection connection, byte[] shaHash256, byte[] content)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (shaHash256 == null)
                throw new ArgumentNullException("shaHash256");
            if (content == null)
                throw new ArgumentNullException("content");

            // The hash is stored in the same dash-free hex form used for lookups. The content is
            // written as given, and its hash is not checked against it here.
            var hashedString = BitConverter.ToString(shaHash256).Replace("-", "");
            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                DocumentContent dc =
                    new DocumentContent()
                    {
                        Hash = hashedString,
                        Content = content
                    }; 
                // The Id is not assigned in this method, so the returned value is the one present
                // on dc after FlatSave.
                trans.Mapper.FlatSave(dc);

                trans.Commit();

                return dc.Id;
            }
        }
        /// <summary>
        /// DocumentContent löschen
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="contentId">ID des zu löschenden Dokumenteninhaltes</param>
        public void DeleteDocumentContent(ITellaLinConnection connection, Guid contentId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            // An empty Guid is refused as if it were null, because it cannot name a stored content
            // row. DownloadDocumentContent and CanDeleteDocumentContentReference apply the same
            // rule.
            if (contentId == Guid.Empty)
                throw new ArgumentNullException("contentId");

            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                // Deletes by type and id only. No reference check happens here, so any document
                // rows still pointing to this content keep their CONTENT_ID.
                trans.Mapper.Delete(typeof(DocumentContent), contentId);
                trans.Commit();
            }
        }
        /// <summary>
        /// Dokumenteninhalt herunterladen
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="contentId">ID des herunterzuladenden Dokumenteninhaltes</param>
        /// <returns>zurückzugebender Dokumenteninhalt</returns>
        public byte[] DownloadDocumentContent(ITellaLinConnection connection, Guid contentId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (contentId == Guid.Empty)
                throw new ArgumentNullException("contentId");

            // Returns null when no row has this id, and otherwise the stored bytes.
            using (LinqProvider prov = new LinqProvider(connection))
                return (from dc in prov.DocumentContents
                        where dc.Id == contentId
                        select dc
                        ).FirstOrDefault()?.Content;
        }
        /// <summary>
        /// Liste der angefragten Dokumente laden
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten f[]r Dokumente</param>
        /// <param name="parentId">Datenzeilenreferenz</param>
        /// <param name="folderId">Ordnerzugehörigkeit</param>
        /// <param name="name">der zu suchende Dateiname (jokerfähig)</param>
        /// <returns>Liste gefundener Dokumentendaten</returns>
        public IEnumerable<IDocument> ListDocuments(ITellaLinConnection connection, SourceData source, Guid? parentId, Guid? folderId, string name)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            // A null parentId is allowed and skips the parent filter, but an explicit Guid.Empty
            // is refused.
            if (parentId == Guid.Empty)
                throw new ArgumentNullException("parentId");

            using (LinqProvider prov = new LinqProvider(connection))
            {
                
                // The filter is built against the class mapped for this area, so every condition
                // names a property of that class.
                Type t = GetDocumentType(source);
                ICondition con = new ConditionList();
                // Each supplied argument adds one AND condition. Without parentId, folderId and
                // name, the ConditionList stays empty.
                if (parentId.HasValue)
                    con.Add(new AndCondition(t, "ParentId", parentId.Value));
                if (folderId.HasValue)
                    con.Add(new AndCondition(t, "FolderId", folderId.Value));
                // Name is compared with the condition's default operator, while SearchDocuments
                // passes QueryOperator.Like for the same field.
                if (!string.IsNullOrEmpty(name))
                    con.Add(new AndCondition(t, "Name", name));
                // The result is a deferred LINQ expression over FlatSelect's output, filtered to
                // Document and sorted by Name when it is enumerated.
                return
                    from d in prov.Mapper.FlatSelect(t, con).OfType<Document>()
                    orderby d.Name
                    select d;
            }
        }
        /// <summary>
        /// Dokumentensuche nach bestimmten Kriterien
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten für Dokumente</param>
        /// <param name="search">Suchkriterien</param>
        /// <returns>Liste gefundener Dokumentendaten</returns>
        public IEnumerable<IDocument> SearchDocuments(ITellaLinConnection connection, SourceData source, IDocument search)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            if (search == null)
                throw new ArgumentNullException("search");

            using (LinqProvider prov = new LinqProvider(connection))
            {
                
                Type t = GetDocumentType(source);
                ICondition con = new ConditionList();
                // In the search object, Guid.Empty, null or empty strings, and DateTime.MinValue
                // mean "no criterion", and only the other fields add AND conditions.
                if (search.ParentId != Guid.Empty)
                    con.Add(new AndCondition(t, "ParentId", search.ParentId));
                if (search.FolderId != Guid.Empty)
                    con.Add(new AndCondition(t, "FolderId", search.FolderId));
                if (!string.IsNullOrEmpty(search.AccessPermission))
                    con.Add(new AndCondition(t, "AccessPermission", search.AccessPermission));
                if (!string.IsNullOrEmpty(search.ManagePermission))
                    con.Add(new AndCondition(t, "ManagePermission", search.ManagePermission));
                // Name uses Like, so any wildcards the caller puts in search.Name are passed to
                // the query operator.
                if (!string.IsNullOrEmpty(search.Name))
                    con.Add(new AndCondition(t, "Name", QueryOperator.Like, search.Name));
                // Dates are lower bounds: a Created value of the first of a month matches
                // documents created on or after that moment.
                if (search.Created > DateTime.MinValue)
                    con.Add(new AndCondition(t, "Created", QueryOperator.GreaterEqual, search.Created));
                if (search.LastUpdate > DateTime.MinValue)
                    con.Add(new AndCondition(t, "LastUpdate", QueryOperator.GreaterEqual, search.LastUpdate));
                return
                    from d in prov.Mapper.FlatSelect(t, con).OfType<Document>()
                    orderby d.Name
                    select d;
            }
        }
        /// <summary>
        /// Dokumentendaten speichern
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten f[]r Dokumente</param>
        /// <param name="documents">Liste der zu speichernden Dokumentendaten</param>
        /// <returns>Liste der gespeicherten Dokumentendaten</returns>
        public IEnumerable<IDocument> SaveDocuments(ITellaLinConnection connection, SourceData source, IEnumerable<IDocument> documents)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");

            // The input is enumerated once into a list, so a lazy sequence is not run again by the
            // Any check and the loop.
            List<IDocument> docs = documents != null ? documents.ToList() : null;
            if (docs == null)
                docs = new List<IDocument>();
            var l = docs;

            // Null or empty input returns null, not an empty list. LoadDocuments returns an empty
            // list in the same case.
            if (documents == null || !l.Any())
                return null;

            List<IDocument> res = new List<IDocument>();
            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                foreach (var d in l)
                {
                    Document doc;

                    // Each document is copied into the concrete class for the area, which must
                    // match GetDocumentType, since other methods read and delete through that
                    // mapping. Salaryclaim, Accounting and ProfileData use UserGroupDocument, as
                    // GetDocumentType does.
                    switch (source)
                    {
                        case SourceData.Employee:
                            doc = d.Clone<EmployeeDocument, IDocument>();
                            break;
                        case SourceData.Project:
                            doc = d.Clone<ProjectDocument, IDocument>();
                            break;
                        case SourceData.Task:
                            doc = d.Clone<TaskDocument, IDocument>();
                            break;
                        case SourceData.Customer:
                            doc = d.Clone<CustomerDocument, IDocument>();
                            break;
                        case SourceData.ActiveEntryDate:
                            doc = d.Clone<ActiveTimeEntryDocument, IDocument>();
                            break;
                        case SourceData.Entries:
                            doc = d.Clone<TimeEntryDocument, IDocument>();
                            break;
                        case SourceData.UserGroup:
                            doc = d.Clone<UserGroupDocument, IDocument>();
                            break;
                        case SourceData.Salaryclaim:
                            doc = d.Clone<UserGroupDocument, IDocument>();
                            break;
                        case SourceData.Accounting:
                            doc = d.Clone<UserGroupDocument, IDocument>();
                            break;
                        case SourceData.Summary:
                            doc = d.Clone<SummaryDocument, IDocument>();
                            break;
                        case SourceData.ProfileData:
                            doc = d.Clone<UserGroupDocument, IDocument>();
                            break;
                        default:
                            // An unmapped source throws inside the loop, before Commit, so saves
                            // made earlier in the same call are not committed by this method.
                            throw new ArgumentOutOfRangeException("source", source, null);
                    }

                    trans.Mapper.FlatSave(doc);
                    // The result holds the saved copies, not the caller's objects, so callers read
                    // values set during the save from the returned list.
                    res.Add(doc);
                }
                trans.Commit();

                return res;
            }
        }
        /// <summary>
        /// Dokumentendaten löschen
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten f[]r Dokumente</param>
        /// <param name="documents">Liste der zu löschenden Dokumentendaten</param>
        public void DeleteDocuments(ITellaLinConnection connection, SourceData source, IEnumerable<IDocument> documents)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            // Null or empty input is a no-op. The sequence is enumerated twice, once here and once
            // in the loop below.
            if (documents == null || !documents.Any())
                return;

            using (TDC.Transaction trans = new TDC.Transaction(this, connection))
            {
                // Deletes only by Id within the table for the area. A document of another area
                // with the same Id is untouched, and referenced content rows stay until they are
                // removed separately.
                Type t = GetDocumentType(source);

                foreach (var d in documents)
                {
                    trans.Mapper.Delete(t, d.Id);
                }

                trans.Commit();
            }
        }
        /// <summary>
        /// Laden einzelnes Dokument
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten für Dokumente</param>
        /// <param name="documentId">Referenz auf das zu ladende Dokument</param>
        /// <returns></returns>
        public IDocument LoadDocument(ITellaLinConnection connection, SourceData source, Guid documentId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");
            if (documentId == Guid.Empty)
                throw new ArgumentNullException("documentId");

            using (LinqProvider prov = new LinqProvider(connection))
            {
                Type t = GetDocumentType(source);
                // FlatLoad's result is cast with as, so an object that is not an IDocument comes
                // back as null, as does a missing row.
                return prov.Mapper.FlatLoad(t, documentId) as IDocument;
            }
        }
        /// <summary>
        /// Lädt eine Liste mit Dokumenten
        /// </summary>
        /// <param name="connection">Die zu verwendende Datenbankverbindung</param>
        /// <param name="source">Bezugsdaten für Dokumente</param>
        /// <param name="documentIds">Referenzen auf die zu ladende Dokument</param>
        /// <returns></returns>
        public IEnumerable<IDocument> LoadDocuments(ITellaLinConnection connection, SourceData source, Guid[] documentIds)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (source == SourceData.None)
                throw new ArgumentException("source is undefined", "source");

            // Null or no ids return an empty list without opening a connection.
            if (documentIds == null || !documentIds.Any())
                return new List<IDocument>();

            using (LinqProvider prov = new LinqProvider(connection))
            {
                Type t = GetDocumentType(source);
                // All ids are matched in one IN condition on Id. Ids with no row are simply
                // absent, so the result can be shorter than the input.
                return
                    prov.Mapper.FlatSelect(t, new InCondition(t, "Id", documentIds)).OfType<IDocument>().ToList();
            }
        }
        /// <summary>
        /// prüft bei Löschungen, ob die Referenz aus dem content gelöscht werden darf
        /// (höchstens 1 vorhandene content-Referenz)
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="contentId">die zu prüfende Referenz auf den Inhalt</param>
        /// <returns>Löschung der Contentreferenz zulässig</returns>
        public bool CanDeleteDocumentContentReference(ITellaLinConnection connection, Guid contentId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (contentId == Guid.Empty)
                throw new ArgumentNullException("contentId");

            using (LinqProvider prov = new LinqProvider(connection))
            {
                // Counts references to this content across the eight document tables that the
                // cleanup statement also joins. For example, one project document plus one task
                // document give 2.
                int referenceCount =
                    prov.EmployeeDocuments.Count(e => e.ContentId == contentId)
                    + prov.ProjectDocuments.Count(e => e.ContentId == contentId)
                    + prov.TaskDocuments.Count(e => e.ContentId == contentId)
                    + prov.CustomerDocuments.Count(e => e.ContentId == contentId)
                    + prov.ActiveTimeEntryDocuments.Count(e => e.ContentId == contentId)
                    + prov.TimeEntryDocuments.Count(e => e.ContentId == contentId)
                    + prov.UserGroupDocuments.Count(e => e.ContentId == contentId)
                    + prov.SummaryDocuments.Count(e => e.ContentId == contentId);

                // True only for exactly one reference, meaning the record being deleted is the
                // last user. Zero references give false, as do two or more.
                return referenceCount == 1;
            }
        }
        /// <summary>
        /// Löschung aller 'freien' Inhalte, die keine Referenz mehr besitzen
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        public void DeleteUnreferencedDocumentContent(ITellaLinConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // The mapper comes from CreateMapper rather than from a LinqProvider, and the raw SQL
            // runs inside its transaction.
            using (var mapper = CreateMapper(connection))
            using (TDC.Transaction tran = new TDC.Transaction(mapper))
            {
                ((TDC.ITpDatabase)mapper.Persister).Execute(DELETE_UNREFERENCED_DOCUMENT_CONTENT);
                tran.Commit();
            }
        }
        /// <summary>
        /// prüft, ob der Ordner in Verwendung ist
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <param name="folderId">der zu prüfende Ordner</param>
        /// <returns>Ordner wird genutzt</returns>
        public bool IsFolderInUse(ITellaLinConnection connection, Guid folderId)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            if (folderId == Guid.Empty)
                throw new ArgumentNullException("folderId");

            using (LinqProvider prov = new LinqProvider(connection))
            {
                // Checks each SourceData area in enum order and stops at the first table with a
                // document in this folder. False means no area's table has a row with this
                // FolderId.
                foreach (SourceData source in Enum.GetValues(typeof(SourceData)))
                {
                    // None and UserPhoto are skipped because GetDocumentType has no table for
                    // them. Any other enum value that GetDocumentType does not map makes this
                    // method throw.
                    if (source == SourceData.None || source == SourceData.UserPhoto)
                        continue;

                    Type t = GetDocumentType(source);

                    // Count is evaluated against the table for the area, so only a positive count
                    // makes the folder "in use".
                    if (prov.Mapper.Count(t, new AndCondition(t, "FolderId", folderId)) > 0)
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Liefert Ordnerinhalt wie zum Beispiel Größe und Anzahl
        /// </summary>
        /// <param name="connection">Datenbankverbindung</param>
        /// <returns>Gelieferte Größeninformationen</returns>
        public IEnumerable<IFolderSize> GetFolderSizes(ITellaLinConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Reads every row of FolderSizes without a filter and materializes it before the
            // provider closes.
            using (LinqProvider prov = new LinqProvider(connection))
                return (from f in prov.FolderSizes
                        select f).ToList();
        }
        #region private class functions

        /// <summary>
        /// Zurückliefern einer bestimmten Dokument-Klasse
        /// </summary>
        /// <param name="source">betroffene Datenbereich</param>
        /// <returns>Dokumentklasse</returns>
        private static Type GetDocumentType(SourceData source)
        {
            Type t;
            // Maps each area to its document record class. Every per-area query, delete and count
            // in this class depends on this mapping, and the switch in SaveDocuments must give the
            // same class for each area.
            switch (source)
            {
                case SourceData.Employee:
                    t = typeof(EmployeeDocument);
                    break;
                case SourceData.Project:
                    t = typeof(ProjectDocument);
                    break;
                case SourceData.Task:
                    t = typeof(TaskDocument);
                    break;
                case SourceData.Customer:
                    t = typeof(CustomerDocument);
                    break;
                case SourceData.ActiveEntryDate:
                    t = typeof(ActiveTimeEntryDocument);
                    break;
                case SourceData.Entries:
                    t = typeof(TimeEntryDocument);
                    break;
                case SourceData.UserGroup:
                    t = typeof(UserGroupDocument);
                    break;
                // Salaryclaim, Accounting and ProfileData all resolve to UserGroupDocument, so
                // they share its table with UserGroup.
                case SourceData.Salaryclaim:
                    t = typeof(UserGroupDocument);
                    break;
                case SourceData.Accounting:
                    t = typeof(UserGroupDocument);
                    break;
                case SourceData.Summary:
                    t = typeof(SummaryDocument);
                    break;
                case SourceData.ProfileData:
                    t = typeof(UserGroupDocument);
                    break;
                default:
                    // None, UserPhoto and any other unlisted value end here, which is why callers
                    // reject None first and IsFolderInUse skips UserPhoto.
                    throw new ArgumentOutOfRangeException("source", source, null);
            }
            return t;
        }

        #endregion

    }
}
