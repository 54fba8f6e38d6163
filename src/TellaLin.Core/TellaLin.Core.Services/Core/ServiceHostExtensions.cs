using System.ServiceModel;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Closing of the desktop programs' local service hosts.
    /// </summary>
    public static class ServiceHostExtensions
    {
        /// <summary>
        /// Starts closing the host without waiting for it. BeginClose throws on a faulted host,
        /// which would leave the hosts closed after it open; a faulted host is aborted instead.
        /// </summary>
        public static void CloseOrAbort(this ICommunicationObject host)
        {
            if (host.State == CommunicationState.Faulted)
            {
                host.Abort();
                return;
            }

            host.BeginClose(host.EndClose, null);
        }
    }
}
