/*
 * Opens the business-layer database for a connection. It builds the database object for the
 * connection's engine, copies the current user and the factory's connection-failure handler onto
 * it, connects, and hands the object back through the ref parameter.
 */
using TellaLin.Business;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// The persisters of the business layer, one per database type.
    /// </summary>
    public partial class DataAccessBase
    {
        static partial void OpenDatabase(ITellaLinConnection connection, ref ITpDatabase database)
        {
            // A database type not listed here falls through with no case, which leaves the ref
            // parameter holding whatever the caller passed in.
            switch (connection.TpDatabaseType)
            {
                case TpDatabaseType.SqlServer:
                    var sql = new TpSqlDatabase { CurrentUserId = connection.CurrentUserId, OnConnectionFailed = Factory.OnConnectionFailed };
                    // Only SQL Server can connect without credentials when the connection is
                    // trusted. MariaDB always passes the user name and password.
                    if (connection.TrustedConnection)
                        sql.Connect(connection.DatabaseName, connection.ServerName, null);
                    else
                        sql.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password, null);
                    database = sql;
                    break;
                case TpDatabaseType.MariaDb:
                    var mariaDb = new TpMariaDbDatabase { CurrentUserId = connection.CurrentUserId, OnConnectionFailed = Factory.OnConnectionFailed };
                    mariaDb.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                    database = mariaDb;
                    break;
                case TpDatabaseType.Sqlite:
                    var sqlite = new TpSqliteDatabase { CurrentUserId = connection.CurrentUserId, OnConnectionFailed = Factory.OnConnectionFailed };
                    // SQLite connects by file path alone and ignores the server name and
                    // credentials.
                    sqlite.Connect(connection.DatabaseFile);
                    database = sqlite;
                    break;
            }
        }
    }
}
