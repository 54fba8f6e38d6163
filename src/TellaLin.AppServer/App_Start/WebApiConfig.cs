/*
 * Registers the single Web API route: api/{controller}/{id}, with id optional.
 */
using System.Web.Http;

namespace TellaLin.AppServer.App_Start
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
