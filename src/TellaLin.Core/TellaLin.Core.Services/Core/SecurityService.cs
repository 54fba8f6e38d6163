using System.Globalization;
using System.Threading;

namespace TellaLin.Core.Services.Core
{
    /// <summary>
    /// The security context of the current service call.
    /// </summary>
    public static class SecurityService
    {
        /// <summary>
        /// The caller's culture, which evaluating the authentication set on this thread.
        /// </summary>
        public static CultureInfo GetCurrentCulture()
        {
            return Thread.CurrentThread.CurrentUICulture;
        }
    }
}
