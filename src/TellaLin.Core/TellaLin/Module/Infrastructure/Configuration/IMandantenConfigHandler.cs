/*
 * Declares lookup of IMandantenConfiguration entries by customer token or URL, plus add, edit and
 * delete, an update event and Initialize.
 */
using System;
using System.Collections.Generic;

namespace TellaLin.Module.Infrastructure.Configuration
{
    public interface IMandantenConfigHandler
    {
        string GetDbConnectionStringByCustomerToken(string customerToken);
        IMandantenConfiguration GetConfigurationByCustomerToken(string customerToken);
        /// <summary>
        /// Besides the connection string, hands back the matched customer token through the out
        /// parameter.
        /// </summary>
        string GetDbConnectionStringByUrl(Uri url, out string customerToken);
        IMandantenConfiguration GetMandantenConfigByUrl(Uri url);
        List<IMandantenConfiguration> GetAllMandantenConfigs();
        void AddMandantenConfigurationToJsonFile(IMandantenConfiguration config);
        void EditMandantenConfiguration(IMandantenConfiguration config);
        void DeleteMandantenConfiguration(string customerToken);
        /// <summary>
        /// An Action carries no arguments, so subscribers must query the handler again to see what
        /// changed.
        /// </summary>
        event Action OnMandantenteConfigurationUpdate;

        void Initialize();
    }

    /// <summary>
    /// Inherits ICloneable, so Clone returns an object whose copy depth the interface does not fix.
    /// </summary>
    public interface IMandantenConfiguration : ICloneable
    {
        string ApplicationBaseUrl { get; set; }
        string CustomerToken { get; set; }
        string ConnectionString { get; set; }
        List<ModuleUrl> ModuleUrls { get; set; }
    }
}
