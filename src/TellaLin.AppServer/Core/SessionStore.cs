using TellaLin.Web.Infrastructure.Controller;

namespace TellaLin.AppServer.Core
{
    /// <summary>
    /// Session values of the application server's admin pages.
    /// </summary>
    public class SessionStore : SessionStoreBase
    {
    }
}
