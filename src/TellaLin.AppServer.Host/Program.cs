using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace TellaLin.AppServer.Host
{
    /// <summary>
    /// Serves the application server's web root ("www" beside this program) on a loopback port through ASP.NET's
    /// own runtime, as xsp4 would (Debian's xsp4 does not load under Mono 6.8).
    /// Usage: TellaLin.AppServer.Host.exe [port] (8089 if none); Ctrl+C stops it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 8089;
            var root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "www");
            var runtime = (Runtime)ApplicationHost.CreateApplicationHost(typeof(Runtime), "/", root);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("TellaLin application server on http://127.0.0.1:" + port + "/ (" + root + "); Ctrl+C to stop.");
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Serve(runtime, context, port));
            }
        }

        private static void Serve(Runtime runtime, HttpListenerContext context, int port)
        {
            try
            {
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                var headers = context.Request.Headers.AllKeys.ToDictionary(k => k, k => context.Request.Headers[k]);
                var answer = runtime.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'),
                    headers, body.ToArray(), context.Request.RemoteEndPoint.Address.ToString(), port);
                context.Response.StatusCode = answer.Status;
                foreach (var header in answer.Headers.Where(h => h[0] != "Content-Length" && h[0] != "Transfer-Encoding"))
                {
                    if (header[0] == "Content-Type") context.Response.ContentType = header[1];
                    else context.Response.AppendHeader(header[0], header[1]);
                }
                context.Response.ContentLength64 = answer.Body.Length;
                context.Response.OutputStream.Write(answer.Body, 0, answer.Body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try
                {
                    context.Response.StatusCode = 500;
                }
                catch (ObjectDisposedException)
                {
                    // The listener has answered the request itself (411 for a body without a length).
                    return;
                }
            }
            context.Response.Close();
        }
    }

    /// <summary>The response of one request, handed back from the web application's domain.</summary>
    [Serializable]
    public class Answer
    {
        public int Status = 200;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Lives in the web application's domain and runs requests through HttpRuntime.</summary>
    public class Runtime : MarshalByRefObject
    {
        public override object InitializeLifetimeService() => null;

        public Answer Process(string verb, string path, string query, Dictionary<string, string> headers, byte[] body, string remoteAddress, int port)
        {
            var request = new Request(verb, path, query, headers, body, remoteAddress, port);
            // As on a new thread of the web server: no principal of an earlier request (the core services compare the
            // caller with the thread's principal, and the pool hands threads on).
            Thread.CurrentPrincipal = null;
            request.HandOver();
            try
            {
                HttpRuntime.ProcessRequest(request);
                request.Done.WaitOne();
            }
            finally
            {
                request.TakenUp();
            }
            // Mono opens a .svc's help page on the request thread under a transaction scope that it never ends (the
            // transaction flow of the metadata binding); the thread goes back to the pool without it, so connections
            // opened on it later do not enlist.
            System.Transactions.Transaction.Current = null;
            request.Answer.Body = request.Output.ToArray();
            return request.Answer;
        }
    }

    internal class Request : SimpleWorkerRequest
    {
        private readonly string verb;
        private readonly Dictionary<string, string> headers;
        private readonly byte[] body;
        private readonly string remoteAddress;
        private readonly int port;
        private readonly string filePath;
        private readonly string pathInfo;

        // Mono's WCF queues a .svc request on its service's listener without a lock (HttpListenerManager.ProcessNewContext):
        // of two handed over at the same moment, one could be lost and wait for ASP.NET's timeout. A service's requests are
        // handed over one at a time, the next once the service has taken this one's body up (or it has ended).
        private static readonly ConcurrentDictionary<string, SemaphoreSlim> Gates = new ConcurrentDictionary<string, SemaphoreSlim>();
        private readonly bool service;
        private SemaphoreSlim gate;

        public Request(string verb, string path, string query, Dictionary<string, string> headers, byte[] body, string remoteAddress, int port) : base(path, query, TextWriter.Null)
        {
            this.verb = verb;
            this.headers = new Dictionary<string, string>(headers, StringComparer.OrdinalIgnoreCase);
            this.body = body;
            this.remoteAddress = remoteAddress;
            this.port = port;
            var extension = path.IndexOf('.');
            var slash = extension < 0 ? -1 : path.IndexOf('/', extension);
            filePath = "/" + (slash < 0 ? path : path.Substring(0, slash));
            pathInfo = slash < 0 ? string.Empty : path.Substring(slash);
            service = filePath.EndsWith(".svc", StringComparison.OrdinalIgnoreCase);
        }

        public void HandOver()
        {
            if (!service) return;
            gate = Gates.GetOrAdd(filePath.ToLowerInvariant(), _ => new SemaphoreSlim(1));
            gate.Wait();
        }

        public void TakenUp() => Interlocked.Exchange(ref gate, null)?.Release();

        public ManualResetEvent Done { get; } = new ManualResetEvent(false);

        public Answer Answer { get; } = new Answer();

        public MemoryStream Output { get; } = new MemoryStream();

        public override string GetHttpVerbName() => verb;

        public override string GetUriPath() => filePath + pathInfo;

        // SimpleWorkerRequest gives no raw URL for the root ("/"), where MVC's link generation needs one.
        public override string GetRawUrl() => GetUriPath() + (string.IsNullOrEmpty(GetQueryString()) ? "" : "?" + GetQueryString());

        public override string GetFilePath() => filePath;

        public override string GetPathInfo() => pathInfo;

        public override string GetFilePathTranslated() => Path.Combine(HttpRuntime.AppDomainAppPath, filePath.Substring(1));

        public override string GetKnownRequestHeader(int index) => GetUnknownRequestHeader(GetKnownRequestHeaderName(index));

        public override string GetUnknownRequestHeader(string name) => headers.TryGetValue(name, out var value) ? value : null;

        public override string[][] GetUnknownRequestHeaders() => headers.Where(h => GetKnownRequestHeaderIndex(h.Key) < 0).Select(h => new[] { h.Key, h.Value }).ToArray();

        public override byte[] GetPreloadedEntityBody()
        {
            if (service)
            {
                // The service takes the body up on the pool thread that then runs the operation: it starts, as the
                // request did, with no principal of an earlier one.
                Thread.CurrentPrincipal = null;
                TakenUp();
            }
            return body;
        }

        public override bool IsEntireEntityBodyIsPreloaded() => true;

        public override string GetRemoteAddress() => remoteAddress;

        public override string GetLocalAddress() => "127.0.0.1";

        public override int GetLocalPort() => port;

        public override void SendStatus(int statusCode, string statusDescription) => Answer.Status = statusCode;

        public override void SendKnownResponseHeader(int index, string value) => Answer.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });

        public override void SendUnknownResponseHeader(string name, string value) => Answer.Headers.Add(new[] { name, value });

        public override void SendResponseFromMemory(byte[] data, int length) => Output.Write(data, 0, length);

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Position = offset;
                var data = new byte[length];
                file.Read(data, 0, data.Length);
                Output.Write(data, 0, data.Length);
            }
        }

        // A request that fails before the application runs (e.g. in Application_Start) ends with the final flush of its
        // error page and no EndOfRequest.
        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush) Done.Set();
        }

        public override void EndOfRequest() => Done.Set();
    }
}
