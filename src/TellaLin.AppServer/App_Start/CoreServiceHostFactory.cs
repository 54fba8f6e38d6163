using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web.Compilation;
using TellaLin.Core.Wcf.Client.WCF;

namespace TellaLin.AppServer
{
    /// <summary>
    /// Hosts a core service (.svc) under Mono's ASP.NET, which names the service type as a string (the overload its
    /// ServiceHostFactory leaves unimplemented) and has no named-pipe binding from configuration, so the
    /// CoreServiceFactory of the web infrastructure cannot run there: one endpoint at the .svc address, with the
    /// binding the WCF clients use.
    /// </summary>
    public class CoreServiceHostFactory : ServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            var serviceType = BuildManager.GetType(constructorString, true);
            var host = new ServiceHost(serviceType, baseAddresses);
            host.AddServiceEndpoint(serviceType.GetInterfaces().First(i => i.IsDefined(typeof(ServiceContractAttribute), false)), WcfServiceProvider<ICommunicationObject>.CreateBinding(baseAddresses[0]), string.Empty);
            return host;
        }
    }
}
