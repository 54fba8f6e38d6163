using System.Web.Hosting;

namespace TellaLin.Core.Services.Core
{
    /// <summary>
    /// Where the services run: inside the application server (hosted by ASP.NET) or in a desktop
    /// program that opens its own service hosts.
    /// </summary>
    public static class TpEnvironment
    {
        public static bool IsServerEnvironmet => HostingEnvironment.IsHosted;
    }
}
