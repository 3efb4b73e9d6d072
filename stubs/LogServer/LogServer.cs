// Stand-in for the game's log server, which GameServerLogManager posts its reports to: a small
// HTTP server on this machine that prints each form it receives and answers "ok". The host starts
// it and points WWW.server at it. Written for this project.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class LogServer
{
    /// <summary>Starts listening on a free local port and returns the server's address.</summary>
    public static Uri Start()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        var address = new Uri("http://localhost:" + port + "/");
        var listener = new HttpListener();
        listener.Prefixes.Add(address.ToString());
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                var context = await listener.GetContextAsync();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                Console.Error.WriteLine("[logserver] " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + WebUtility.UrlDecode(body));
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("ok"));
                context.Response.Close();
            }
        });
        return address;
    }
}
