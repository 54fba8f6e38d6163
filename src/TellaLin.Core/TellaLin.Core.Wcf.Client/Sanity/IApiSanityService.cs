/*
 * Contract yielding sanity checks and a base URL for a client setting, optionally per mandant
 * configuration.
 */
using System.Collections.Generic;

using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Wcf.Client.Sanity
{
    public interface IApiSanityService
    {
        /// <summary>
        /// The mandant argument may be omitted and defaults to null.
        /// </summary>
        IEnumerable<SanityCheck> EvaluateSanity(ClientSetting client, IMandantenConfiguration mandant = null);

        string GetBaseUrl(ClientSetting client, IMandantenConfiguration mandant = null);
    }
}
