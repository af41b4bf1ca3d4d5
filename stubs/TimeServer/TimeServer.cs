// Stand-in for the network time server the game asks for today's date: on 127.0.0.1 it answers every GET
// (also one sent to it as a proxy) with "0=" and the milliseconds since 1970, the form the scripts parse.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class TimeServer
{
    /// <summary>Starts answering on 127.0.0.1:port (0 picks a free port); returns the port.</summary>
    public static int Start(int port)
    {
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Answer(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            var stream = client.GetStream();
            var reader = new StreamReader(stream, Encoding.ASCII);
            string line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
            var body = "0=" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var head = "HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n";
            var bytes = Encoding.ASCII.GetBytes(head + body);
            stream.Write(bytes, 0, bytes.Length);
        }
    }

    public static void Main(string[] args)
    {
        int port = Start(args.Length > 0 ? int.Parse(args[0]) : 18080);
        Console.WriteLine("time server on 127.0.0.1:" + port);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
