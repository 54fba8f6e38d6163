/*
 * Starts the application server. GlobalInitialization binds settings, the service locator, the
 * business factory, mappings and the web-side services in the IoC kernel, then loads both module
 * catalogues from the same folders. Application_Start calls it first and then registers routes,
 * Web API and the global filter, in an order that decides which route matches a request.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.AppServer.App_Start;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Core;
using TellaLin.AppServer.Modules;
using TellaLin.AppServer.Services;
using TellaLin.Business;
using TellaLin.Core.Services;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer
{
    /// <summary>
    /// The application server: admin pages (MVC), the service API (Web API) and the core services (.svc, hosted by CoreServiceFactory).
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        private static readonly object InitLock = new object();

        /// <summary>Binds settings, business layer, core services and the service locator; runs once per application domain.</summary>
        public static void GlobalInitialization()
        {
            // Under InitLock, initialization goes ahead only when Mapper.TryRegister accepts this
            // type's full name; otherwise the method returns without binding anything.
            lock (InitLock)
            {
                if (!Mapper.TryRegister(typeof(MvcApplication).FullName))
                {
                    return;
                }

                AppSettings.Register();
                UpdateSettings.InitBindings();
                MandantSettings.InitBindings();
                TechnicalAccounts.InitBindings();

                var locator = new ServiceLocator();
                locator.InitConfigurationBindings();
                // The service bindings and Factory.Init are skipped when their interfaces are
                // already registered, so bindings made earlier by the host stay in place.
                if (!IoC.Kernel.IsRegistered<AuthenticationServiceDelegate>()) locator.InitServiceBindings(ClientSetting.Intranet);

                if (!IoC.Kernel.IsRegistered<Interfaces.TimeEntryLoggingService.ITimeEntryLoggingService>()) Factory.Init();
                ServiceSetup.Init();
                MappingDefinitions.Init();

                IoC.Kernel.Bind<SessionStore>().ToSelf();
                IoC.Kernel.Bind<ModuleHelper>().ToSelf().InSingletonScope();
                // One singleton WebModuleProvider serves both IWebModuleProvider and
                // IModuleUpdateProvider, so the catalogue loaded below is the one both see.
                IoC.Kernel.Bind<WebModuleProvider>().ToSelf().InSingletonScope();
                IoC.Kernel.Bind<IWebModuleProvider>().ToMethod(_ => IoC.Kernel.Get<WebModuleProvider>());
                IoC.Kernel.Bind<IModuleUpdateProvider>().ToMethod(_ => IoC.Kernel.Get<WebModuleProvider>());
                IoC.Kernel.Bind<IServerUpdateProvider>().To<ServerUpdateProvider>().InSingletonScope();
                IoC.Kernel.Bind<IApiSanityService>().To<ApiSanityService>().InSingletonScope();
                // HttpContextBase can only be resolved while a request is current.
                IoC.Kernel.Bind<HttpContextBase>().ToMethod(_ => new HttpContextWrapper(HttpContext.Current)).When(_ => HttpContext.Current != null);

                // Modules are searched in the bin folder under the base directory, or in the base
                // directory itself when no bin folder exists.
                var bin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin");
                var moduleFolders = new[] { Directory.Exists(bin) ? bin : AppDomain.CurrentDomain.BaseDirectory };
                Factory.TechModuleProvider.UpdateModuleCatalogue(moduleFolders);
                IoC.Kernel.Get<WebModuleProvider>().UpdateModuleCatalogue(moduleFolders);
            }
        }

        protected void Application_Start()
        {
            GlobalInitialization();

            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            // Paths with a .svc segment bypass routing, so the core services stay with their own
            // handler.
            RouteTable.Routes.IgnoreRoute("{*path}", new { path = @".*\.svc(/.*)?" });
            // The admin pages under Api/ come before the Web API route; Api is also the folder of the .svc files.
            RouteTable.Routes.RouteExistingFiles = true;
            RouteTable.Routes.MapRoute("Api", "Api/{action}", new { controller = "Api", action = "Index" });
            GlobalConfiguration.Configure(WebApiConfig.Register);
            GlobalFilters.Filters.Add(new TpExpectionHandler());
            // Registered last so that the Api route and the Web API routes match first. It sends
            // an empty path to the module list.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}", new { controller = "Module", action = "Index", id = UrlParameter.Optional });
        }
    }
}
