/*
 * Builds WCF service hosts whose addresses come from per-mandant configuration rather than from
 * the addresses the hosting environment supplies. CreateServiceHost matches the given HTTP and
 * HTTPS addresses to mandant configs and rebuilds base addresses from configured service base URLs
 * plus the service's path from its Areas/ or Api/ folder on. It then clears the host's endpoints
 * and adds its own: SOAP over basic HTTP(S), WS or binary-compressed bindings over HTTP(S), and
 * one named-pipe endpoint per mandant.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Web.Infrastructure
{
    public class CoreServiceFactory : ServiceHostFactory
    {
        /// <summary>
        /// Schemes a rebuilt base address may have; rebuilt addresses with any other scheme are
        /// dropped before the host is created.
        /// </summary>
        private static readonly List<string> AllowedSchemes;

        static CoreServiceFactory()
        {
            AllowedSchemes = new List<string> { Uri.UriSchemeHttp, Uri.UriSchemeHttps, Uri.UriSchemeNetPipe };
        }

        /// <summary>
        /// Each binding property builds a new instance from the named binding configuration on
        /// every read, and a name missing from the application config makes construction throw.
        /// </summary>
        protected Binding HttpsBinding
        {
            get
            {
                return new WSHttpBinding("wsHttpsBindingConfig");
            }
        }

        protected Binding HttpBinding
        {
            get
            {
                return new WSHttpBinding("wsHttpBindingConfig");
            }
        }

        protected Binding NamedPipeBinding
        {
            get
            {
                return new NetNamedPipeBinding("NamedPipeBindingConfig");
            }
        }

        protected Binding BasicHttpBinding
        {
            get
            {
                return new BasicHttpBinding("basicHttpBindingConfig");
            }
        }

        protected Binding BasicHttpsBinding
        {
            get
            {
                return new BasicHttpBinding("basicHttpsBindingConfig");
            }
        }

        protected Binding BinaryHttpBinding
        {
            get
            {
                return new CustomBinding("httpBinaryCompressionBindingConfig");
            }
        }

        protected Binding BinaryHttpsBinding
        {
            get
            {
                return new CustomBinding("httpsBinaryCompressionBindingConfig");
            }
        }

        protected Binding DualHttpBindingConfig
        {
            get
            {
                return new WSDualHttpBinding("wsDualHttpBindingConfig");
            }
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] listenAddresses)
        {
            IoC.TechLogService.LogMethodInvocation(typeof(CoreServiceFactory), "CreateServiceHost", serviceType.Name);

            try
            {
                var config = IoC.Kernel.Get<IMandantenConfigHandler>();

                // Only the first address of each scheme is used; further HTTP or HTTPS addresses
                // are ignored.
                var httpUri = listenAddresses.FirstOrDefault(l => l.Scheme == Uri.UriSchemeHttp);
                var httpsUri = listenAddresses.FirstOrDefault(l => l.Scheme == Uri.UriSchemeHttps);

                var httpMandant = httpUri != null ? config.GetMandantenConfigByUrl(httpUri) : null;
                var httpsMandant = httpsUri != null ? config.GetMandantenConfigByUrl(httpsUri) : null;

                var segments = string.Join(string.Empty, httpsUri?.Segments ?? httpUri?.Segments ?? new string[0]);
                // The prefix ends where the later of Areas/ and Api/ begins, so the path must
                // contain one of them. With neither, the length is -1 and Substring throws, which
                // the catch logs and rethrows.
                var commonTypePath = segments.Substring(0, Math.Max(segments.IndexOf("Areas/", StringComparison.InvariantCulture), segments.IndexOf("Api/", StringComparison.InvariantCulture)));
                // For /App/Areas/Core/Svc.svc the prefix is /App/ (5 characters), and cutting from
                // index 4 yields /Areas/Core/Svc.svc, keeping one leading slash.
                var unifiedTypePath = segments.IndexOf(commonTypePath, StringComparison.InvariantCulture) >= 0 ? segments.Substring(segments.IndexOf(commonTypePath, StringComparison.InvariantCulture) + commonTypePath.Length - 1) : segments;  // strip beginning "/" from path

                // The HTTP 1.1 client's configured base URL for the mandant plus the service path,
                // or null when no address of that scheme was given; the SOAP address appends /soap
                // to it.
                var httpUri1Dot1BaseUrl = httpUri != null ? IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Http1Dot1Client]).GetServiceBaseUrl(httpMandant) + unifiedTypePath : null;
                var httpSoapUri = httpUri != null ? httpUri1Dot1BaseUrl + "/soap" : null;
                var httpsUri1Dot1BaseUrl = httpsUri != null ? IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Http1Dot1Client]).GetServiceBaseUrl(httpsMandant) + unifiedTypePath : null;
                var httpsSoapUri = httpsUri != null ? httpsUri1Dot1BaseUrl + "/soap" : null;
                var netPipeUri = IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.WcfClient]).GetServiceBaseUrl(httpMandant) + unifiedTypePath;

                var urisToHost = new List<Uri> { new Uri(netPipeUri) };
                if (httpUri1Dot1BaseUrl != null)
                {
                    urisToHost.Add(new Uri(httpUri1Dot1BaseUrl));
                }

                if (httpsUri1Dot1BaseUrl != null)
                {
                    urisToHost.Add(new Uri(httpsUri1Dot1BaseUrl));
                }

                // The supplied addresses are discarded, so the host listens only on the rebuilt
                // ones.
                listenAddresses = urisToHost.Where(uri => AllowedSchemes.Contains(uri.Scheme)).ToArray();

                var serviceHost = base.CreateServiceHost(serviceType, listenAddresses);
                // Endpoints the description already holds are removed so that only those added in
                // the loop remain.
                serviceHost.Description.Endpoints.Clear();

                // SOAP addresses are appended only after the host exists, so they are not base
                // addresses. They just yield endpoints at the relative address soap, which
                // resolves under the matching HTTP or HTTPS base address.
                if (httpSoapUri != null)
                {
                    Array.Resize(ref listenAddresses, listenAddresses.Length + 1);
                    listenAddresses[listenAddresses.Length - 1] = new Uri(httpSoapUri);
                }

                if (httpsSoapUri != null)
                {
                    Array.Resize(ref listenAddresses, listenAddresses.Length + 1);
                    listenAddresses[listenAddresses.Length - 1] = new Uri(httpsSoapUri);
                }

                var allMandanten = config.GetAllMandantenConfigs();

                foreach (var listenAddress in listenAddresses)
                {
                    var mandantAddresses = new[] { string.Empty };
                    Binding binding = null;

                    var isSoapServiceHost = listenAddress.Segments.Last() == "soap";
                    if (isSoapServiceHost)
                    {
                        mandantAddresses = new[] { "soap" };
                    }

                    if (listenAddress.Scheme == Uri.UriSchemeHttp)
                    {
                        // Within HTTP and HTTPS, SOAP gets the basic binding, a last segment of
                        // TpReporting.svc gets the binary-compressed one, and anything else gets
                        // the WS binding.
                        binding = isSoapServiceHost ? BasicHttpBinding : (listenAddress.Segments.Last() == "TpReporting.svc" ? BinaryHttpBinding : HttpBinding);
                    }
                    else if (listenAddress.Scheme == Uri.UriSchemeHttps)
                    {
                        binding = isSoapServiceHost ? BasicHttpsBinding : (listenAddress.Segments.Last() == "TpReporting.svc" ? BinaryHttpsBinding : HttpsBinding);
                    }
                    else if (listenAddress.Scheme == Uri.UriSchemeNetPipe)
                    {
                        binding = NamedPipeBinding;
                        // Named pipes get one endpoint per mandant, addressed by its customer
                        // token: tokens a and b give endpoints a and b under the pipe base
                        // address, and no mandants give no pipe endpoint.
                        mandantAddresses = allMandanten.Select(c => c.CustomerToken).ToArray();
                    }
                    else
                    {
                        // Reached only for a SOAP address whose configured base URL uses another
                        // scheme, since every other address was filtered to the allowed schemes.
                        throw new NotImplementedException("Listen Uri Scheme " + listenAddress.Scheme + " is not supported.");
                    }

                    // This service type gets the dual HTTP binding on every non-SOAP address, the
                    // named-pipe one included.
                    if (!isSoapServiceHost && serviceType.Name == "TpSyncAsyncServiceImpl")
                    {
                        binding = this.DualHttpBindingConfig;
                    }

                    foreach (var mandantAddress in mandantAddresses)
                    {
                        // The contract is the first interface GetInterfaces returns for the
                        // service type.
                        serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[0], binding, mandantAddress);
                    }
                }

                return serviceHost;
            }
            catch (Exception e)
            {
                IoC.TechLogService.LogException(GetType(), e);
                throw;
            }
        }
    }
}
