/*
 * Runs a throwaway HTTP server on a free loopback port so tests can point a client at Url and
 * script its replies. The constructor picks the port, starts the HttpListener and starts Serve on
 * a background task. For each request, Serve first records the method, path and Authorization
 * header in Requests, then asks the test's function for a status and body. Requests is filled from
 * that task, so readers should lock it as Serve does.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>A listener on 127.0.0.1 that answers each request with what the test's function returns.</summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Func<HttpListenerRequest, (int Status, string Body)> _answer;
        public List<(string Method, string Path, string Authorization)> Requests { get; } = new List<(string, string, string)>();
        public string Url { get; }

        public LocalHttpServer(Func<HttpListenerRequest, (int Status, string Body)> answer)
        {
            // Binding a TcpListener to port 0 makes the OS pick an unused port. It is stopped at
            // once so the HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = $"http://127.0.0.1:{port}";
            _answer = answer;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // The loop ends when GetContextAsync throws, as it does once Dispose has closed
                // the listener.
                try { context = await _listener.GetContextAsync(); } catch { return; }
                lock (Requests)
                    Requests.Add((context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"]));
                var (status, body) = _answer(context.Request);
                context.Response.StatusCode = status;
                // A null body is sent as an empty reply, always labelled JSON.
                var bytes = Encoding.UTF8.GetBytes(body ?? "");
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
