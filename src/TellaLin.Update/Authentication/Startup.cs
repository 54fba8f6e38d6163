/*
 * Configures the self-hosted OWIN listener: it takes the HttpListener from the app properties,
 * picks an authentication scheme for each request, registers the configured authentication URL as
 * a listener prefix, and sends requests through WinAuth at the authenticate stage before a
 * plain-text terminal handler.
 */
using System;
using PrilaVia.Utils.IoC;
using Microsoft.Owin;
using Microsoft.Owin.Extensions;
using Ninject;
using Owin;
using TellaLin.Web.Infrastructure;
using System.Net;
using System.DirectoryServices.ActiveDirectory;
using PrilaVia.Utils.Logging;

[assembly: OwinStartup(typeof(TellaLin.Update.Authentication.Startup))]

namespace TellaLin.Update.Authentication
{
    /// <summary>
    /// Startup of the windows authentication web host
    /// </summary>
    public class Startup
    {
        public void Configuration(IAppBuilder app)
        {
            var properties = IoC.Kernel.Get<ServiceSettings>();
            var listener = app.Properties["System.Net.HttpListener"] as HttpListener;
            listener.AuthenticationSchemeSelectorDelegate = request => GetAuthenticationScheme(request);

            var url = properties.AuthenticationUrl;
            if (!url.EndsWith("/"))
            {
                url += "/";
            }

            listener.Prefixes.Add(url);

            app.Use(typeof(WinAuth));
            app.UseStageMarker(PipelineStage.Authenticate);
            app.Run(context =>
            {
                context.Response.ContentType = "text/plain";
                return context.Response.WriteAsync("...");
            });
        }

        protected AuthenticationSchemes GetAuthenticationScheme(HttpListenerRequest request)
        {
            try
            {
                // The call only probes for a domain and throws when the machine belongs to none.
                // Any exception, like a missing remote endpoint, yields Anonymous.
                Domain.GetComputerDomain();
                return request.RemoteEndPoint != null ? AuthenticationSchemes.IntegratedWindowsAuthentication : AuthenticationSchemes.Anonymous;
            }
            catch (Exception)
            {
                IoC.TechLogService.LogFieldContent(typeof(Startup), "GetAuthenticationScheme", "Anonymous");
                return AuthenticationSchemes.Anonymous;
            }
        }
    }
}
