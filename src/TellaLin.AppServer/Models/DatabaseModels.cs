/*
 * View models for the tenant database pages. They cover the connection settings of one tenant, the
 * integrity and version state per module, and the lines shown while an update runs.
 */
using System.Collections.Generic;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Models
{
    /// <summary>One tenant: its token, application address and database connection.</summary>
    public class DatabaseConfigurationModel : BaseModel
    {
        public string Token { get; set; }

        public string ApplicationUrl { get; set; }

        public string SqlServer { get; set; }

        public string Database { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Text of the connection result, shown with the settings.
        /// </summary>
        public string ConnectionStatus { get; set; }

        public string DeleteMessage { get; set; }
    }

    public class DatabaseIntegrityModel : BaseModel
    {
        public class Integrity
        {
            public string ModuleKey { get; set; }

            public string Name { get; set; }

            public IEnumerable<IIntegrityInfo> IntegrityInfos { get; set; }
        }

        /// <summary>
        /// Starts as an empty list, so a view can enumerate it before any module is added.
        /// </summary>
        public IEnumerable<Integrity> ModuleIntegrity { get; set; } = new List<Integrity>();
    }

    public class DatabaseSanityModel : BaseModel
    {
        public class Sanity
        {
            public string ModuleKey { get; set; }

            public string Name { get; set; }

            public IAppVersion CurrentDatabaseVersion { get; set; }

            public bool IsUpdateAvailable { get; set; }
        }

        /// <summary>
        /// The token is set only here and cannot change afterwards.
        /// </summary>
        public DatabaseSanityModel(string customerToken)
        {
            CustomerToken = customerToken;
        }

        public string CustomerToken { get; }

        /// <summary>
        /// Starts empty, like ModuleIntegrity, so a view can enumerate it before any module is
        /// added.
        /// </summary>
        public List<Sanity> ModuleSanity { get; set; } = new List<Sanity>();
    }

    public class UpdateModel : BaseModel
    {
        public string CustomerToken { get; set; }
    }

    /// <summary>One line of the update progress: the HTML element and class to show the text with.</summary>
    public class UpdateInformationModel
    {
        /// <summary>
        /// Tells the reader whether further lines follow this one.
        /// </summary>
        public bool MoreInformationToCome { get; set; }

        public string Element { get; set; }

        public string Class { get; set; }

        public string Information { get; set; }
    }
}
