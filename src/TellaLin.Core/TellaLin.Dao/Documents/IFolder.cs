/*
 * Entity contract for a document folder. It relates the folder to source data, stores a path
 * string, a deletion flag, access and manage permission strings, and a document type id.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Documents
{
    /// <summary>
    /// Contract of Folder.
    /// </summary>
    public interface IFolder : IEntity
    {
        /// <summary>
        /// Uses the same SourceData type as ICustomField.RelatedTo and IFolderSize.RelatedTo.
        /// </summary>
        SourceData RelatedTo { get; set; }
        string Path { get; set; }
        bool IsDeleted { get; set; }
        string AccessPermission { get; set; }
        string ManagePermission { get; set; }
        Guid DocumentTypeId { get; set; }
    }
}
