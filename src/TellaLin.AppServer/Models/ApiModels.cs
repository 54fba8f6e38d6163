using System.Collections.Generic;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Models
{
    public class ApiModel : BaseModel
    {
        public string ApiUrl { get; set; }
    }

    /// <summary>The checked base addresses and, per address, the answer times of every service.</summary>
    public class ApiSanityModel : BaseModel
    {
        public Dictionary<ClientSetting, string> BaseUrls { get; } = new Dictionary<ClientSetting, string>();

        public Dictionary<ClientSetting, IEnumerable<SanityCheck>> SanityChecksDictionary { get; } = new Dictionary<ClientSetting, IEnumerable<SanityCheck>>();
    }
}
