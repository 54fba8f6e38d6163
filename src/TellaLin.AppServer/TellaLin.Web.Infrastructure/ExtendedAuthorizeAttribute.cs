/*
 * Authorization attribute that answers unauthorized Ajax requests with a 401 and a JSON body
 * holding the absolute logon URL; other requests get the default handling.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Helpers;

namespace TellaLin.Web.Infrastructure
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public class ExtendedAuthorizeAttribute : AuthorizeAttribute
    {
        protected override void HandleUnauthorizedRequest(AuthorizationContext filterContext)
        {
            if (filterContext.HttpContext.Request.IsAjaxRequest())
            {
                filterContext.HttpContext.Response.StatusCode = 401;
                filterContext.HttpContext.Response.Write(Json.Encode(new { redirecturl = PathHelper.ToAbsoluteUrl("~/Account/LogOn") }));
                // Keeps IIS from replacing the 401 body with its custom error page; End then stops
                // the rest of the pipeline.
                filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
                filterContext.HttpContext.Response.End();
            }
            else
            {
                base.HandleUnauthorizedRequest(filterContext);
            }
        }
    }
}
