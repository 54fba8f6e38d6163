/*
 * Builds WCF service hosts for the app server, limiting them to HTTP, HTTPS and named-pipe base
 * addresses. The static constructor compiles a case-insensitive HTTPS prefix check, seeds the
 * shared scheme list and runs global application initialization before any host is made. Each host
 * creation reads the configured service base URL and drops HTTPS from the shared list when that
 * URL is not HTTPS. It then filters the base addresses and adds a transport-secured endpoint for
 * every remaining HTTPS address. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;

using PrilaVia.Utils.IoC;

using TellaLin.Core.Services.Config;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.AppServer.Configuration
{
    public class CoreServiceFactory : System.ServiceModel.Activation.ServiceHostFactory
    {
        /// <summary>
        /// Shared by every host this factory creates, so once HTTPS is removed it stays removed for
        /// later calls in the same process.
        /// </summary>
        private static readonly List<string> allowedSchemes;
        private static readonly Regex HttpsRegex;

        static CoreServiceFactory()
        {
            HttpsRegex = new Regex("^https", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            allowedSchemes = new List<string>
            {
                Uri.UriSchemeHttp,
                Uri.UriSchemeHttps,
                Uri.UriSchemeNetPipe,
            };

            MvcApplication.GlobalInitialization();
        }
        /// <summary>
        /// Each get builds a new binding. Transport security with no client credential type
        /// encrypts the channel but does not authenticate callers at that layer.
        /// </summary>
        protected WSHttpBinding HttpsBinding
        {
            get
            {
                return new WSHttpBinding(SecurityMode.Transport)
                {
                    Security = { Transport = new HttpTransportSecurity { ClientCredentialType = HttpClientCredentialType.None } },
                    Name = "wsHttpsBindingConfig",
                    MaxBufferPoolSize = int.MaxValue,
                    MaxReceivedMessageSize = int.MaxValue,
                };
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
                    MaxReceivedMessageSize = int.MaxValue,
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
                    MaxReceivedMessageSize = int.MaxValue,
                };
            }
        }
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            try
            {
                var url = IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[ClientSetting.Rs]).ServiceBaseUrl;

                if (!HttpsRegex.IsMatch(url))
                {
                    allowedSchemes.Remove(Uri.UriSchemeHttps);
                }

                baseAddresses = baseAddresses.Where(uri => allowedSchemes.Contains(uri.Scheme)).ToArray();

                var serviceHost = base.CreateServiceHost(serviceType, baseAddresses);

                foreach (Uri baseAddress in baseAddresses)
                {
                    if (baseAddress.Scheme == Uri.UriSchemeHttps)
                    {
                        // This named type uses the interface at index 2 of GetInterfaces as its
                        // contract, and every other service uses index 0. The empty address places
                        // the endpoint at the base address itself.
                        if (serviceType.Name == "TpSyncServiceImpl")
                            serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[2], HttpsBinding, string.Empty);
                        else
                            serviceHost.AddServiceEndpoint(serviceType.GetInterfaces()[0], HttpsBinding, string.Empty);

                        continue;
                    }
                }
                return serviceHost;
            }
            catch (Exception exception)
            {
                // Logged with this factory's type before rethrowing, so hosting still sees the
                // original exception.
                IoC.TechLogService.LogException(GetType(), exception);
                throw;
            }
        }
    }
}
