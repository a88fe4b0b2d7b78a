using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The opening, logging in, the beta serial, a new player and the server clock.
	public class AccountTests
	{
		// The opening's prefabs as they hold their scripts and children (Resources.Load paths
		// of OP, OP_Option, OP_Button, Verification and NewUser).
		static void OpeningPrefabs()
		{
			// The refusal tests read and dismiss the error dialog through Prefabs.Message and
			// ClickErrorMessage, so its template is registered along with the opening's prefabs.
			Prefabs.ErrorMessage();
			Resources.Prefab("Prefab/OP/OP_Option").AddComponent<OP_Option>();
			Resources.Prefab("Prefab/OP/Touch Screen").AddComponent<OP_TouchScreen>();
			// Banner Button is a child of the Activity Message template; the opening test finds it
			// by that name and reads its Banner's bannerName.
			var banner = Resources.PrefabChild(Resources.Prefab("Prefab/Town/Activity Message"), "Banner Button");
			banner.AddComponent<Banner>();
			var options = Resources.Prefab("Prefab/OP/Option Button");
			options.AddComponent<OP_SelectLoginMode>();
			// The child names passed to Button are the names the tests later click through
			// GameObject.Find, and the kind decides what OP_Button does on the click.
			Button(options, "New User", OP_Button_Kind.newUser);
			Button(options, "Log In", OP_Button_Kind.login);
			var login = Resources.Prefab("Prefab/OP/Login");
			login.AddComponent<Login>();
			Cover(login, "Cover GameID", "Cover Password");
			Button(login, "Log In Check", OP_Button_Kind.loginCheck);
			var verification = Resources.Prefab("Prefab/OP/Verification");
			verification.AddComponent<Verification>();
			Cover(verification, "Cover Verification Code");
			Button(verification, "Verify", OP_Button_Kind.verification);
			var newUser = Resources.Prefab("Prefab/OP/NewUser");
			newUser.AddComponent<NewUser>();
			// Every child listed here gets a MeshRenderer, so a form script that looks up the
			// renderer of one of these children finds one.
			Cover(newUser, "Cover GameID", "Cover Password", "Cover PwCheck", "Cover Name", "Character Preview Male", "Character Preview Female", "Male Light", "Female Light", "Selection Sex Icon");
			Button(newUser, "Selection Sex", OP_Button_Kind.selection_sex);
			Button(newUser, "Create", OP_Button_Kind.creationButton);
		}

		static void Button(GameObject template, string name, OP_Button_Kind kind)
		{
			Resources.PrefabChild(template, name).AddComponent<OP_Button>().buttonType = kind;
		}

		static void Cover(GameObject template, params string[] names)
		{
			foreach (string name in names)
				Resources.PrefabChild(template, name).AddComponent<MeshRenderer>();
		}

		// Instantiates a prefab as OP_Button does.
		static GameObject Open(string path, string name)
		{
			// The clone is renamed so GameObject.Find and the other tests' lookups reach it by the
			// bare name, e.g. "Login".
			var obj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(path));
			obj.name = name;
			return obj;
		}

		// Types into a form's text fields ("x,y" of each) and waits until the form has read them.
		static bool Type(params string[] fields)
		{
			// The arguments come in pairs of field key and text, so Type("535,224", "demo") sets
			// GuiTyped["535,224"] = "demo"; an odd count would index past the end.
			for (int i = 0; i < fields.Length; i += 2)
				Engine.GuiTyped[fields[i]] = fields[i + 1];
			// The form removes each entry as it reads it, so this gives false when a key matches
			// no field of the open form, for instance a wrong position.
			return World.RunUntil(() => Engine.GuiTyped.Count == 0, 200);
		}

		static void Click(string name)
		{
			// Find only returns active objects, so a button that is hidden or not yet opened
			// reaches Engine.Click as null.
			Engine.Click(GameObject.Find(name));
		}

		static bool Message(string text)
		{
			// The text must match exactly, and the check is repeated each step until the limit,
			// because the dialog appears only after the server replies.
			return World.RunUntil(() => Prefabs.Message() == text, 200);
		}

		[Fact]
		public void OpeningSkipsTheStoryByATapAndOffersTheLoginOptions()
		{
			World.Start();
			OpeningPrefabs();
			Assert.True(World.RunUntil(() => GameObject.Find("Story") != null, 600));
			// A tap anywhere on the screen skips the story; the asserts that follow check that
			// Solretix exists straight after the tap, without running any steps.
			Engine.Click(new Vector2(100, 100));
			Assert.NotNull(GameObject.Find("Solretix"));
			Assert.True(World.RunUntil(() => GameObject.Find("Touch Screen") != null, 600));
			Assert.Equal("Egg Festival", GameObject.Find("Banner Button").GetComponent<Banner>().bannerName);
			// The second tap replaces Touch Screen with the login options, which is why Touch
			// Screen must be gone afterwards.
			Engine.Click(new Vector2(100, 100));
			Assert.True(World.RunUntil(() => GameObject.Find("Option Button") != null, 10));
			Assert.Null(GameObject.Find("Touch Screen"));
			Click("Log In");
			Assert.True(World.RunUntil(() => GameObject.Find("Login") != null, 10));
		}

		// The login form (as the opening's login button opens it) to Town.
		static void LoginForm()
		{
			World.Start();
			OpeningPrefabs();
			Open("Prefab/OP/Option Button", "Option Button");
			Open("Prefab/OP/Login", "Login");
		}

		[Fact]
		public void LoginReadsThePlayerAndTheInventoryAndOpensTown()
		{
			LoginForm();
			// 535,224 is the account field and 535,296 the password field of the login form.
			Assert.True(Type("535,224", "demo", "535,296", "demo1234"));
			Click("Log In Check");
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 300));
			Assert.Equal("Demo", GlobalVariable.player.name);
			Assert.Equal(5000, GlobalVariable.player.getMoney());
			Assert.Equal("101", GlobalVariable.player.eqElf[0]);
			Assert.Equal(2, GlobalVariable.player.fairies.Length);
			Assert.Equal(4, GlobalVariable.player.backpack.Length);
			Assert.Single(GlobalVariable.player.rings);
			Assert.Single(GlobalVariable.player.armors);
			// Login stores the account and password in PlayerPrefs; the saved-account test relies
			// on them to log in automatically.
			Assert.Equal("demo", PlayerPrefs.GetString(GlobalVariable.account_ID_save_name));
			Assert.Equal("demo1234", PlayerPrefs.GetString(GlobalVariable.account_Password_save_name));
		}

		[Fact]
		public void AWrongPasswordShowsTheErrorAndBringsTheFormBack()
		{
			LoginForm();
			Assert.True(Type("535,224", "demo", "535,296", "wrong"));
			Click("Log In Check");
			Assert.True(Message("輸入的資料錯誤"));
			Assert.Equal("OP", Application.loadedLevelName);
			Assert.True(Type("535,296", "demo1234"));
		}

		[Fact]
		public void ASavedAccountLogsInAtTheTapOfTheOpening()
		{
			// World.Login leaves the account saved in PlayerPrefs. autoLogin is cleared after the
			// reset so that the assert below shows Pre OP setting it again from the saved account.
			World.Login();
			Engine.Reset();
			GlobalVariable.autoLogin = false;
			OpeningPrefabs();
			Engine.OpenLevel("Pre OP");
			Assert.True(World.RunUntil(() => GameObject.Find("Touch Screen") != null, 1200));
			Assert.True(GlobalVariable.autoLogin);
			Engine.Click(new Vector2(100, 100));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 300));
			// With the account saved, the tap logs straight in, so the options screen never
			// appears.
			Assert.Null(GameObject.Find("Option Button"));
		}

		// The serial form, as the new-user button opens it while serials are asked for.
		static void VerificationForm()
		{
			World.Start();
			OpeningPrefabs();
			Open("Prefab/OP/Option Button", "Option Button");
			Open("Prefab/OP/Verification", "Verification");
		}

		[Fact]
		public void AGoodSerialOpensTheNewPlayerForm()
		{
			VerificationForm();
			// 525,224 is the serial field of the verification form; the accepted serial ends up in
			// GlobalVariable.verificationCode.
			Assert.True(Type("525,224", "BETA-0001"));
			Click("Verify");
			Assert.True(World.RunUntil(() => GameObject.Find("NewUser") != null, 100));
			Assert.Equal("BETA-0001", GlobalVariable.verificationCode);
		}

		[Fact]
		public void AWrongSerialIsRefusedAndAGoodOneStillOpensTheForm()
		{
			VerificationForm();
			Assert.True(Type("525,224", "BETA-9999"));
			Click("Verify");
			Assert.True(Message("認證碼錯誤"));
			// The refusal ends the wait: past the 60 s time-out no time-out message comes.
			World.RunUntil(() => false, 1900);
			Assert.Null(GameObject.Find("NewUser"));
			Assert.NotEqual("連線逾時，請確認網路狀態", Prefabs.Message());
			Prefabs.ClickErrorMessage();
			Assert.True(Type("525,224", "BETA-0001"));
			Click("Verify");
			Assert.True(World.RunUntil(() => GameObject.Find("NewUser") != null, 100));
			// The new-player form opens over the opening, so the level stays OP.
			Assert.Equal("OP", Application.loadedLevelName);
		}

		// The new-player form, as the new-user button opens it.
		static void NewUserForm()
		{
			World.Start();
			OpeningPrefabs();
			Open("Prefab/OP/Option Button", "Option Button");
			Open("Prefab/OP/NewUser", "NewUser");
		}

		[Fact]
		public void ANewPlayerRegistersGetsTheStarterFairyAndEntersTown()
		{
			NewUserForm();
			// The four fields are account, password, password again and player name, from top to
			// bottom.
			Assert.True(Type("618,130", "newbie", "618,202", "pass1", "618,274", "pass1", "618,347", "Newbie"));
			Click("Create");
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town", 300));
			Assert.Equal("Newbie", GlobalVariable.player.name);
			Assert.Single(GlobalVariable.player.fairies);
			Assert.NotEqual("0", GlobalVariable.player.eqElf[0]);
			Assert.Equal(GlobalVariable.player.fairies[0].databaseIdentifier, GlobalVariable.player.eqElf[0]);
			string starter = GlobalVariable.player.eqElf[0];
			// After a couple of idle steps the equipped fairy is cleared locally, and a fresh
			// connection must bring the same identifier back, which shows the server stored the
			// starter fairy.
			World.RunUntil(() => false, 2);
			GlobalVariable.player.eqElf[0] = "0";
			var loading = GameObject.Find("Network").GetComponent<Loading>();
			loading.StartCoroutine(loading.connection("newbie", "pass1"));
			Assert.True(World.RunUntil(() => loading.allReady, 300));
			Assert.Equal(starter, GlobalVariable.player.eqElf[0]);
		}

		// The server clock of the "Network" object, as the Town level holds it.
		// The server goes on with its data copied, web/time-an.php's reply set to the line given.
		static void ServerTime(string line, DateTime clock)
		{
			// A fresh temporary folder for each call keeps one test's server data from leaking
			// into another's; the source is the data folder beside the GameServer assembly.
			string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			string from = Path.Combine(Path.GetDirectoryName(typeof(GameServer).Assembly.Location), "data");
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(data, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			// time.txt holds the reply line of the time request; in the maintenance test its last
			// field is the exact text the maintenance dialog must show.
			File.WriteAllText(Path.Combine(data, "time.txt"), line);
			World.Server.Stop();
			// The old server is stopped first, and the port of the new one is read back from
			// World.Server.Port.
			World.Server = GameServer.Start(0, data);
			World.Server.Clock = clock;
			// Environment.SetEnvironmentVariable with no target changes the variable for the whole
			// test process, so it still points at this server afterwards.
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + World.Server.Port);
		}

		[Fact]
		public void TheClockResyncsAndAMaintenanceEndsTheSession()
		{
			World.Fresh();
			Prefabs.ErrorMessage();
			ServerTime("{now},1.7.1,{now},Down for maintenance", new DateTime(2014, 6, 1, 12, 0, 0));
			Engine.OpenLevel("Pre OP");
			// initDone is waited for before the connection starts, so the Network object and its
			// Loading component exist when Find looks for them.
			World.RunUntil(() => World.Init() != null && World.Init().initDone, 600);
			var loading = GameObject.Find("Network").GetComponent<Loading>();
			loading.StartCoroutine(loading.connection("demo", "demo1234"));
			Assert.True(World.RunUntil(() => loading.allReady, 300));
			loading.login();
			World.RunUntil(() => false, 30);
			Assert.Equal("Town", Application.loadedLevelName);
			// Thirty steps after login the client clock stands exactly one second past lastLogin.
			Assert.Equal(GlobalVariable.lastLogin.AddSeconds(1), GlobalVariable.localTime);
			Assert.Null(Prefabs.Message());
			// Moving the server clock an hour ahead must bring localTime to within two seconds of
			// that time and bring up the maintenance text from time.txt; dismissing it quits the
			// game.
			World.Server.Clock = GlobalVariable.lastLogin.AddHours(1);
			Assert.True(World.RunUntil(() => Prefabs.Message() == "Down for maintenance", 3000));
			Assert.InRange(GlobalVariable.localTime, GlobalVariable.lastLogin.AddHours(1), GlobalVariable.lastLogin.AddHours(1).AddSeconds(2));
			Prefabs.ClickErrorMessage();
			Assert.True(Engine.Quitting);
		}

		[Fact]
		public void ALoginElsewhereKicksTheSessionOut()
		{
			var loading = World.Login();
			Prefabs.ErrorMessage();
			string token = GlobalVariable.token;
			loading.StartCoroutine(loading.connection("demo", "demo1234"));
			// A second login issues a new token. Putting the old token back makes this client's
			// next request, the mail check, carry a session the server has replaced, which brings
			// up the kick-out message.
			World.RunUntil(() => GlobalVariable.token != token, 100);
			GlobalVariable.token = token;
			var update = GameObject.Find("Network").GetComponent<UpdateData>();
			update.StartCoroutine(update.checkMail());
			Assert.True(Message("Session已變動請重新登入，如有疑問請洽管理人員。"));
			Prefabs.ClickErrorMessage();
			Assert.True(Engine.Quitting);
		}

		[Fact]
		public void EmptyFieldsAndMismatchedPasswordsAreRefused()
		{
			NewUserForm();
			// The password-again field is left out, so the first Create hits the empty-field
			// refusal. Filling it with a different password then gives the mismatch refusal.
			Assert.True(Type("618,130", "newbie", "618,202", "pass1", "618,347", "Newbie"));
			Click("Create");
			Assert.True(Message("欄位不能空白"));
			Prefabs.ClickErrorMessage();
			Assert.True(Type("618,274", "pass2"));
			Click("Create");
			Assert.True(Message("兩次密碼輸入不同"));
			// After either refusal the player stays on the opening level.
			World.RunUntil(() => false, 30);
			Assert.Equal("OP", Application.loadedLevelName);
		}
	}
}
