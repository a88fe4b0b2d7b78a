using System;
using System.IO;
using UnityEngine;
using Xunit.Abstractions;

namespace Game.Tests
{
	// Each test's world: a fresh engine, PlayerPrefs folder and game server stand-in (in this
	// process, on a free port of 127.0.0.1), with the levels built by the start's table.
	public static class World
	{
		public static GameServer Server;

		public static void Fresh()
		{
			if (Server != null) Server.Stop();
			Server = GameServer.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + Server.Port);
			string prefs = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(prefs);
			Environment.SetEnvironmentVariable("GAME_PREFS", prefs);
			Engine.Reset();
			Engine.LevelLoader = Levels.Build;
			GlobalVariable.player = new Figure();
			GlobalVariable.state = stateType.OP;
			GlobalVariable.serverDomainName = null;
			GlobalVariable.token = null;
			GlobalVariable.autoLogin = false;
			GlobalVariable.isFighting = false;
		}

		// The game's start: "Pre OP" looks up the host and opens "OP", whose Initialization
		// downloads the tables.
		public static Initialization Start()
		{
			Fresh();
			Engine.OpenLevel("Pre OP");
			Assert(Engine.RunUntil(() => Init() != null && Init().initDone, 600), "the tables did not load");
			return Init();
		}

		// Logs in with the given account through Loading.connection, as the login form does.
		public static Loading Login(string user = "demo", string password = "demo1234")
		{
			Start();
			var loading = GameObject.Find("Network").GetComponent<Loading>();
			loading.StartCoroutine(loading.connection(user, password));
			Engine.RunUntil(() => loading.allReady || loading.dataError, 300);
			return loading;
		}

		public static Initialization Init()
		{
			var obj = GameObject.Find("Initialization");
			return obj ? obj.GetComponent<Initialization>() : null;
		}

		public static bool RunUntil(Func<bool> condition, int frames = 600)
		{
			return Engine.RunUntil(condition, frames);
		}

		// Runs a test with the engine's log kept, then written to the test's output.
		public static void RunLogged(ITestOutputHelper output, Action test)
		{
			var log = new System.Collections.Generic.List<string>();
			Engine.LogSink = log.Add;
			try
			{
				test();
			}
			finally
			{
				Engine.LogSink = null;
				foreach (var line in log) output.WriteLine(line);
			}
		}

		// A press and release with the pointer at (x, y) and obj under it.
		public static void Tap(GameObject obj, float x, float y)
		{
			Engine.SetPointer(new Vector2(x, y), obj);
			Engine.Press();
			Engine.Step();
			Engine.Release();
			Engine.Step();
		}

		// A page's reply for the logged-in account as the server keeps it (user_data.php,
		// item_pack.php...), decoded.
		public static string ServerRead(string page)
		{
			using var http = new System.Net.Http.HttpClient();
			string str = Uri.EscapeDataString(Triple_DES.EncodeFunction("user_id=" + GlobalVariable.id + "&token=" + GlobalVariable.token));
			return Triple_DES.DecodeFunction(http.GetStringAsync(GlobalVariable.serverDomainName + page + "?str=" + str).Result);
		}

		static void Assert(bool ok, string what)
		{
			if (!ok) throw new Exception(what);
		}
	}
}
