/*
 * Reads cookie values from the current request and writes cookies to the current response, using a
 * context wrapper taken once when the repository is built.
 */
using System;
using System.Web;

namespace TellaLin.Web.Infrastructure
{
    public class HttpCookieRepository : ICookieRepository
    {
        private readonly HttpContextBase httpContext;

        public HttpCookieRepository()
        {
            // Binds to the request that is active at construction, so an instance belongs to that
            // one request.
            httpContext = new HttpContextWrapper(HttpContext.Current);
        }

        public string GetElement(string cookieKey)
        {
            if (string.IsNullOrEmpty(cookieKey))
                throw new ArgumentNullException("cookieKey");

            HttpCookie cookie = httpContext.Request.Cookies.Get(cookieKey);

            // An absent cookie yields an empty string; HasElement tells absent from empty.
            if (cookie == null)
                return string.Empty;

            return cookie.Value;
        }

        public bool HasElement(string cookieKey)
        {
            if (string.IsNullOrEmpty(cookieKey))
                throw new ArgumentNullException("cookieKey");

            return httpContext.Request.Cookies.Get(cookieKey) != null;
        }

        public void UpdateElement(string cookieKey, string content)
        {
            // Reusing the request cookie keeps its other properties; only Value changes.
            HttpCookie cookie = httpContext.Request.Cookies.Get(cookieKey);

            if (cookie == null)
                cookie = new HttpCookie(cookieKey);

            cookie.Value = content;
            // Set replaces a same-named response cookie, whereas AddElement appends one.
            httpContext.Response.Cookies.Set(cookie);
        }

        public void AddElement(string cookieKey, string content)
        {
            if (string.IsNullOrEmpty(cookieKey))
                throw new ArgumentNullException("cookieKey");

            HttpCookie cookie = new HttpCookie(cookieKey, content);
            httpContext.Response.AppendCookie(cookie);
        }
    }
}
