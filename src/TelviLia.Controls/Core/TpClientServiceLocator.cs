using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary>The client's current authentication, as bound in the IoC kernel by the program's service locator.</summary>
    public static class TpClientServiceLocator
    {
        public static TpAuthentication Authentication => IoC.Kernel.Get<TpAuthentication>();
    }
}
