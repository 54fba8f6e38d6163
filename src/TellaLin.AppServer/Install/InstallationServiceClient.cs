/*
 * A WCF client for two one-way operations of IInstallationService over a named pipe on the local
 * machine. Calls return without waiting for the service to carry them out.
 */
using System;
using System.ServiceModel;

namespace TellaLin.AppServer.Install
{
    /// <summary>
    /// Client side of the update service's installation service (net.pipe://localhost/tpds/).
    /// </summary>
    [ServiceContract(Name = "IInstallationService", Namespace = "http://tempuri.org/")]
    public interface IInstallationService
    {
        [OperationContract(IsOneWay = true)]
        void RestartTellaLinUpdateProvider();

        [OperationContract(IsOneWay = true)]
        void ResetIIS();
    }

    public class InstallationServiceClient : ClientBase<IInstallationService>, IInstallationService
    {
        /// <summary>
        /// Binding and address are fixed in code, so this client reads no endpoint configuration.
        /// </summary>
        public InstallationServiceClient()
            : base(new NetNamedPipeBinding(), new EndpointAddress("net.pipe://localhost/tpds/"))
        {
        }

        public void RestartTellaLinUpdateProvider() => Channel.RestartTellaLinUpdateProvider();

        public void ResetIIS() => Channel.ResetIIS();
    }
}
