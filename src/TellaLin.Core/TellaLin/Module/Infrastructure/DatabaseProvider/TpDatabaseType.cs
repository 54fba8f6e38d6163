/*
 * Names connection backend kinds, mapping several alternative names onto the same values.
 */
namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    /// WebService is pinned to 4, so stored values stay stable; 3 is unused.
    /// </summary>
    public enum TpDatabaseType
    {
        Undefined,
        Access,
        SqlServer,
        WebService = 4,
        /// <summary>
        /// Counting resumes after WebService, so AccessOleDb is 5, MariaDb 6 and Sqlite 7.
        /// </summary>
        AccessOleDb,
        MariaDb,
        Sqlite,
        /// <summary>
        /// Aliases equal their target's value, so a switch cannot list both as cases.
        /// </summary>
        None = Undefined,
        NotConnected = Undefined,
        Unknown = Undefined,
        MsAccess = Access,
        MsAccess2007 = Access,
        MsAccess64 = Access,
        AccessJet = Access,
        MSSqlServer = SqlServer,
        SQLServerIntegrated = SqlServer,
        SQLServerStandard = SqlServer,
        TP50WebServiceDatabase = WebService,
        TellaLinWebService = WebService,
        SQLite = Sqlite
    }
}
