// Shared test helper: starts a scene in a fresh engine world, with the server stand-in behind
// http_proxy for online runs, and runs the example host's typed commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using welrara;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection {}

public static class TestHost
{
	static Process msServer;
	// The folder the server stand-in serves, set when it starts.
	public static string ServerData;
	static string msDataFolder;

	// The last test's data folder and the server go when the test process ends.
	static TestHost()
	{
		AppDomain.CurrentDomain.ProcessExit += (s, e) => {
			if(msServer != null) {
				msServer.Kill();
			}
			if(msDataFolder != null) {
				Directory.Delete(msDataFolder, true);
			}
		};
	}

	// The slot scene's start script gets the mode as the example's --mode sets it; nothing is owned.
	public static void Start(string scene, bool online, Slotgame.Mode mode = Slotgame.Mode.NORMAL)
	{
		WelraraScene.Mode = mode;
		Store.Billing.ClearOwnedForTest();
		if(online && msServer == null) {
			StartServer();
		}
		string old = msDataFolder;
		msDataFolder = Path.Combine(Path.GetTempPath(), "enginetest_" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset(msDataFolder, 800, 480, online);
		if(old != null) {
			Directory.Delete(old, true);
		}
		Program.RegisterScenes();
		EngineHost.LoadScene(scene);
		EngineHost.RunFrame();
	}

	// Runs the commands and returns what they and the scripts printed.
	public static string Log(params string[] commands)
	{
		StringWriter log = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(log);
		try {
			foreach(string c in commands) {
				log.Write(Run(c));
			}
		} finally {
			Console.SetOut(old);
		}
		return log.ToString();
	}

	public static string Run(string command)
	{
		return Program.Execute(command);
	}

	static void StartServer()
	{
		string root = AppContext.BaseDirectory;
		while(!File.Exists(Path.Combine(root, "stubs", "server", "server.py"))) {
			root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
		}
		ServerData = Path.Combine(root, "stubs", "server", "data");
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();

		ProcessStartInfo info = new ProcessStartInfo("python3", "stubs/server/server.py " + port);
		info.WorkingDirectory = root;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		msServer = Process.Start(info);
		msServer.BeginOutputReadLine();
		msServer.BeginErrorReadLine();

		for(int i = 0; ; i++) {
			try {
				using(TcpClient c = new TcpClient()) {
					c.Connect(IPAddress.Loopback, port);
				}
				break;
			} catch(SocketException) {
				if(msServer.HasExited || i == 200) {
					throw new InvalidOperationException("the server stand-in did not start on port " + port);
				}
				Thread.Sleep(50);
			}
		}
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}
}
