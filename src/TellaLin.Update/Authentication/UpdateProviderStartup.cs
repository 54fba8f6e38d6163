/*
 * Sets up an OWIN app hosted on HttpListener so that it listens on the configured authentication
 * port and picks an authentication scheme for each request. It replaces the port of the first host
 * address with that setting and registers the resulting prefix on the listener. It logs every host
 * entry and listener prefix. It then adds UpdateProviderWinAuth in the Authenticate stage and ends
 * with a handler that returns a fixed plain-text body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Owin.Extensions;
using Ninject;
using Owin;
using TellaLin.Update;

namespace TellaLin.Update.Authentication
{
    public class UpdateProviderStartup
    {
        public void Configuration(Owin.IAppBuilder app)
        {
            // Requires the HttpListener-based host, which stores its listener under this property
            // key.
            var listener = (HttpListener)app.Properties["System.Net.HttpListener"];
            // The listener calls this selector for every incoming request, so the scheme is
            // decided per request.
            listener.AuthenticationSchemeSelectorDelegate = new AuthenticationSchemeSelector((request) =>
            {
                return GetAuthenticationScheme(request);
            });

            var port = PrilaVia.Utils.IoC.IoC.Kernel.Get<TellaLin.Module.Infrastructure.Configuration.ServiceSettings>().AuthenticationPort;

            app.Properties.TryGetValue("host.Addresses", out object addresses);

            var hosts = addresses as List<IDictionary<string, object>>;

            // Remove and then Add replaces the entry, because Add alone throws when the key
            // already exists. With AuthenticationPort 8443, the first address gets "8443".
            hosts.First().Remove("port");
            hosts.First().Add("port", port.ToString());

            foreach (var dict in hosts)
            {
                foreach( var kvp in dict)
                {
                    PrilaVia.Utils.IoC.IoC.TechLogService.LogFieldContent(typeof(UpdateProviderStartup), $"Host: {kvp.Key}", kvp.Value.ToString());
                }
            }            
            
            var selectedHost = hosts.First();

            string hostAddress = $@"{selectedHost["scheme"]}://{selectedHost["host"]}:{port}";
            if (!hostAddress.EndsWith("/")) hostAddress += "/";

            listener.Prefixes.Add(hostAddress);

            foreach (var prefix in listener.Prefixes)
                PrilaVia.Utils.IoC.IoC.TechLogService.LogFieldContent(typeof(UpdateProviderStartup), $"Listener:", prefix);

            app.Use<UpdateProviderWinAuth>();

            app.UseStageMarker(Owin.PipelineStage.Authenticate);

            // Terminal handler: every request that gets past the authentication middleware
            // receives the same plain-text response.
            app.Run(context =>
            {
                context.Response.ContentType = "text/plain";
                return context.Response.WriteAsync("...");
            });
        }

        /// <summary>
        /// The domain value is used only as a probe, because GetComputerDomain throws when the
        /// machine has no domain. Integrated Windows authentication is chosen only when that
        /// succeeds and the request has a remote endpoint; otherwise Anonymous is returned and
        /// logged.
        /// </summary>
        private AuthenticationSchemes GetAuthenticationScheme(HttpListenerRequest request)
        {
            try
            {
                var domain = System.DirectoryServices.ActiveDirectory.Domain.GetComputerDomain();
                return request.RemoteEndPoint != null ? AuthenticationSchemes.IntegratedWindowsAuthentication : AuthenticationSchemes.Anonymous;
            }
            catch (Exception)
            {
                PrilaVia.Utils.IoC.IoC.TechLogService.LogFieldContent(typeof(UpdateProviderStartup), "GetAuthenticationScheme", "Anonymous");
                return AuthenticationSchemes.Anonymous;
            }
        }
    }
}
