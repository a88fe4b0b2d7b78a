using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The start as the host runs it, and the engine running the game's scripts.
	public class StartTests
	{
		[Fact]
		public void StartLooksUpTheHostAndLoadsTheTables()
		{
			var init = World.Start();
			Assert.Equal("OP", Application.loadedLevelName);
			Assert.Equal("http://127.0.0.1:" + World.Server.Port + "/mobile/", GlobalVariable.serverDomainName);
			Assert.True(GlobalVariable.mapDatabase.Length > 1);
			Assert.True(GlobalVariable.propsDatabase.Length > 28);
			Assert.Equal("Potion", GlobalVariable.propsDatabase[1].name);
		}

		[Fact]
		public void WithNeitherHostTheErrorMessageQuits()
		{
			World.Fresh();
			Prefabs.ErrorMessage();
			System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:1");
			Engine.OpenLevel("Pre OP");
			Assert.True(World.RunUntil(() => Prefabs.Message() == "連接不上伺服器，請確認網路狀態或伺服器狀態後再試。", 100));
			Prefabs.ClickErrorMessage();
			Assert.True(Engine.Quitting);
			Assert.Equal("Pre OP", Application.loadedLevelName);
		}

		// A restart reads a table whose version is unchanged from the cache (here a cached item
		// table with a renamed Potion), except the ones that "Pre OP" clears (monster, boss, fairy).
		[Fact]
		public void ARestartUsesTheVersionCacheButForTheTablesPreOPClears()
		{
			var init = World.Start();
			foreach (var cached in new[] { new[] { "propsMeta", "name=Potion,", "name=Cached Potion," }, new[] { "monsterMeta", "name=Slime,", "name=Cached Slime," } }) {
				string key = init.data.unicodeToBase64(cached[0]);
				PlayerPrefs.SetString(key, init.data.unicodeToBase64(init.data.base64ToUnicode(PlayerPrefs.GetString(key)).Replace(cached[1], cached[2])));
			}
			Engine.Reset();
			Engine.OpenLevel("Pre OP");
			Assert.True(World.RunUntil(() => World.Init() != null && World.Init().initDone, 600));
			Assert.Equal("Cached Potion", GlobalVariable.propsDatabase[1].name);
			Assert.Equal("Slime", GlobalVariable.monsterDatabase[1].name);
		}
	}
}
