// Stand-in for the game server's login.php: a tiny HTTP server on 127.0.0.1 answering a token made from the access token, "-1" for an empty one.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class GameServerStub
{
	// Starts the server on the port (0: a free one) and returns its base address; ValranorDatabase's login address is that plus "login.php".
	public static string Start(int port = 0)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		string address = "http://127.0.0.1:" + port + "/";
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add(address);
		listener.Start();
		new Thread(() => Serve(listener)) { IsBackground = true }.Start();
		return address;
	}

	private static void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			string accessToken = context.Request.QueryString["access_token"];
			byte[] answer = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(accessToken) ? "-1" : "auth-" + accessToken);
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}
}
