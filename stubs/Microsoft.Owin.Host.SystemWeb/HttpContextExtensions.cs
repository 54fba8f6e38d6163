// Stand-in for the Microsoft.Owin.Host.SystemWeb package: the OWIN context of an ASP.NET request.
using System.Collections.Generic;
using System.Security.Claims;
using System.Web.Security;
using Microsoft.Owin;
using Microsoft.Owin.Security;

namespace System.Web
{
    public static class HttpContextBaseExtensions
    {
        private const string Key = "owin.Environment";

        /// <summary>One context per request, kept in the request items; sign-in and sign-out go through forms authentication.</summary>
        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            // Where a request has no OWIN environment, the library throws; this stub builds a
            // context and stores it in the request items.
            if (!(context.Items[Key] is IOwinContext owin))
            {
                owin = new SystemWebOwinContext(context);
                context.Items[Key] = owin;
            }
            return owin;
        }

        public static IOwinContext GetOwinContext(this HttpContext context) => new HttpContextWrapper(context).GetOwinContext();

        private sealed class SystemWebOwinContext : OwinContext
        {
            public SystemWebOwinContext(HttpContextBase http) : base(new Dictionary<string, object>
            {
                { "owin.RequestScheme", http.Request.Url?.Scheme },
                { "owin.RequestPath", http.Request.Url?.AbsolutePath },
                { "owin.RequestQueryString", http.Request.Url?.Query.TrimStart('?') },
                { "server.User", http.User },
            })
            {
                Authentication = new FormsAuthenticationManager(this, http);
            }
        }

        private sealed class FormsAuthenticationManager : IAuthenticationManager
        {
            private readonly IOwinContext owin;
            private readonly HttpContextBase http;

            public FormsAuthenticationManager(IOwinContext owin, HttpContextBase http)
            {
                this.owin = owin;
                this.http = http;
            }

            public ClaimsPrincipal User
            {
                get => http.User as ClaimsPrincipal ?? (http.User != null ? new ClaimsPrincipal(http.User) : null);
                set => http.User = value;
            }

            public void Challenge(AuthenticationProperties properties, params string[] authenticationTypes)
            {
                http.Response.StatusCode = 401;
                owin.Set("security.Challenge", Tuple.Create(authenticationTypes, properties));
            }

            public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
            {
                foreach (var identity in identities)
                {
                    // Only identity.Name goes into a forms authentication ticket, so other claims
                    // are lost. The library hands identities to the OWIN cookie middleware
                    // instead.
                    FormsAuthentication.SetAuthCookie(identity.Name, properties?.IsPersistent ?? false);
                }
            }

            public void SignIn(params ClaimsIdentity[] identities) => SignIn(new AuthenticationProperties(), identities);

            public void SignOut(AuthenticationProperties properties, params string[] authenticationTypes)
            {
                // The authentication types are ignored and forms sign-out always runs.
                FormsAuthentication.SignOut();
                if (properties?.RedirectUri != null) http.Response.Redirect(properties.RedirectUri, false);
            }

            public void SignOut(params string[] authenticationTypes) => SignOut(null, authenticationTypes);
        }
    }
}
