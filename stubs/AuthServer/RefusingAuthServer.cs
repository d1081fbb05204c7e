// Stand-in for the app-activation (licence) server that SimpleAuth asks: it always refuses.
// It grants nothing and knows no key; every request gets HTTP 200 with {"error": "..."}.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace AuthServer
{
    public static class RefusingAuthServer
    {
        public const string RefusalMessage = "Activation refused: this app is not licensed.";

        /// <summary>
        /// Listens on 127.0.0.1 at the port (0 picks a free one; read it from LocalEndpoint) and
        /// answers in the background until the listener is stopped.
        /// </summary>
        public static TcpListener Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(() => AcceptLoop(listener));
            return listener;
        }

        public static int Port(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        static async Task AcceptLoop(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        static void Answer(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                int length = ReadContentLength(stream);
                byte[] body = new byte[length];
                for (int read = 0; read < length; )
                {
                    int n = stream.Read(body, read, length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }

                byte[] json = Encoding.UTF8.GetBytes("{\"error\": \"" + RefusalMessage + "\"}");
                string head = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + json.Length
                              + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(json, 0, json.Length);
                stream.Flush();
                client.Client.Shutdown(SocketShutdown.Send);
            }
        }

        /// <summary>Reads the request line and headers; returns the Content-Length (0 if absent).</summary>
        static int ReadContentLength(Stream stream)
        {
            StringBuilder headers = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                headers.Append((char)b);
                if (headers.Length >= 4 && headers.ToString(headers.Length - 4, 4) == "\r\n\r\n")
                {
                    break;
                }
            }
            foreach (string line in headers.ToString().Split("\r\n"))
            {
                int colon = line.IndexOf(':');
                int value;
                if (colon > 0 && line.Substring(0, colon).Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                    && int.TryParse(line.Substring(colon + 1).Trim(), out value))
                {
                    return value;
                }
            }
            return 0;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: AuthServer <port>");
                return 2;
            }
            TcpListener listener = RefusingAuthServer.Start(port);
            Console.WriteLine("Refusing auth server listening on http://127.0.0.1:" + RefusingAuthServer.Port(listener) + "/");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
