// Stand-in for the Microsoft.Owin package: OWIN context, request, response, middleware and builder extensions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin.Security;
using Owin;

namespace Microsoft.Owin
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class OwinStartupAttribute : Attribute
    {
        public OwinStartupAttribute(Type startupType) { StartupType = startupType; }

        public Type StartupType { get; }
    }

    public abstract class OwinMiddleware
    {
        protected OwinMiddleware(OwinMiddleware next) { Next = next; }

        protected OwinMiddleware Next { get; set; }

        public abstract Task Invoke(IOwinContext context);
    }

    public interface IReadableStringCollection : IEnumerable<KeyValuePair<string, string[]>>
    {
        string Get(string key);
    }

    public interface IOwinRequest
    {
        Uri Uri { get; }
        IReadableStringCollection Query { get; }
        IPrincipal User { get; set; }
    }

    public interface IOwinResponse
    {
        int StatusCode { get; set; }
        string ContentType { get; set; }
        Stream Body { get; }
        void Redirect(string location);
        Task WriteAsync(string text);
    }

    public interface IOwinContext
    {
        IOwinRequest Request { get; }
        IOwinResponse Response { get; }
        IAuthenticationManager Authentication { get; }
        IDictionary<string, object> Environment { get; }
        T Get<T>(string key);
        IOwinContext Set<T>(string key, T value);
    }

    /// <summary>An OWIN context over an environment dictionary, with request and response from its "owin.*" keys.</summary>
    public class OwinContext : IOwinContext
    {
        public OwinContext() : this(new Dictionary<string, object>()) { }

        public OwinContext(IDictionary<string, object> environment)
        {
            Environment = environment;
            Request = new OwinRequest(environment);
            Response = new OwinResponse(environment);
            Authentication = new Security.AuthenticationManager(this);
        }

        public IOwinRequest Request { get; }
        public IOwinResponse Response { get; }
        public IAuthenticationManager Authentication { get; protected set; }
        public IDictionary<string, object> Environment { get; }

        public T Get<T>(string key) => Environment.TryGetValue(key, out var v) && v is T t ? t : default(T);

        public IOwinContext Set<T>(string key, T value) { Environment[key] = value; return this; }
    }

    public class ReadableStringCollection : IReadableStringCollection
    {
        private readonly IDictionary<string, string[]> store;

        public ReadableStringCollection(IDictionary<string, string[]> store) { this.store = store; }

        public string Get(string key) => store.TryGetValue(key, out var v) ? string.Join(",", v) : null;

        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() => store.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class OwinRequest : IOwinRequest
    {
        private readonly IDictionary<string, object> env;

        public OwinRequest(IDictionary<string, object> environment) { env = environment; }

        private string this[string key] => env.TryGetValue(key, out var v) ? v as string : null;

        public Uri Uri => new Uri((this["owin.RequestScheme"] ?? "http") + "://" + HostHeader + (this["owin.RequestPathBase"] ?? "") + (this["owin.RequestPath"] ?? "/")
                                  + (string.IsNullOrEmpty(this["owin.RequestQueryString"]) ? "" : "?" + this["owin.RequestQueryString"]));

        private string HostHeader => env.TryGetValue("owin.RequestHeaders", out var h) && h is IDictionary<string, string[]> headers && headers.TryGetValue("Host", out var host)
            ? host.FirstOrDefault() : "localhost";

        public IReadableStringCollection Query
        {
            get
            {
                var query = System.Web.HttpUtility.ParseQueryString(this["owin.RequestQueryString"] ?? string.Empty);
                return new ReadableStringCollection(query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => query.GetValues(k)));
            }
        }

        public IPrincipal User
        {
            get => env.TryGetValue("server.User", out var u) ? u as IPrincipal : null;
            set => env["server.User"] = value;
        }
    }

    public class OwinResponse : IOwinResponse
    {
        private readonly IDictionary<string, object> env;

        public OwinResponse(IDictionary<string, object> environment) { env = environment; }

        private IDictionary<string, string[]> Headers
        {
            get
            {
                if (!(env.TryGetValue("owin.ResponseHeaders", out var h) && h is IDictionary<string, string[]> headers))
                {
                    env["owin.ResponseHeaders"] = headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                }
                return headers;
            }
        }

        public int StatusCode
        {
            get => env.TryGetValue("owin.ResponseStatusCode", out var c) && c is int i ? i : 200;
            set => env["owin.ResponseStatusCode"] = value;
        }

        public string ContentType
        {
            get => Headers.TryGetValue("Content-Type", out var v) ? v.FirstOrDefault() : null;
            set => Headers["Content-Type"] = new[] { value };
        }

        public Stream Body => env.TryGetValue("owin.ResponseBody", out var b) ? b as Stream : null;

        public void Redirect(string location)
        {
            StatusCode = 302;
            Headers["Location"] = new[] { location };
        }

        public Task WriteAsync(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            return Body.WriteAsync(bytes, 0, bytes.Length);
        }
    }
}

namespace Microsoft.Owin.Security
{
    public class AuthenticationProperties
    {
        public AuthenticationProperties() : this(null) { }

        public AuthenticationProperties(IDictionary<string, string> dictionary)
        {
            Dictionary = dictionary ?? new Dictionary<string, string>(StringComparer.Ordinal);
        }

        public IDictionary<string, string> Dictionary { get; }

        public string RedirectUri
        {
            get => Dictionary.TryGetValue(".redirect", out var v) ? v : null;
            set => Dictionary[".redirect"] = value;
        }

        /// <summary>
        /// This is a plain property here, not kept in Dictionary under ".persistent" as Katana
        /// does, so it is lost whenever the properties are serialized.
        /// </summary>
        public bool IsPersistent { get; set; }
    }

    public interface IAuthenticationManager
    {
        ClaimsPrincipal User { get; set; }
        void Challenge(AuthenticationProperties properties, params string[] authenticationTypes);
        void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities);
        void SignIn(params ClaimsIdentity[] identities);
        void SignOut(AuthenticationProperties properties, params string[] authenticationTypes);
        void SignOut(params string[] authenticationTypes);
    }

    /// <summary>Keeps the grants, sign-ins and sign-outs of a request in the OWIN environment ("security.*" keys).</summary>
    public class AuthenticationManager : IAuthenticationManager
    {
        private readonly IOwinContext context;

        public AuthenticationManager(IOwinContext context) { this.context = context; }

        public ClaimsPrincipal User
        {
            get => context.Request.User as ClaimsPrincipal ?? (context.Request.User != null ? new ClaimsPrincipal(context.Request.User) : null);
            set => context.Request.User = value;
        }

        public void Challenge(AuthenticationProperties properties, params string[] authenticationTypes)
        {
            context.Response.StatusCode = 401;
            // This stores a tuple, not the AuthenticationResponseChallenge object that Katana
            // keeps under this key, so any code reading the key must expect a tuple.
            context.Set("security.Challenge", Tuple.Create(authenticationTypes, properties));
        }

        public void SignIn(AuthenticationProperties properties, params ClaimsIdentity[] identities)
        {
            context.Set("security.SignIn", Tuple.Create(identities, properties));
            // Unlike Katana, which only records the grant, this stub also replaces the current
            // request's user at once.
            User = new ClaimsPrincipal(identities);
        }

        public void SignIn(params ClaimsIdentity[] identities) => SignIn(new AuthenticationProperties(), identities);

        public void SignOut(AuthenticationProperties properties, params string[] authenticationTypes)
        {
            context.Set("security.SignOut", Tuple.Create(authenticationTypes, properties));
            // Unlike Katana, which only records the revoke, this stub also clears the current
            // request's user at once.
            User = null;
        }

        public void SignOut(params string[] authenticationTypes) => SignOut(new AuthenticationProperties(), authenticationTypes);
    }
}

namespace Microsoft.Owin.Extensions
{
    public static class IntegratedPipelineExtensions
    {
        /// <summary>Stage markers order middleware in the IIS pipeline; outside it they change nothing.</summary>
        public static IAppBuilder UseStageMarker(this IAppBuilder app, PipelineStage stage) => app;
    }
}

namespace Owin
{
    public enum PipelineStage
    {
        Authenticate,
        PostAuthenticate,
        Authorize,
        PostAuthorize,
        ResolveCache,
        PostResolveCache,
        MapHandler,
        PostMapHandler,
        AcquireState,
        PostAcquireState,
        PreHandlerExecute,
    }

    public static class AppBuilderUseExtensions
    {
        public static IAppBuilder Use<T>(this IAppBuilder app, params object[] args) => app.Use(typeof(T), args);

        public static void Run(this IAppBuilder app, Func<Microsoft.Owin.IOwinContext, Task> handler) => app.Use(new Func<Microsoft.Owin.IOwinContext, Func<Task>, Task>((ctx, next) => handler(ctx)));
    }
}
