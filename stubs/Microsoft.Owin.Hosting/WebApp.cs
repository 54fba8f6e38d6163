// Stand-in for the Microsoft.Owin.Hosting package: starts an OWIN pipeline on an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.Owin;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public class StartOptions
    {
        public StartOptions() { }

        public StartOptions(string url) { Urls.Add(url); }

        public IList<string> Urls { get; } = new List<string>();
    }

    public static class WebApp
    {
        /// <summary>Runs startup on a new builder, then listens on the prefixes it and the options' host addresses name.</summary>
        public static IDisposable Start(StartOptions options, Action<IAppBuilder> startup)
        {
            var listener = new HttpListener();
            var builder = new AppBuilder();
            var addresses = options.Urls.Select(u => new Uri(u)).Select(u => (IDictionary<string, object>)new Dictionary<string, object>
            {
                { "scheme", u.Scheme }, { "host", u.Host }, { "port", u.Port.ToString() }, { "path", u.AbsolutePath.TrimEnd('/') }
            }).ToList();
            builder.Properties["System.Net.HttpListener"] = listener;
            builder.Properties["host.Addresses"] = addresses;
            startup(builder);
            foreach (var a in addresses)
            {
                var prefix = $"{a["scheme"]}://{a["host"]}:{a["port"]}{a["path"]}/";
                if (!listener.Prefixes.Contains(prefix)) listener.Prefixes.Add(prefix);
            }
            listener.Start();
            var app = builder.Compose();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext http;
                    try { http = await listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Serve(app, http));
                }
            });
            return new Server(listener);
        }

        private static async Task Serve(Func<IOwinContext, Task> app, HttpListenerContext http)
        {
            var headers = http.Request.Headers.AllKeys.ToDictionary(k => k, k => http.Request.Headers.GetValues(k), StringComparer.OrdinalIgnoreCase);
            var body = new MemoryStream();
            // Unlike a server that follows the OWIN spec, this environment gets no
            // owin.RequestMethod, owin.RequestBody or owin.Version keys. Response headers and the
            // buffered body are copied to the listener only after the whole pipeline has finished.
            var env = new Dictionary<string, object>
            {
                { "owin.RequestScheme", http.Request.Url.Scheme },
                { "owin.RequestPathBase", string.Empty },
                { "owin.RequestPath", http.Request.Url.AbsolutePath },
                { "owin.RequestQueryString", http.Request.Url.Query.TrimStart('?') },
                { "owin.RequestHeaders", headers },
                { "owin.ResponseBody", body },
                { "server.User", http.User },
            };
            var context = new OwinContext(env);
            try
            {
                await app(context);
                http.Response.StatusCode = context.Response.StatusCode;
                if (env["owin.ResponseHeaders"] is IDictionary<string, string[]> responseHeaders)
                {
                    foreach (var h in responseHeaders)
                    {
                        if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) http.Response.ContentType = h.Value.First();
                        else if (h.Key.Equals("Location", StringComparison.OrdinalIgnoreCase)) http.Response.RedirectLocation = h.Value.First();
                        else http.Response.Headers[h.Key] = string.Join(",", h.Value);
                    }
                }
                body.Position = 0;
                await body.CopyToAsync(http.Response.OutputStream);
            }
            catch (Exception)
            {
                http.Response.StatusCode = 500;
            }
            finally
            {
                http.Response.Close();
            }
        }

        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener;

            public Server(HttpListener listener) { this.listener = listener; }

            public void Dispose()
            {
                if (listener.IsListening) listener.Stop();
                listener.Close();
            }
        }

        private sealed class AppBuilder : IAppBuilder
        {
            private readonly List<Tuple<object, object[]>> middlewares = new List<Tuple<object, object[]>>();

            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

            public IAppBuilder Use(object middleware, params object[] args)
            {
                middlewares.Add(Tuple.Create(middleware, args));
                return this;
            }

            /// <summary>
            /// The requested return type is ignored here, whereas Katana converts the composed
            /// pipeline to that delegate type.
            /// </summary>
            public object Build(Type returnType) => Compose();

            public IAppBuilder New() => new AppBuilder();

            public Func<IOwinContext, Task> Compose()
            {
                Func<IOwinContext, Task> next = ctx => { ctx.Response.StatusCode = 404; return Task.CompletedTask; };
                foreach (var m in Enumerable.Reverse(middlewares))
                {
                    var following = next;
                    // Only these two middleware shapes are wired in. Any other object passed to
                    // Use, such as a Func<AppFunc, AppFunc> that Katana accepts, is skipped
                    // without an error.
                    if (m.Item1 is Func<IOwinContext, Func<Task>, Task> func)
                    {
                        next = ctx => func(ctx, () => following(ctx));
                    }
                    else if (m.Item1 is Type type)
                    {
                        var instance = (OwinMiddleware)Activator.CreateInstance(type, new object[] { new Terminal(following) }.Concat(m.Item2).ToArray());
                        next = instance.Invoke;
                    }
                }
                return next;
            }
        }

        private sealed class Terminal : OwinMiddleware
        {
            private readonly Func<IOwinContext, Task> next;

            public Terminal(Func<IOwinContext, Task> next) : base(null) { this.next = next; }

            public override Task Invoke(IOwinContext context) => next(context);
        }
    }
}
