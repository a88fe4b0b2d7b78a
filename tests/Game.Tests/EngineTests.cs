/*
 * Two xUnit tests drive the game's own scripts through the test engine. One builds the "Network"
 * level with four scripts and runs until GlobalVariable.localTime takes the test server's clock.
 * The other clicks an error message before and after it accepts presses. Each test starts from
 * World.Fresh, so no state carries over.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The engine stand-in running the game's own scripts: the "Network" object's coroutines
	// and a WWW request, and an error message taking a click.
	public class EngineTests
	{
		[Fact]
		public void NetworkObjectSyncsTheServerClock()
		{
			World.Fresh();
			// The client's server address is built from the test server's port, so the clock
			// request reaches that server.
			GlobalVariable.serverDomainName = "http://127.0.0.1:" + World.Server.Port + "/mobile/";
			World.Server.Clock = new System.DateTime(2014, 1, 15, 12, 0, 0);
			Levels.Make("Network", typeof(StringProcess), typeof(UpdateData), typeof(Loading), typeof(TimeCenter));
			// The year only changes once the synced time arrives, so it serves as the wait
			// condition.
			Assert.True(World.RunUntil(() => GlobalVariable.localTime.Year == 2014, 100));
			Assert.Equal(new System.DateTime(2014, 1, 15, 12, 0, 0), GlobalVariable.localTime);
		}

		[Fact]
		public void ErrorMessageRunsItsCallbackOnAClickAndGoes()
		{
			World.Fresh();
			Prefabs.ErrorMessage();
			bool called = false;
			var message = (GameObject)Object.Instantiate(Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
			message.GetComponent<errorMessage>().message = "test";
			message.GetComponent<errorMessage>().doSomething = () => called = true;
			Engine.Click(message);
			// This first click comes before canPress turns true, so the callback must not have run
			// yet.
			Assert.False(called);
			World.RunUntil(() => message.GetComponent<errorMessage>().canPress, 60);
			Engine.Click(message);
			// Unity's overloaded equality makes a destroyed object compare equal to null.
			World.RunUntil(() => message == null, 5);
			Assert.True(called);
			Assert.True(message == null);
			Assert.True(GameObject.Find("ErrorMessageBase") == null);
		}
	}
}
