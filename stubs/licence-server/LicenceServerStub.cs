// Stand-in for the licence server (the web deployment behind ProLicenseManager.AppScriptUrl),
// which can't be had here. It listens on 127.0.0.1, on the port that its caller gives or a free
// one, keeps the JSON bodies that it receives and answers every request with {"result":"fail"}:
// it refuses every licence.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Win11EvleLixCare.Stubs
{
    /// <summary>
    /// 모든 요청을 거절하는 라이선스 서버 대역
    /// </summary>
    public sealed class LicenceServerStub : IDisposable
    {
        private readonly HttpListener _listener = new();

        public List<string> ReceivedBodies { get; } = new();
        public string Url { get; }

        public LicenceServerStub(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _ = Task.Run(ServeAsync);
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch
                {
                    return;
                }

                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    string body = await reader.ReadToEndAsync();
                    lock (ReceivedBodies) ReceivedBodies.Add(body);
                }

                byte[] refusal = Encoding.UTF8.GetBytes("{\"result\":\"fail\"}");
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(refusal);
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }
}
