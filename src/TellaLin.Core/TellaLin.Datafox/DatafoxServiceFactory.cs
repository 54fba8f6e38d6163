/*
 * Builds WCF service hosts for Datafox services, keeping only HTTP, HTTPS and named-pipe base
 * addresses and adding one endpoint per kept address on the service's first interface.
 * CreateServiceHost reads the configured service base URL, and when it does not start with "https"
 * (any case) HTTPS is dropped from the shared scheme list before filtering. Each binding property
 * returns a fresh instance with message and buffer limits raised to int.MaxValue. A metadata
 * behavior is added only when the host lacks one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Datafox
{
  public class DatafoxServiceFactory : ServiceHostFactory
  {
    /// <summary>
    /// Static, so every host this factory type creates shares it; once a scheme is removed, it
    /// stays removed for later calls in the same process.
    /// </summary>
    private static readonly List<string> allowedSchemes;

    static DatafoxServiceFactory()
    {
      allowedSchemes = new List<string>()
      {
        Uri.UriSchemeHttp,
        Uri.UriSchemeHttps,
        Uri.UriSchemeNetPipe
      };
    }

    protected WSHttpBinding HttpsBinding
    {
      get
      {
        WSHttpBinding wsHttpBinding = new WSHttpBinding(SecurityMode.Transport);
        wsHttpBinding.Security.Transport = new HttpTransportSecurity()
        {
          ClientCredentialType = HttpClientCredentialType.None
        };
        wsHttpBinding.Name = "wsHttpsBindingConfig";
        wsHttpBinding.MaxBufferPoolSize = int.MaxValue;
        wsHttpBinding.MaxReceivedMessageSize = int.MaxValue;
        return wsHttpBinding;
      }
    }

    protected WSHttpBinding HttpBinding
    {
      get
      {
        return new WSHttpBinding(SecurityMode.None)
        {
          Name = "wsHttpBindingConfig",
          MaxBufferPoolSize = int.MaxValue,
          MaxReceivedMessageSize = int.MaxValue
        };
      }
    }

    protected NetNamedPipeBinding NamedPipeBinding
    {
      get
      {
        return new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
        {
          Name = "NamedPipeBindingConfig",
          MaxBufferPoolSize = int.MaxValue,
          MaxBufferSize = int.MaxValue,
          MaxReceivedMessageSize = int.MaxValue
        };
      }
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
    {
      string serviceBaseUrl = IoC.Kernel.Get<TellaLin.Core.Services.Config.ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.DataFox]).ServiceBaseUrl;
      Regex regex = new Regex("^https", RegexOptions.IgnoreCase);
      if (!regex.IsMatch(serviceBaseUrl))
        allowedSchemes.Remove(Uri.UriSchemeHttps);

      // Addresses of any other scheme, such as net.tcp, are dropped before the base host sees
      // them.
      baseAddresses = baseAddresses.Where((uri => allowedSchemes.Contains(uri.Scheme))).ToArray();
      ServiceHost serviceHost = base.CreateServiceHost(serviceType, baseAddresses);
      ServiceMetadataBehavior metadataBehavior = serviceHost.Description.Behaviors.Find<ServiceMetadataBehavior>();
      if (metadataBehavior == null)
      {
        metadataBehavior = new ServiceMetadataBehavior()
        {
          HttpGetEnabled = true,
          HttpsGetEnabled = baseAddresses.Any(uri => uri.Scheme == Uri.UriSchemeHttps)
        };
        serviceHost.Description.Behaviors.Add(metadataBehavior);
      }
      foreach (Uri baseAddress in baseAddresses)
      {
        if (baseAddress.Scheme == Uri.UriSchemeHttp)
          serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[0], this.HttpBinding, string.Empty);
        if (baseAddress.Scheme == Uri.UriSchemeHttps)
          serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[0], this.HttpsBinding, string.Empty);
        if (baseAddress.Scheme == Uri.UriSchemeNetPipe)
          serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[0], this.NamedPipeBinding, string.Empty);
      }
      return serviceHost;
    }
  }
}
