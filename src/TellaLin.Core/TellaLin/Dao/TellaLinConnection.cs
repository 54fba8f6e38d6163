/*
 * Holds the settings of one TellaLin database connection and converts them to and from a single
 * connection string. The ConnectionString setter recognises a string by its shape and splits it
 * into fields such as ServerName, DatabaseName, UserName and Password. The shapes are an .mdb
 * path, the ODBC, WEB, MARIADB or SQLITE prefixes, or ADO-style keys, and the setter also chooses
 * TpDatabaseType. The getter rebuilds a string from those fields for the current type. IsEmpty,
 * DisplayName and QualifiedUrl read the same fields, so they only mean something once
 * TpDatabaseType has been set.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using TellaLin.Dao.Core;
using TellaLin.Enums.Core;

namespace TellaLin.Dao
{
    /// <summary>
    /// Diese Klasse definiert alle Eigenschaften der Datenbank-Connection. Sowohl für einen
    /// lokalen Ausführungsort (Datenbankzugriffe über Dao) als auch für eine Remote-Instanz.
    /// </summary>
    [Serializable]
    public class TellaLinConnection : ITellaLinConnection
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so Id, IsNew and the empty Password exist
        /// before parsing; a password key in the string then replaces that empty Password.
        /// DatabaseVersion is set afterwards to TpConst.DATABASE_VERSION (4.7), whatever the string
        /// holds.
        /// </summary>
        public TellaLinConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
            DatabaseVersion = TpConst.DATABASE_VERSION;
        }

        public string Url { get; set; } = "http://localhost/tpHost";

        /// <summary>
        /// Password starts as an empty string, not null, so the Access getter adds no PWD part
        /// until a password is set.
        /// </summary>
        public TellaLinConnection()
        {
            Id = Guid.NewGuid();
            IsNew = true;
            Password = string.Empty;
        }

        public string DbAlias
        {
            get;
            set;
        }

        /// <summary>
        /// True when the field that locates the database for the current type is null or empty: the
        /// file for Access, the server for SQL Server, the alias for the web service. Any other
        /// type, Undefined included, counts as empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                switch (this.TpDatabaseType)
                {
                    case TpDatabaseType.Access:
                        return string.IsNullOrEmpty(DatabaseFile);
                    case TpDatabaseType.SqlServer:
                        return string.IsNullOrEmpty(ServerName);
                    case TpDatabaseType.WebService:
                        return string.IsNullOrEmpty(DbAlias);
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Die Id des Profils, das die Datenbank anfordert.
        /// </summary>
        public Guid CurrentUserId
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        private double databaseVersion;
        public double DatabaseVersion
        {
            get => databaseVersion;
            set => databaseVersion = value;
        }

        public double PhysicalDatabaseVersion { get; set; }

        private TpDatabaseType tpDatabaseType;
        public TpDatabaseType TpDatabaseType
        {
            get => tpDatabaseType;
            set => tpDatabaseType = value;
        }

        public string ServerVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Leading number of ServerVersion: "15.0.2000" splits into "15", "0" and "2000" and gives
        /// 15. A null or empty ServerVersion gives -1.
        /// </summary>
        public int MajorServerVersion
        {
            get
            {
                if (string.IsNullOrEmpty(ServerVersion)) return -1;

                var components = ServerVersion.Split('.');
                if (components.Length == 0) return -1;

                // int.Parse throws a FormatException when the first component is not a whole
                // number, as in "v15.0".
                return int.Parse(components[0]);
            }
        }

        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// SQL Server with ServerName srv and DatabaseName db shows "srv / db". Access shows the
        /// file path, and the web service shows QualifiedUrl followed by " (WebId: alias)". Every
        /// other type shows "-".
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (TpDatabaseType)
                {
                    case TpDatabaseType.SqlServer:
                        return ServerName + " / " + DatabaseName;
                    case TpDatabaseType.Access:
                        return DatabaseFile;
                    case TpDatabaseType.WebService:
                        return QualifiedUrl + " (WebId: " + this.DbAlias + ")";
                    default:
                        return "-";
                }
            }
        }

        /// <summary>
        /// Lists the type and all four location fields whatever the type, so it gives
        /// "SqlServer:srv/db//" when DatabaseFile and DbAlias are null.
        /// </summary>
        public string HardenedDisplayName => $"{TpDatabaseType}:{ServerName}/{DatabaseName}/{DatabaseFile}/{DbAlias}";

        private string applicationKey;
        /// <summary>
        /// Schlüssel der Anwendung (TerminalId)
        /// </summary>
        public string ApplicationKey
        {
            get => applicationKey;
            set => applicationKey = value;
        }

        private string serverName;
        /// <summary>
        /// Gibt den Pfad/Namen des Servers an.
        /// </summary>
        public string ServerName
        {
            get => serverName;
            set => serverName = value;
        }

        private string databaseName;
        /// <summary>
        /// Gibt den Katalognamen einer SQL-Datenbank an.
        /// </summary>
        public string DatabaseName
        {
            get => databaseName;
            set => databaseName = value;
        }

        public bool TrustedConnection
        {
            get;
            set;
        }

        public string DatabaseFile
        {
            get;
            set;
        }

        public string DsnName
        {
            get;
            set;
        }

        public string QualifiedUrl
        {
            get
            {
                if (!ExtendWebServiceUrl) return Url;

                var suffix = "tp" + typeof(TellaLinConnection).Assembly.GetName().Version;
                return Url + (!Url.EndsWith("/") ? "/" : "") + suffix;
            }
        }

        /// <summary>
        /// Passwort des Profils, das auf die Datenbank zugreift. Es ist nur bei der Benutzung
        /// von kompromittierenden Ausnahmegenehmigungen notwendig. Die Stabilität der Anwendung
        /// hängt von diesem Feld nicht ab.
        /// </summary>
        public string UserPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Reparses this ConnectionString, so only what that string carries comes across. The copy
        /// gets a new Id, IsNew true and DatabaseVersion 4.7. ApplicationKey, CurrentUserId,
        /// ServerVersion, UserPassword and any field the current type does not write stay at their
        /// defaults.
        /// </summary>
        public ITellaLinConnection Copy()
        {
            return new TellaLinConnection(this.ConnectionString);
        }

        public string ConnectionString
        {
            get
            {
                // An Undefined type, or any type without a case below, yields an empty string; the
                // setter parses that back to no type at all.
                string connectionString = "";
                switch (this.TpDatabaseType)
                {
                    // The bare file path, plus ";PWD=" and the password only when one is set; the
                    // ".mdb" in the path lets the setter recognise it again.
                    case TpDatabaseType.Access:
                        connectionString = this.DatabaseFile;
                        if (!string.IsNullOrEmpty(this.Password))
                        {
                            connectionString = connectionString + ";PWD=" + this.Password;
                        }
                        break;
                    // Every key is written, even when empty, so the ODBC branch of the setter can
                    // read each field back; APP is written but ignored when parsing.
                    case TpDatabaseType.SqlServer:
                        connectionString = "ODBC;DSN=" + this.DsnName +
                            ";APP=TellaLin" +
                            ";WSID=" + this.ServerName +
                            ";DATABASE=" + this.DatabaseName +
                            ";UID=" + this.UserName +
                            ";PWD=" + this.Password +
                            ";TRUSTED_CONNECTION=" + (TrustedConnection ? "yes" : "no");
                        break;
                    case TpDatabaseType.MariaDb:
                        connectionString = "MARIADB;SERVER=" + this.ServerName +
                            ";DATABASE=" + this.DatabaseName +
                            ";UID=" + this.UserName +
                            ";PWD=" + this.Password;
                        break;
                    case TpDatabaseType.Sqlite:
                        connectionString = "SQLITE;FILE=" + this.DatabaseFile;
                        break;
                    // The raw Url is written, not QualifiedUrl, and QualifiedUrl adds the version
                    // segment again after reparsing; EXTEND stores the flag as yes or no.
                    case TpDatabaseType.WebService:
                        connectionString = "WEB;URL=" + this.Url +
                            ";ALIAS=" + this.DbAlias +
                            ";UID=" + this.UserName +
                            ";PWD=" + this.Password +
                            ";EXTEND=" + (ExtendWebServiceUrl ? "yes" : "no");
                        break;
                }

                return connectionString;
            }
            // Checks run in a fixed order, each case-insensitive: ".mdb" anywhere, then the odbc;,
            // web;, mariadb; and sqlite; prefixes, then ADO-style keys. A key is matched as a
            // prefix of the upper-cased, trimmed token, and its value is whatever follows the
            // first "=". Fields missing from the new string keep their earlier values.
            set
            {
                // Null only resets the type to Undefined; all other fields keep their values.
                if (value == null)
                {
                    this.TpDatabaseType = TpDatabaseType.Undefined;
                    return;
                }

                // Any string containing ".mdb" becomes Access, even one that starts with "odbc;",
                // because this check comes first.
                if (value.Trim().ToLower().Contains(".mdb"))
                {
                    bool dataSourceFound = false;
                    foreach (var token in value.Split(';'))
                    {
                        string entry = token.ToUpper().Trim();

                        // A DATA SOURCE token sets the file and stops later bare .mdb tokens from
                        // replacing it. For "x.mdb;Data Source=C:\tp.mdb" in either order, the
                        // Data Source value ends up in DatabaseFile.
                        if (entry.StartsWith("DATA SOURCE"))
                        {
                            this.DatabaseFile = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                            dataSourceFound = true;
                        }
                        else if (entry.EndsWith(".MDB") && !dataSourceFound)
                        {
                            // A bare path such as "C:\data\tp.mdb" becomes the file, trimmed, when
                            // no DATA SOURCE key has come before it.
                            this.DatabaseFile = token.Trim();
                        }
                        if (entry.StartsWith("PWD"))
                        {
                            this.Password = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                    }

                    this.TpDatabaseType = TpDatabaseType.Access;
                    return;
                }

                if (value.Trim().ToLower().StartsWith("odbc;"))
                {
                    foreach (var token in value.Split(';'))
                    {
                        string entry = token.ToUpper().Trim();

                        if (entry.StartsWith("DATABASE"))
                        {
                            this.DatabaseName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("UID"))
                        {
                            this.UserName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("PWD"))
                        {
                            this.Password = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("DSN"))
                        {
                            this.DsnName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("WSID"))
                        {
                            this.ServerName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("TRUSTED_CONNECTION"))
                        {
                            // Only "yes", in any case, turns TrustedConnection on; any other
                            // value, such as "true", turns it off.
                            TrustedConnection = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1).ToLower() == "yes";
                        }
                    }

                    this.TpDatabaseType = TpDatabaseType.SqlServer;
                    return;
                }

                // WEB strings restore Url, UserName, DbAlias, Password and ExtendWebServiceUrl,
                // with only "yes" counting as true for the flag.
                if (value.Trim().ToLower().StartsWith("web;"))
                {
                    foreach (var token in value.Split(';'))
                    {
                        string entry = token.ToUpper().Trim();

                        if (entry.StartsWith("URL"))
                        {
                            Url = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("UID"))
                        {
                            this.UserName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("ALIAS"))
                        {
                            this.DbAlias = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("PWD"))
                        {
                            this.Password = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        }
                        if (entry.StartsWith("EXTEND"))
                        {
                            ExtendWebServiceUrl = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1).ToLower() == "yes";
                        }
                    }

                    this.TpDatabaseType = TpDatabaseType.WebService;
                    return;
                }

                if (value.Trim().ToLower().StartsWith("mariadb;") || value.Trim().ToLower().StartsWith("sqlite;"))
                {
                    foreach (var token in value.Split(';'))
                    {
                        string entry = token.ToUpper().Trim();
                        // The leading prefix token has no "=" and so yields the whole token, but
                        // it matches none of the keys below.
                        string setting = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        if (entry.StartsWith("SERVER")) this.ServerName = setting;
                        if (entry.StartsWith("DATABASE")) this.DatabaseName = setting;
                        if (entry.StartsWith("UID")) this.UserName = setting;
                        if (entry.StartsWith("PWD")) this.Password = setting;
                        if (entry.StartsWith("FILE")) this.DatabaseFile = setting;
                    }

                    // The prefix alone decides between Sqlite and MariaDb, whatever keys were
                    // found.
                    this.TpDatabaseType = value.Trim().ToLower().StartsWith("sqlite;") ? TpDatabaseType.Sqlite : TpDatabaseType.MariaDb;
                    return;
                }

                // The fallback parses ADO-style keys. Here "Data Source" maps to ServerName, not
                // DatabaseFile.
                // "Server=" is MySqlConnector's key (MariaDB); a "Data Source" without a catalog is a
                // SQLite file (Mono.Data.Sqlite).
                var mariaDb = false;
                // Each token is tested against every key, so when Initial Catalog and Database=
                // both appear, or Data Source and Server=, the later token sets the field.
                foreach (var token in value.Split(';'))
                {
                    var entry = token.ToUpper().Trim();

                    if (entry.StartsWith("INITIAL CATALOG"))
                    {
                        this.DatabaseName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                    }
                    if (entry.StartsWith("USER ID"))
                    {
                        this.UserName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                    }
                    if (entry.StartsWith("PASSWORD"))
                    {
                        this.Password = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                    }
                    if (entry.StartsWith("DATA SOURCE"))
                    {
                        this.ServerName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                    }
                    // The "=" is part of the match, so only "Server=" with no space before "="
                    // marks the string as MariaDB, in any order.
                    if (entry.StartsWith("SERVER="))
                    {
                        this.ServerName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                        mariaDb = true;
                    }
                    if (entry.StartsWith("DATABASE="))
                    {
                        this.DatabaseName = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1);
                    }
                    if (entry.StartsWith("INTEGRATED SECURITY"))
                    {
                        // In this form only "true", in any case, turns TrustedConnection on,
                        // unlike the "yes" of the ODBC form.
                        TrustedConnection = token.Substring(token.IndexOf("=", StringComparison.Ordinal) + 1).ToLower() == "true";
                    }
                }

                // A Server= key gives MariaDb. Otherwise a server with a catalog gives SqlServer,
                // as "Data Source=srv;Initial Catalog=tp" does, and a server alone is treated as a
                // SQLite file. With neither, TpDatabaseType keeps its earlier value, and fields
                // left over from an earlier assignment also count in these checks.
                if (mariaDb)
                {
                    this.TpDatabaseType = TpDatabaseType.MariaDb;
                }
                else if (!string.IsNullOrEmpty(this.ServerName) && !string.IsNullOrEmpty(this.DatabaseName))
                {
                    this.TpDatabaseType = TpDatabaseType.SqlServer;
                }
                else if (!string.IsNullOrEmpty(this.ServerName))
                {
                    // "Data Source=tp.db" gives DatabaseFile tp.db, and ServerName also keeps that
                    // value.
                    this.DatabaseFile = this.ServerName;
                    this.TpDatabaseType = TpDatabaseType.Sqlite;
                }
            }
        }

        public bool ExtendWebServiceUrl { get; set; }

        public Guid Id { get; set; }

        public bool IsNew { get; set; }
    }
}
