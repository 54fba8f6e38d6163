using System.Collections.Generic;
using TellaLin.AppServer.Models;
using TellaLin.Core.Wcf.Client;

namespace TellaLin.AppServer.Services {
    /// <summary>
    /// No access modifier makes this interface internal, so only types in this assembly can
    /// implement or call it.
    /// </summary>
    interface IApiModuleService {

        /// <summary>
        /// Create a base URL pass through to shared logic.
        /// </summary>
        /// <param name="client">Access to the local client settings</param>
        /// <returns>The constucted base Url</returns>
        string GetBaseUrl(ClientSetting client);

        /// <summary>
        /// Allow this module to run some self checks and add the results to the existing module.
        /// </summary>
        IEnumerable<SanityCheck> EvaluateSanity(ClientSetting client);
    } // end of interface IApiModuleService

} // end of namespace TellaLin.AppServer.Services
