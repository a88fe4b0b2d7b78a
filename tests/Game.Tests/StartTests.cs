using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// J1-J2: the start as the host runs it, and the engine running the game's scripts.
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
	}
}
