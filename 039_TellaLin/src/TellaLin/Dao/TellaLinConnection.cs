using System;
using PrilaVia.Data.Util;

namespace TellaLin.Dao
{
    /// <summary>
    /// Defines an database access object.
    /// </summary>
    [Serializable]
    public class TellaLinConnection : DatabaseConnection
    {
        /// <summary>
        /// The current version of the database.
        /// </summary>
        public const double DATABASE_VERSION = 1.91;
        private Guid currentUserId;
        private string serverVersion;

        /// <summary>
        /// Initializes a <see cref="TellaLinConnection" />
        /// </summary>
        public TellaLinConnection() {}

        /// <summary>
        /// Initializes a <see cref="TellaLinConnection" />
        /// </summary>
        /// <param name="connection">The connection that contains the database access information.</param>
        public TellaLinConnection(TellaLinConnection connection)
        {
            // A null source leaves the defaults of the parameterless constructor.
            if (connection == null)
                return;

            // We must copy that way because we loose all informations
            // if the connection points to a shared object, e.g. a TellaLinConnection
            // that implements the IDataObject interface and is part of an ADO.NET query
            // that is moving from client to server or vice versa. Every value that
            // has no getter and setter is destroyed in that case.
            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            DatabaseFile = connection.DatabaseFile;
            DatabaseName = connection.DatabaseName;
            DatabaseType = connection.DatabaseType;
            DatabaseVersion = connection.DatabaseVersion;
            DbAlias = connection.DbAlias;
            DsnName = connection.DsnName;
            Password = connection.Password;
            ServerName = connection.ServerName;
            TrustedConnection = connection.TrustedConnection;
            UserName = connection.UserName;
            // ReSharper restore DoNotCallOverridableMethodsInConstructor
        }
        /// <summary>
        /// Gets the connection string that represents the current configuration.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Can not use standard connection strings because they switched vom native
                // to a managed provider with Fx 2.0 and there are some messages
                // that can not be displayed in the SqlCommand object that are related
                // to database system objects e.g. User 'BUILTIN\Administrator' is not
                // registered with ODBC connection pooling.
                string result = "";
                // Access takes the file path as the whole string, SQL Server and PostgreSQL share
                // one ODBC string, and any other type yields an empty string.
                switch (DatabaseType)
                {
                    case DatabaseType.MsAccess:
                        result = DatabaseFile;
                        break;
                    case DatabaseType.MicrosoftSqlServer:
                    case DatabaseType.PostgreSql:
                        // UID and PWD are always included, even when TRUSTED_CONNECTION is yes.
                        result = "ODBC;" +
                                 "DSN=" + DsnName + ";" +
                                 "APP=TellaLin;" +
                                 "WSID=" + ServerName + ";" +
                                 "DATABASE=" + DatabaseName + ";" +
                                 "UID=" + UserName + ";" +
                                 "PWD=" + Password + ";" +
                                 "TRUSTED_CONNECTION=" + (TrustedConnection ? "yes" : "no");
                        break;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Guid"/> of the user that creates the database.
        /// </summary>
        public Guid CurrentUserId
        {
            get { return currentUserId; }
            set { currentUserId = value; }
        }

        /// <summary>
        /// Gets the name of the server or database file.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Only SQL Server and Access have a display name; PostgreSQL and any other type
                // show "-".
                switch (DatabaseType)
                {
                    case DatabaseType.MicrosoftSqlServer:
                        return ServerName + " / " + DatabaseName;
                    case DatabaseType.MsAccess:
                        return DatabaseFile;
                    default:
                        return "-";
                }
            }
        }

        /// <summary>
        /// Gets the version of the client.
        /// </summary>
        public string ServerVersion
        {
            get { return serverVersion; }
            set { serverVersion = value; }
        }

        /// <summary>
        /// Returns the major version of the server version.
        /// </summary>
        public int MajorServerVersion
        {
            get
            {
                // -1 means no version is known.
                if (String.IsNullOrEmpty(serverVersion))
                    return -1;
                // E.g. "9.4" gives 9; int.Parse throws FormatException when the first part is not
                // a number, such as "v9".
                string[] parts = serverVersion.Split('.');
                return parts.Length > 0 ? int.Parse(parts[0]) : -1;
            }
        }
    }
}
