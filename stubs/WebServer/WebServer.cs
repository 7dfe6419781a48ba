// Stands in for the game's own web servers: the API server (api.example), the data server
// (data.example:7000) and the audio CDN (word-cdn.example). The game reaches it as its HTTP proxy;
// each answer is a file of the data folder: <folder>/<host>/<path>[/<param>=<value>...].json, or the
// file <folder>/<host>/<path> itself (audio). Parameter values are keys as they stand (p_nm is never decoded).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class WebServer
{
	/// <summary>The shipped data folder, next to this project.</summary>
	public static readonly string DefaultData = typeof(WebServer).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "DataFolder").Value;

	public static void Main(string[] args)
	{
		int port = 8088;
		var folders = new List<string>();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port") port = int.Parse(args[i + 1]);
			else if (args[i] == "--data") folders.Add(args[i + 1]);
		}
		if (folders.Count == 0) folders.Add(DefaultData);
		Start(port, folders.ToArray());
		Console.WriteLine("web stand-in on 127.0.0.1:" + port + ", data: " + string.Join(", ", folders));
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1:port; the first folder holding an answer gives it.</summary>
	public static TcpListener Start(int port, params string[] folders)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Task.Run(async () =>
		{
			while (true)
			{
				TcpClient client;
				try { client = await listener.AcceptTcpClientAsync(); } catch (Exception) { return; }
				_ = Task.Run(() => Serve(client, folders));
			}
		});
		return listener;
	}

	static void Serve(TcpClient client, string[] folders)
	{
		using (client)
		using (var stream = client.GetStream())
		{
			// Latin-1: one char per byte, so Content-Length counts chars; form bodies are URL-encoded ASCII.
			var reader = new StreamReader(stream, Encoding.Latin1);
			string[] line = (reader.ReadLine() ?? "").Split(' ');
			if (line.Length < 2) return;
			var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			for (string h; !string.IsNullOrEmpty(h = reader.ReadLine());)
			{
				int c = h.IndexOf(':');
				if (c > 0) headers[h.Substring(0, c).Trim()] = h.Substring(c + 1).Trim();
			}
			string body = "";
			if (headers.TryGetValue("Content-Length", out string len))
			{
				var buf = new char[int.Parse(len)];
				int n = 0;
				while (n < buf.Length)
				{
					int r = reader.Read(buf, n, buf.Length - n);
					if (r <= 0) break;
					n += r;
				}
				body = new string(buf, 0, n);
			}

			// A proxied request names the absolute URL; a direct one only its path and the Host header.
			string target = line[1], host = headers.GetValueOrDefault("Host", "");
			if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
			{
				int slash = target.IndexOf('/', 7);
				host = slash < 0 ? target.Substring(7) : target.Substring(7, slash - 7);
				target = slash < 0 ? "/" : target.Substring(slash);
			}
			host = host.Split(':')[0].ToLowerInvariant();
			int q = target.IndexOf('?');
			// "x.do?" (whose "?" UriBuilder sends as %3F) is the path "x.do".
			string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).TrimEnd('?');
			var pars = Params(q < 0 ? "" : target.Substring(q + 1)).Concat(Params(body)).ToList();

			string file = null;
			foreach (string folder in folders)
			{
				string basePath = Path.Combine(folder, host, path.TrimStart('/'));
				file = File.Exists(basePath) ? basePath : Find(basePath, pars);
				if (file != null) break;
			}
			Console.WriteLine(line[0] + " " + line[1] + (body.Length > 0 ? " [" + body + "]" : "") + " -> " + (file ?? "404"));

			byte[] data = file != null ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("not found");
			string type = file == null ? "text/plain" : file.EndsWith(".json") ? "application/json; charset=utf-8" : file.EndsWith(".mp3") ? "audio/mpeg" : "application/octet-stream";
			string head = (file != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: " + type
				+ "\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
			stream.Write(Encoding.ASCII.GetBytes(head));
			stream.Write(data);
		}
	}

	/// <summary>name=value pairs of a query or a form body, URL-decoded.</summary>
	static IEnumerable<KeyValuePair<string, string>> Params(string s)
	{
		foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int e = pair.IndexOf('=');
			string name = e < 0 ? pair : pair.Substring(0, e), value = e < 0 ? "" : pair.Substring(e + 1);
			yield return new KeyValuePair<string, string>(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value));
		}
	}

	/// <summary>
	/// The most specific answer under dir: dir/<name>=<value>/... or dir/<name>=<value>.json for a
	/// parameter of the request, else dir.json.
	/// </summary>
	static string Find(string dir, List<KeyValuePair<string, string>> pars)
	{
		foreach (var p in pars)
		{
			string sub = Path.Combine(dir, p.Key + "=" + p.Value);
			if (Directory.Exists(sub))
			{
				string found = Find(sub, pars);
				if (found != null) return found;
			}
			if (File.Exists(sub + ".json")) return sub + ".json";
		}
		return File.Exists(dir + ".json") ? dir + ".json" : null;
	}
}
