namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    /// <summary>
    /// Describes a database or web-service connection, together with the signed-in user.
    /// </summary>
    public interface ITellaLinConnection : IEntity
    {
        TpDatabaseType TpDatabaseType { get; set; }
        string ConnectionString { get; set; }
        System.Guid CurrentUserId { get; set; }
        string UserName { get; set; }
        /// <summary>
        /// Compare with TpConst.DATABASE_VERSION; PhysicalDatabaseVersion holds the value stored in
        /// the database itself.
        /// </summary>
        double DatabaseVersion { get; set; }
        double PhysicalDatabaseVersion { get; set; }
        string ServerVersion { get; set; }
        /// <summary>
        /// Read-only; comes from ServerVersion.
        /// </summary>
        int MajorServerVersion { get; }
        string Password { get; set; }
        bool IsEmpty { get; }
        string DisplayName { get; }
        /// <summary>
        /// Identifies the database (type and target, no credentials); used as a cache key.
        /// </summary>
        string HardenedDisplayName { get; }
        string ApplicationKey { get; set; }

        string ServerName { get; set; }

        string DatabaseName { get; set; }

        /// <summary>
        /// If true, the username and password will be ignored and
        /// the current user's authentication will be used instead.
        /// </summary>
        bool TrustedConnection { get; set; }

        string DatabaseFile { get; set; }

        string DsnName { get; set; }

        string DbAlias { get; set; }

        string Url { get; set; }

        /// <summary>
        /// Read-only address built from Url; ExtendWebServiceUrl has a bearing on it.
        /// </summary>
        string QualifiedUrl { get; }

        string UserPassword { get; set; }

        bool ExtendWebServiceUrl { get; set; }

        /// <summary>
        /// Hand out copies rather than the shared instance whenever a caller will change the
        /// fields.
        /// </summary>
        ITellaLinConnection Copy();
    }
}
