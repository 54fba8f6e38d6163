using TellaLin.Dao.Core;
using TellaLin.Enums.Core;

using System;

namespace TellaLin.Dao
{
    /// <summary>
    /// Diese Klasse definiert alle Eigenschaften der Datenbank-Connection. Sowohl für einen
    /// lokalen Ausführungsort (Datenbankzugriffe über Dao) als auch für eine Remote-Instanz.
    /// </summary>
    public interface ITellaLinConnection : IEntity
    {
        /// <summary>
        /// Diese Eigenschaft enthält das gewünschte Type der TellaLin-Datenbank.
        /// </summary>
        TpDatabaseType TpDatabaseType { get; set; }

        /// <summary>
        /// Setting this property parses the string and overwrites the type and the matching fields.
        /// Getting it rebuilds the string from the current fields.
        /// </summary>
        string ConnectionString { get; set; }

        /// <summary>
        /// Die Id des Profils, das die Datenbank anfordert.
        /// </summary>
        Guid CurrentUserId { get; set; }

        string UserName { get; set; }

        /// <summary>
        /// Eigenschaftcontainer für die Migration.
        /// </summary>
        double DatabaseVersion { get; set; }

        double PhysicalDatabaseVersion { get; set; }

        string ServerVersion { get; set; }

        /// <summary>
        /// The leading number of ServerVersion, or -1 when it is empty.
        /// </summary>
        int MajorServerVersion { get; }

        string Password { get; set; }

        /// <summary>
        /// True when the field that identifies the target for the current type is empty.
        /// </summary>
        bool IsEmpty { get; }

        string DisplayName { get; }

        /// <summary>
        /// Schlüssel der Anwendung (TerminalId)
        /// </summary>
        string ApplicationKey { get; set; }

        /// <summary>
        /// Gibt den Pfad/Namen des Servers an.
        /// </summary>
        string ServerName { get; set; }

        /// <summary>
        /// Gibt den Katalognamen einer SQL-Datenbank an.
        /// </summary>
        string DatabaseName { get; set; }

        bool TrustedConnection { get; set; }

        string DatabaseFile { get; set; }

        string DsnName { get; set; }

        /// <summary>
        /// Gibt den Webdienstalias an, unter dem die Datenbank mehrfach vorliegen kann.
        /// </summary>
        string DbAlias { get; set; }

        /// <summary>
        /// Gibt die URL des Webdienstes an.
        /// </summary>
        string Url { get; set; }

        /// <summary>
        /// Url, optionally extended by a segment built from the assembly version.
        /// </summary>
        string QualifiedUrl { get; }

        /// <summary>
        /// Passwort des Profils, das auf die Datenbank zugreift. Es ist nur bei der Benutzung
        /// von kompromittierenden Ausnahmegenehmigungen notwendig. Die Stabilität der Anwendung
        /// hängt von diesem Feld nicht ab.
        /// </summary>
        string UserPassword { get; set; }

        /// <summary>
        /// Controls whether QualifiedUrl appends the version segment. It round-trips as EXTEND=yes
        /// or EXTEND=no.
        /// </summary>
        bool ExtendWebServiceUrl { get; set; }

        /// <summary>
        /// The copy is rebuilt from ConnectionString, so it gets a new Id.
        /// </summary>
        ITellaLinConnection Copy();
    }
}
