using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Typing.Master.Core.Tests
{
    /// <summary>
    /// A one-request HTTP server on the loopback address, standing in for the maker's server.
    /// </summary>
    internal sealed class LocalServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Task<string> _request;

        public LocalServer(int status, string body)
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _request = Task.Run(async () =>
            {
                HttpListenerContext context = await _listener.GetContextAsync();
                string received = await new StreamReader(context.Request.InputStream).ReadToEndAsync();
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
                return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + received;
            });
        }

        public string Url { get; }

        /// <summary>
        /// Method, path and body of the request the server answered.
        /// </summary>
        public string Received => _request.Wait(TimeSpan.FromSeconds(10)) ? _request.Result : null;

        /// <summary>
        /// A loopback address on which nothing listens.
        /// </summary>
        public static string Unreachable => $"http://127.0.0.1:{FreePort()}/";

        public void Dispose() => _listener.Close();

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    internal static class TestDatabase
    {
        /// <summary>
        /// A new database file of its own in the temp folder.
        /// </summary>
        public static GlobalDatabase Create() => new GlobalDatabase("Data Source=" + Path.Combine(Path.GetTempPath(), "tm-" + Guid.NewGuid() + ".db"));
    }
}
