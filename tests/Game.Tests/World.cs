using System;
using System.IO;
using UnityEngine;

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

		static void Assert(bool ok, string what)
		{
			if (!ok) throw new Exception(what);
		}
	}
}
