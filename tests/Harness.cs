// Test harness: runs the game as the README's start does, each part its own process: the web stand-in,
// the game server stand-in (127.0.0.1:5055, where the web data's connect-server answer points) and game
// hosts fed with typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public sealed class Proc : IDisposable
{
	public static readonly string Root = FindRoot();
	static readonly string Config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;
	readonly Process mProcess;
	readonly List<string> mLines = new List<string>();
	int mMark;
	bool mDisposed;

	public Proc(string project, string assembly, string args, Dictionary<string, string> env = null)
	{
		var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Root, project, "bin", Config, "net10.0", assembly + ".dll")}\" {args}")
		{ RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.Environment.Remove("http_proxy");
		foreach (var pair in env ?? new Dictionary<string, string>())
			info.Environment[pair.Key] = pair.Value;
		mProcess = Process.Start(info);
		DataReceivedEventHandler add = (s, e) => { if (e.Data != null) lock (mLines) mLines.Add(e.Data); };
		mProcess.OutputDataReceived += add;
		mProcess.ErrorDataReceived += add;
		mProcess.BeginOutputReadLine();
		mProcess.BeginErrorReadLine();
	}

	static string FindRoot()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "WordQuiz.slnx")))
			dir = dir.Parent;
		return dir.FullName;
	}

	/// <summary>Sends one command line to the process's standard input.</summary>
	public void Do(string command) => mProcess.StandardInput.WriteLine(command);

	/// <summary>Waits for an output line (after the last one found) that holds the text; returns it.</summary>
	public string Expect(string text, int seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		for (bool exited = false; ; )
		{
			lock (mLines)
				for (int i = mMark; i < mLines.Count; i++)
					if (mLines[i].Contains(text))
					{
						mMark = i + 1;
						return mLines[i];
					}
			if (clock.Elapsed.TotalSeconds > seconds || exited)
				Assert.Fail($"no line with \"{text}\" in {Path.GetFileName(mProcess.StartInfo.Arguments)}; last lines:\n" + string.Join("\n", Tail(40)));
			if (mProcess.HasExited)
			{
				mProcess.WaitForExit();   // its last lines are read: look once more
				exited = true;
			}
			Thread.Sleep(20);
		}
	}

	/// <summary>Whether any output line so far holds the text.</summary>
	public bool Saw(string text)
	{
		lock (mLines)
			return mLines.Any(l => l.Contains(text));
	}

	/// <summary>The output lines since the last one found.</summary>
	public List<string> Tail(int count = int.MaxValue)
	{
		lock (mLines)
			return mLines.Skip(Math.Max(mMark, mLines.Count - count)).ToList();
	}

	public void Dispose()
	{
		if (mDisposed)
			return;
		mDisposed = true;
		if (!mProcess.HasExited)
		{
			try { Do("quit"); } catch (IOException) { }
			if (!mProcess.WaitForExit(3000))
				mProcess.Kill(true);
		}
		mProcess.Dispose();
	}
}

/// <summary>
/// The web stand-in (its default data, or the folders given) and the game server stand-in, for one test, each on
/// a free port: the web's connect-server answers are served from a folder before the others that points them at
/// this game server. A stand-in whose port was taken before it bound it starts again on another.
/// </summary>
public sealed class Stands : IDisposable
{
	public const int EventRatio = 2;   // the shipped checkEvent.do answer's eventPointRatio, for the game server
	public readonly Proc Web, Server;
	public readonly int WebPort = FreePort(), ServerPort = FreePort();
	public readonly string WebArgs;   // the web stand-in's command line, to start it again

	public Stands(params string[] webArgs)
	{
		string connect = "api.example/api/connect", first = Path.Combine(Path.GetTempPath(), "wq-web-" + Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(first, connect));
		if (webArgs.Length == 0)
			webArgs = new[] { "--data", Path.Combine(Proc.Root, "stubs/WebServer/data") };
		string data = $"--data {first} " + string.Join(" ", webArgs);
		Func<int, Proc> web = port => new Proc("stubs/WebServer", "WebServer", $"--port {port} {data}"),
			server = port => new Proc("stubs/GameServer", "GameServer", $"{port} {EventRatio}");
		Web = web(WebPort);
		Server = server(ServerPort);
		try
		{
			// the web reads its answers at each request: they are written once the game server's port is known
			Started(ref Server, "Game server on", server, ref ServerPort);
			foreach (string name in new[] { "server.do.json", "channel.do.json" })
				File.WriteAllText(Path.Combine(first, connect, name), File.ReadAllText(Path.Combine(Proc.Root, "stubs/WebServer/data", connect, name)).Replace("\"5055\"", $"\"{ServerPort}\""));
			Started(ref Web, "web stand-in on", web, ref WebPort);
			WebArgs = $"--port {WebPort} {data}";
		}
		catch
		{
			Dispose();
			throw;
		}
	}

	/// <summary>The web stand-in's arguments: this answer at that path, then the shipped data.</summary>
	public static string[] Answer(string path, string text)
	{
		string data = Path.Combine(Path.GetTempPath(), "wq-data-" + Guid.NewGuid());
		Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(data, path)));
		File.WriteAllText(Path.Combine(data, path), text);
		return new[] { "--data", data, "--data", Path.Combine(Proc.Root, "stubs/WebServer/data") };
	}

	/// <summary>Waits until the stand-in is on; one that found its port in use starts again on a new one.</summary>
	static void Started(ref Proc proc, string text, Func<int, Proc> start, ref int port)
	{
		while (true)
		{
			try
			{
				proc.Expect(text);
				return;
			}
			catch (Xunit.Sdk.FailException) when (proc.Saw("Address already in use"))
			{
				proc.Dispose();
				proc = start(port = FreePort());
			}
		}
	}

	static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>A game host started as the README's start does, with its own PlayerPrefs file.</summary>
	public Proc Host(string prefs = null) => new Proc("host", "Host", "", new Dictionary<string, string>
	{
		["http_proxy"] = "http://127.0.0.1:" + WebPort,
		["UNITY_PLAYERPREFS"] = prefs ?? Path.Combine(Path.GetTempPath(), "wq-prefs-" + Guid.NewGuid() + ".json"),
	});

	public void Dispose()
	{
		Web.Dispose();
		Server.Dispose();
	}
}
