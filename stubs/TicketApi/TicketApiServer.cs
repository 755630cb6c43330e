// Stand-in for the ticket web API (the real service is not available here): GET api/Ticket with a
// passcode answers the next ticket number, as a JSON string; without a passcode, 401.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace TicketApi
{
    public class TicketApiServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private int _next;

        /// <summary>Listens on 127.0.0.1 at the port; the first ticket gets firstNumber.</summary>
        public TicketApiServer(int port, int firstNumber)
        {
            _next = firstNumber;
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                HttpListenerRequest request = context.Request;
                if (request.HttpMethod != "GET" || !request.Url.AbsolutePath.TrimEnd('/').EndsWith("/api/Ticket", StringComparison.OrdinalIgnoreCase))
                    context.Response.StatusCode = 404;
                else if (string.IsNullOrEmpty(request.QueryString["passcode"]))
                    context.Response.StatusCode = 401;
                else
                {
                    byte[] body = Encoding.UTF8.GetBytes("\"" + (Interlocked.Increment(ref _next) - 1) + "\"");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                context.Response.Close();
            }
        }

        public void Stop()
        {
            _listener.Close();
        }

        /// <summary>TicketApi.exe [port] [first number]: serves until the process is ended.</summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            int first = args.Length > 1 ? int.Parse(args[1]) : 1001;
            new TicketApiServer(port, first);
            Console.WriteLine("Ticket API stand-in on http://127.0.0.1:" + port + "/api/Ticket, next number " + first);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
