// Stand-in for the game's ranking server, which is not rebuilt: it listens on 127.0.0.1 on the port
// given as its argument, writes one line for each request with its uName and uScore (and the other
// query values), and answers 200. The game reaches it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

public static class ScoreServer
{
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("ranking server stand-in on 127.0.0.1:" + args[0]);
        Serve(listener, Console.WriteLine);
    }

    /// <summary>
    /// Answers one request at a time; a request sent through the proxy setting names the whole URL.
    /// </summary>
    public static void Serve(TcpListener listener, Action<string> write)
    {
        while (true)
        {
            using (var client = listener.AcceptTcpClient())
            {
                var stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
                if (request.Length < 2) continue;
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string target = request[1];
                int query = target.IndexOf('?');
                var values = HttpUtility.ParseQueryString(query < 0 ? string.Empty : target.Substring(query + 1));
                var line = new StringBuilder("score uName=" + values["uName"] + " uScore=" + values["uScore"]);
                foreach (string key in values)
                {
                    if (key != "uName" && key != "uScore") line.Append(" " + key + "=" + values[key]);
                }
                write(line.ToString());
                byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                stream.Write(answer, 0, answer.Length);
            }
        }
    }
}
