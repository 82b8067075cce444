// Stand-in for the licence gateway, the web service that 039's Gateway.JsonCall posts its
// queries to: a licence server that can't be had here. It listens on the loopback address only
// and refuses every query with a gateway error reply; it activates, returns or confirms nothing.
// Point the GatewayAccess setting (or JsonCall.UrlBase) at its Url.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LicenseGateway
{
    public sealed class RefusingGateway : IDisposable
    {
        /// <summary>The return code of the refusal; any code but 0 is a gateway error.</summary>
        public const int RefusedReturnCode = 1;

        public const string RefusedText = "The licence gateway refuses the request.";

        private readonly HttpListener listener = new HttpListener();

        private int requestCount;

        public RefusingGateway()
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            this.listener.Prefixes.Add(Url);
            this.listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The base URL, ending in a slash.</summary>
        public string Url { get; }

        /// <summary>The number of queries refused so far.</summary>
        public int RequestCount => this.requestCount;

        public void Dispose()
        {
            this.listener.Close();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                Interlocked.Increment(ref this.requestCount);
                string method = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
                byte[] body = Encoding.UTF8.GetBytes(
                    "{\"ReturnMessage\":{\"ReturnCode\":" + RefusedReturnCode + ",\"ErrorText\":\"" + RefusedText +
                    "\",\"InternalErrorCode\":\"\",\"InternalErrorText\":\"" + method + "\",\"Version\":\"\"}}");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
