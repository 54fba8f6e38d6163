/*
 * Supplies database and service connection settings that are read from and written to an
 * IRegistry. When the registry is a RegistryBase, the constructor watches its backing file and
 * clears the registry cache whenever that file is changed, created or deleted, so later reads pick
 * up edits made outside the process. The connection string passes straight through the registry.
 * The service binding is worked out from two registry keys on every read, while the SQL timeout is
 * read once and then kept in a field.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;
using PrilaVia.Utils.Registry;

namespace TellaLin.Core.Services.Core
{
    /// <summary>
    /// Host provider class
    /// </summary>
    public class ServerConnectionProvider : IConnectionProvider
    {
        /// <summary>
        /// Matches any value whose first five letters are "https" in any case; only the start of
        /// the string is anchored.
        /// </summary>
        private static readonly Regex HttpsRegex = new Regex(@"^https", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #region Constructors
        /// <summary>
        /// Cached SqlTimeout value; it stays null until DefaultSqlTimeout is first read.
        /// </summary>
        private int? timeout;
        private FileSystemWatcher registryWatcher;

        public ServerConnectionProvider(IRegistry registry)
        {
            Registry = registry;
            // Only RegistryBase exposes the file path and cache that watching needs, so other
            // registries get no watcher.
            var regBase = Registry as RegistryBase;
            if (regBase != null)
            {
                // Watch file changes in Registry configuration file; its folder may not exist
                // before the first setting is written.
                Directory.CreateDirectory(Path.GetDirectoryName(regBase.AppDataPath));
                registryWatcher = new FileSystemWatcher(Path.GetDirectoryName(regBase.AppDataPath), Path.GetFileName(regBase.AppDataPath));
                registryWatcher.Changed += (sender, args) =>
                {
                    // Clear registry cache for reload config on render
                    regBase.ClearCache();
                };

                registryWatcher.Deleted += (sender, args) =>
                {
                    // Clear registry cache for reload config on render
                    regBase.ClearCache();
                };

                registryWatcher.Created += (sender, args) =>
                {
                    // Clear registry cache for reload config on render
                    regBase.ClearCache();
                };
                // The watcher raises no events until this is set, so none of the handlers above
                // run before this line.
                registryWatcher.EnableRaisingEvents = true;
            }
        }
        #endregion

        private IRegistry Registry { get; set; }

        #region IHostProvider Members
        public string GetDefaultConnection()
        {
            return DatabaseConnection;
        }

        public void SetDefaultConnection(string connectionString)
        {
            DatabaseConnection = connectionString;
        }

        public TpFault UpdateDatabase(string connectionString, string logonName, string password, ModuleUpdateInformDelegate updateInfo)
        {
            throw new NotImplementedException("Only necessary for client implementation");
        }

        /// <summary>
        /// Gets or sets the database connection.
        /// </summary>
        /// <value>The database connection.</value>
        private string DatabaseConnection
        {
            get
            {
                // Returns an empty string when no connection has been stored.
                return Registry.GetValue<string>("DatabaseConnection", string.Empty);
            }
            set
            {
                Registry.SetValue<string>("DatabaseConnection", value);
            }
        }

        public virtual ClientSetting ServiceBinding
        {
            get
            {
                ClientSetting result;
                // Parsing ignores case and falls back to LocalMachine when the key is missing; a
                // value that fails to parse yields Auto.
                if (Enum.TryParse(Registry.GetValue<string>("ServiceBinding", ClientSetting.LocalMachine.ToString()), true, out result))
                {
                    if (result == ClientSetting.Auto) return ClientSetting.Auto;
                    string val = Registry.GetValue<string>("ServiceBaseUrl", string.Empty);
                    // An https base URL overrides any stored binding except Auto; for example, a
                    // stored "localmachine" with a ServiceBaseUrl beginning "HTTPS" gives
                    // IntranetTransportSecurity.
                    if (HttpsRegex.IsMatch(val))
                    {
                        return ClientSetting.IntranetTransportSecurity;
                    }
                    return result;
                }
                return ClientSetting.Auto;
            }
        }

        public int DefaultSqlTimeout
        {
            get
            {
                // After the first read the cached value is returned, so a registry change picked
                // up by the watcher does not alter it.
                if (timeout.HasValue) return timeout.Value;
                // Defaults to 300 when the key is absent.
                timeout = Registry.GetValue<int>("SqlTimeout", 300);
                return timeout.Value;
            }
        }
        #endregion
    }
}
