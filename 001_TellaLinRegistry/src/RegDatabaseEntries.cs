/*
 * Loads and stores database connection settings in the "Database" section and holds them in a
 * TellaLinConnection. The default constructor reads the stored entries at once. The "Connection"
 * entry is hex text that Crypt turns back into a connection string with the fixed key. That string
 * is then split into the connection's fields, either as an Access file path or as ODBC key=value
 * pairs. The copy constructor takes its fields from an existing DatabaseConnection and reads
 * nothing, while Save writes ConnectionString back by the reverse path, plus a separate "Pwd"
 * entry for Access.
 */
using de.prilavia.low.crypt.IxriTra;
using TellaLin.Dao;

namespace TellaLin.Registry{

    /// <summary>
    /// Wrapper for the database registry entries
    /// </summary>
    public class RegDatabaseEntries : RegistryBase{

        #region DataMember
        /// <summary>
        /// Used key for transforming registry entries - DO NOT CHANGE
        /// </summary>
        private const string DB_KEY = "DATABASE_KEY_PLACEHOLDER";

        /// <summary>
        /// ReadEntries and Save share this Crypt instance and both pass DB_KEY, so reading and
        /// writing stay paired on the same key.
        /// </summary>
        readonly Crypt crypting = new de.prilavia.low.crypt.IxriTra.Crypt();
        readonly TellaLinConnection connection = new TellaLinConnection();
        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        public RegDatabaseEntries()
            : base("Database"){
            // Fills connection from the stored entries before the object is used; an empty
            // "Connection" entry leaves it at its defaults.
            ReadEntries();
        }

        /// <summary>
        /// Alternative Ctor
        /// </summary>
        /// <param name="copy"></param>
        public RegDatabaseEntries(PrilaVia.Data.Util.DatabaseConnection copy)
            : base("Database"){
            // ReadEntries is not called here, so stored entries are ignored and a later Save
            // overwrites them with these copied values.
            connection.DatabaseFile = copy.DatabaseFile;
            connection.DatabaseName = copy.DatabaseName;
            connection.DatabaseType = copy.DatabaseType;
            connection.DsnName = copy.DsnName;
            connection.Password = copy.Password;
            connection.ServerName = copy.ServerName;
            connection.TrustedConnection = copy.TrustedConnection;
            connection.UserName = copy.UserName;
        }

        /// <summary>
        /// Access to the connection data
        /// </summary>
        public TellaLinConnection Connection{
            get { return connection; }
        }

        /// <summary>
        /// Read registry entries and copy the other members
        /// </summary>
        protected void ReadEntries(){

            string connectionString = GetString("Connection");
            // Nothing stored yet, so the connection stays untouched. GetString trims its result
            // and yields "" for a missing entry, so this test covers both cases.
            if (connectionString.Equals(""))return;

            // try to deserialize
            connectionString = crypting.BinaryTransform(DB_KEY, crypting.HexToBin(connectionString));

            // A plain path ending in .mdb (in any case, surrounding spaces ignored) marks an
            // Access database, and the whole text is taken as the file path.
            if (connectionString.Trim().ToLower().EndsWith(@".mdb")){

                connection.DatabaseFile = connectionString.Trim();
                connection.DatabaseType = PrilaVia.Data.Util.DatabaseType.MsAccess;
                // Access keeps its password in a separate "Pwd" entry, stored in the same hex
                // form.
                connectionString = crypting.BinaryTransform(DB_KEY, crypting.HexToBin(GetString("Pwd")));
                connection.Password = connectionString;
            }

            if (connectionString.Trim().ToLower().StartsWith("odbc;")){
                // Example: "ODBC;DSN=Sales;UID=user1;PWD=x" splits into four parts. The first part
                // matches no prefix, and the rest set DsnName "Sales", UserName "user1" and
                // Password "x". Names are matched by prefix without regard to case, and the value
                // is everything after the first '='.
                string[] param = connectionString.Split(';');
                for (int i = 0; i < param.Length; i++){
                    // Only the first DATABASE part counts, because later ones see a non-empty
                    // DatabaseName.
                    if (param[i].ToUpper().StartsWith("DATABASE") && connection.DatabaseName == ""){
                        connection.DatabaseName = param[i].Substring(param[i].IndexOf("=") + 1);
                    }
                    if (param[i].ToUpper().StartsWith("UID")){
                        connection.UserName = param[i].Substring(param[i].IndexOf("=") + 1);
                    }
                    if (param[i].ToUpper().StartsWith("PWD")){
                        connection.Password = param[i].Substring(param[i].IndexOf("=") + 1);
                    }
                    if (param[i].ToUpper().StartsWith("DSN")){
                        connection.DsnName = param[i].Substring(param[i].IndexOf("=") + 1);
                    }
                    if (param[i].ToUpper().StartsWith("WSID")){
                        connection.ServerName = param[i].Substring(param[i].IndexOf("=") + 1);
                    }
                    if (param[i].ToUpper().StartsWith("TRUSTED_CONNECTION")){
                        // Only "yes", in any case, gives true; any other value, such as "true",
                        // gives false.
                        connection.TrustedConnection = param[i].Substring(param[i].IndexOf("=") + 1).ToLower() == "yes";
                    }
                }
                connection.DatabaseType = PrilaVia.Data.Util.DatabaseType.ODBC;
            }
        }

        /// <summary>
        /// Save access to registry entries.
        /// </summary>
        public void Save(){
            string connectionString = connection.ConnectionString;
            // An empty connection string writes nothing, so the existing entries stay as they
            // were.
            if (connectionString.Length > 0){
                string strToSave = crypting.BinToHex(crypting.BinaryTransform(DB_KEY, connectionString));
                WriteString("Connection", strToSave);
                if (connection.DatabaseType == PrilaVia.Data.Util.DatabaseType.MsAccess){
                    // Written only for Access. An empty or null password is stored as an empty
                    // entry instead of being transformed.
                    strToSave = string.IsNullOrEmpty(connection.Password) ? string.Empty : crypting.BinToHex(crypting.BinaryTransform(DB_KEY, connection.Password));
                    WriteString("Pwd", strToSave);
                }
            }
        }
    }
}
