using System.Threading.Tasks;
using PrilaVia.Utils.IoC;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Web.Infrastructure.Authentication
{
    /// <summary>
    /// The OAuth client secret of an OpenID provider, from the server settings ("ClientSecret.{provider}").
    /// </summary>
    public class ClientSecret
    {
        public Task<string> Acquire(string provider)
        {
            return Task.FromResult(IoC.Kernel.Get<IApplicationServerSettings>().Registry.GetValue("ClientSecret." + provider, string.Empty));
        }
    }

    public class TpStartup
    {
        public static string EnsureTrailingSlash(string value)
        {
            value = value ?? string.Empty;
            return value.EndsWith("/") ? value : value + "/";
        }
    }
}
