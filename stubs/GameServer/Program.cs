// Stand-in for the game's PHP server (see GameServer.cs): runs it by hand for the start.
// Usage: dotnet run --project stubs/GameServer [port] (default 8080); Ctrl+C stops it.
using System;
using System.Threading;

internal static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		GameServer server = GameServer.Start(port);
		server.Verbose = true;
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/ (host.php answers 127.0.0.1:" + server.Port + "/<path>/)");
		ManualResetEventSlim stop = new ManualResetEventSlim();
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
		stop.Wait();
		server.Stop();
	}
}
