// Stand-in for the game's server: an HttpListener on 127.0.0.1 that serves the launcher file, the data tables, the asset bundles and the v1 API.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using GameServerStub;

public static class GameServer
{
	static HttpListener listener;
	static Thread thread;
	static readonly object gate = new object();

	public static string BaseUrl { get; private set; }

	// The clock the server answers by (UTC): the wall clock, or the one its host sets (the start: the game's own time,
	// so that a timer the game shows, such as a research's, ends on both sides at once).
	public static Func<DateTime> Clock = () => DateTime.UtcNow;

	// Starts the server (port 0: a free port) and returns its base URL "http://127.0.0.1:<port>/".
	public static string Start(int port = 0, string stateFile = null)
	{
		if (listener != null)
		{
			return BaseUrl;
		}
		Tables.Load(FindRoot());
		Store.Open(stateFile);
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		BaseUrl = "http://127.0.0.1:" + port + "/";
		HttpListener opened = new HttpListener();
		opened.Prefixes.Add(BaseUrl);
		opened.Start();
		listener = opened;
		thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
		thread.Start();
		return BaseUrl;
	}

	public static void Stop()
	{
		if (listener == null)
		{
			return;
		}
		listener.Close();
		thread.Join(2000);
		listener = null;
		thread = null;
	}

	static string FindRoot()
	{
		string dir = AppContext.BaseDirectory;
		if (Directory.Exists(Path.Combine(dir, "data")) && Directory.Exists(Path.Combine(dir, "launcher")))
		{
			return dir;
		}
		for (dir = Directory.GetCurrentDirectory(); dir != null; dir = Path.GetDirectoryName(dir))
		{
			string candidate = Path.Combine(dir, "stubs", "GameServer");
			if (Directory.Exists(Path.Combine(candidate, "data")))
			{
				return candidate;
			}
		}
		return AppContext.BaseDirectory;
	}

	static void Loop()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				lock (gate)
				{
					Serve(context);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e);
				Reply(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
			}
		}
	}

	static void Serve(HttpListenerContext context)
	{
		string path = context.Request.Url.AbsolutePath.TrimStart('/');
		if (path == "launcher/base.txt")
		{
			JsonNode launcher = JsonNode.Parse(File.ReadAllText(Path.Combine(Tables.Root, "launcher", "base.txt")));
			launcher["Address"]["BaseUrl"] = BaseUrl;
			Reply(context, 200, "text/plain", Encoding.UTF8.GetBytes(launcher.ToJsonString()));
		}
		else if (path.StartsWith("data/") && File.Exists(Path.Combine(Tables.Root, path)))
		{
			Reply(context, 200, "application/json", File.ReadAllBytes(Path.Combine(Tables.Root, path)));
		}
		else if (path.EndsWith(".unity3d") && File.Exists(Path.Combine(Tables.Root, "bundles", Path.GetFileNameWithoutExtension(path) + ".txt")))
		{
			Reply(context, 200, "application/octet-stream", Bundle(Path.GetFileNameWithoutExtension(path)));
		}
		else if (path.StartsWith("v1/"))
		{
			Request request = new Request(context.Request, path.Substring(3));
			int status = 200;
			string answer;
			try
			{
				answer = Api.Handle(request)?.ToJsonString();
			}
			catch (Refused refused)
			{
				status = 400;
				answer = refused.Message;
			}
			if (answer == null)
			{
				status = 404;
				answer = "no such request: " + path;
			}
			Store.Save();
			Reply(context, status, status == 200 ? "application/json" : "text/plain", Encoding.UTF8.GetBytes(answer));
		}
		else
		{
			Reply(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
		}
	}

	// An asset bundle: a zip holding the text asset <id>.txt.
	static byte[] Bundle(string id)
	{
		MemoryStream memory = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
		{
			ZipArchiveEntry entry = zip.CreateEntry(id + ".txt");
			using (Stream stream = entry.Open())
			{
				byte[] text = File.ReadAllBytes(Path.Combine(Tables.Root, "bundles", id + ".txt"));
				stream.Write(text, 0, text.Length);
			}
		}
		return memory.ToArray();
	}

	static void Reply(HttpListenerContext context, int status, string type, byte[] body)
	{
		try
		{
			context.Response.StatusCode = status;
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
		catch (Exception)
		{
		}
	}
}
