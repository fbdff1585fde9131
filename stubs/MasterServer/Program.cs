// Stand-in for the game's master data server (dao/get_rootmaster.php, dao/get_master.php): serves the master JSON
// files of a folder as plain text over HTTP on 127.0.0.1 only. The game asks for http://master.example/...
// through http_proxy=http://127.0.0.1:PORT, so absolute-form request targets are served like origin-form ones.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

static class Program
{
	static string dir;

	static int Main(string[] args)
	{
		int port = 8080;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (i + 1 < args.Length && args[i] == "--port" && int.TryParse(args[i + 1], out port)) continue;
			if (i + 1 < args.Length && args[i] == "--dir") { dir = Path.GetFullPath(args[i + 1]); continue; }
			Console.Error.WriteLine("usage: MasterServer [--port PORT] [--dir MASTER_JSON_FOLDER]");
			return 2;
		}
		dir = dir ?? DefaultDir();
		if (!Directory.Exists(dir)) Console.Error.WriteLine("warning: no folder " + dir);
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		Console.Error.WriteLine("serving " + dir);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	// Assets/Resources/Texts/Master under the nearest folder (from here or from the program) that has it.
	static string DefaultDir()
	{
		string rel = Path.Combine("Assets", "Resources", "Texts", "Master");
		foreach (string from in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (var d = new DirectoryInfo(from); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, rel))) return Path.Combine(d.FullName, rel);
		return Path.GetFullPath(rel);
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = client.SendTimeout = 10000;
				NetworkStream stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? string.Empty).Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) {}
				string file = null;
				int status = request.Length == 3 ? Answer(request[0], request[1], out file) : 400;
				byte[] body = status == 200 && request[0] == "GET" ? File.ReadAllBytes(file) : new byte[0];
				string reason = status == 200 ? "OK" : status == 404 ? "Not Found" : status == 405 ? "Method Not Allowed" : "Bad Request";
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " " + reason + "\r\nContent-Type: application/json; charset=utf-8\r\n"
					+ "Content-Length: " + (status == 200 ? new FileInfo(file).Length : 0) + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(body, 0, body.Length);
				Console.Error.WriteLine(status + " " + (request.Length > 1 ? request[1] : string.Empty));
			}
			catch (IOException) {}
		}
	}

	// The status for a request, and the master file to send when it is 200. Error answers have an empty body,
	// since the game saves any non-empty body as the master.
	static int Answer(string method, string target, out string file)
	{
		file = null;
		if (method != "GET" && method != "HEAD") return 405;
		Uri uri;
		if (!Uri.TryCreate(new Uri("http://master.example/"), target, out uri)) return 400;
		string name = uri.AbsolutePath == "/dao/get_rootmaster.php" ? "RootMaster"
			: uri.AbsolutePath == "/dao/get_master.php" ? HttpUtility.ParseQueryString(uri.Query)["master"] : null;
		// Only a plain file name of the folder: no path, no "." or "..".
		if (string.IsNullOrEmpty(name) || name.Trim('.').Length == 0 || name.IndexOfAny(new[] { '/', '\\', ':', '\0' }) >= 0) return 404;
		file = Path.Combine(dir, name + ".json");
		return Path.GetDirectoryName(Path.GetFullPath(file)) == Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) && File.Exists(file) ? 200 : 404;
	}
}
