using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The town hub, the news and staff boards, the sound settings and the shop's
	// requests (fairy-box space, weakness removal), from the login into "Town".
	public class TownTests
	{
		// Town.Start counts the mail, opens the launch's news and enables the buildings; each
		// dialog building opens its dialog, which shuts every building (the gate too), and its back
		// button returns through CallUI; the pub opens the tasks.
		[Fact]
		public void TownStartsAndItsBuildingsOpenTheirDialogs()
		{
			var loading = World.Login();
			TownPrefabs();
			PlayerPrefs.SetFloat(GlobalVariable.musicTimeKey, 42);
			loading.login();
			Assert.True(World.RunUntil(() => Text("Board News/Content") != null && Pressable("Town_Home"), 200));
			var town = GameObject.Find("Town");
			Assert.Equal(2, GlobalVariable.newMailCount);
			Assert.NotNull(town.GetComponent<Town_Dialog_Button>());
			Assert.True(town.audio.time >= 42);
			Assert.False(PlayerPrefs.HasKey(GlobalVariable.musicTimeKey));
			Assert.True(new[] { "Town_Home", "Town_MainGate", "Town_Shop", "Town_Fountain", "Town_Library", "Town_Pub" }.All(Pressable));

			Click("Cancel");
			Assert.True(World.RunUntil(() => GameObject.Find("Board News") == null && GlobalVariable.state == stateType.town, 5));
			foreach (var (building, type) in new[] { ("Town_Home", TownDialogType.info), ("Town_Shop", TownDialogType.bazaar), ("Town_Fountain", TownDialogType.system), ("Town_Library", TownDialogType.library) })
			{
				Click(building);
				Assert.True(World.RunUntil(() => GameObject.Find("TownDialog_Back") != null, 60));
				Assert.Equal(type, ((TownDialog)UnityEngine.Object.FindObjectOfType(typeof(TownDialog))).dialogType);
				Assert.False(Pressable("Town_Home"));
				Engine.RunFrames(40);
				Click("Town_MainGate");
				Engine.RunFrames(2);
				Assert.Equal("Town", Application.loadedLevelName);
				Click("TownDialog_Back");
				Assert.True(World.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(TownDialog)) == null && GlobalVariable.state == stateType.town && Pressable("Town_Home") && Pressable("Town_MainGate"), 120));
			}

			Click("Town_Pub");
			Assert.True(World.RunUntil(() => GameObject.Find("Task") != null, 200));
			Assert.Equal(stateType.taskUI, GlobalVariable.state);
			Assert.True(PlayerPrefs.HasKey(GlobalVariable.musicTimeKey));
			World.RunUntil(() => GameObject.Find("Town") == null, 3);
			Assert.Null(GameObject.Find("Town"));
		}

		// A level-1 player with no fairy equipped: the town heals him, the main gate stays
		// shut; holding space five seconds clears the auto-login and returns to "OP".
		[Fact]
		public void GateStaysShutWithoutAFairyAndAHeldSpaceLogsOut()
		{
			var loading = World.Login();
			for (int i = 0; i < GlobalVariable.player.eqElf.Length; i++)
				GlobalVariable.player.eqElf[i] = "0";
			GlobalVariable.player.setExp(0);
			GlobalVariable.player.setHp(1);
			PlayerPrefs.SetString(GlobalVariable.newsKey, "true");
			GlobalVariable.autoLogin = true;
			loading.login();
			Assert.True(World.RunUntil(() => Pressable("Town_Home"), 200));
			Assert.Equal(1, GlobalVariable.player.getLevel());
			Assert.Equal(GlobalVariable.player.hpMaxFull(), GlobalVariable.player.getHp());
			Assert.False(Pressable("Town_MainGate"));
			Click("Town_MainGate");
			Engine.RunFrames(5);
			Assert.Equal("Town", Application.loadedLevelName);

			Engine.HoldKey(KeyCode.Space, true);
			Engine.RunFrames(140);
			Assert.Equal("Town", Application.loadedLevelName);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "OP", 30));
			Engine.HoldKey(KeyCode.Space, false);
			Assert.False(GlobalVariable.autoLogin);
			Assert.Equal("", GlobalVariable.password);
			Assert.False(PlayerPrefs.HasKey(GlobalVariable.account_Password_save_name));
		}

		// The launch's news board and the fountain's staff board show the server's text, cut
		// into lines of 64, with the slider's bounds set by the number of lines.
		[Fact]
		public void NewsAndStaffBoardsShowTheServersText()
		{
			var loading = World.Login();
			TownPrefabs();
			loading.login();
			Assert.True(World.RunUntil(() => Text("Board News/Content") != null && Pressable("Town_Home"), 200));
			string[] lines = Text("Board News/Content").Split('\n');
			Assert.Equal(18, lines.Length);
			Assert.Equal("Welcome to the test server. The spring egg festival starts soon.", lines[0]);
			Assert.True(lines.Take(17).All(line => line.Length == 64));
			Assert.EndsWith("see you in the fairy world.", lines[17]);
			// 18 lines of 2.4 less the 40.5 shown, plus 5: the text scrolls 7.7 up from y 14.
			var content = GameObject.Find("Board News/Content").transform;
			var slider = GameObject.Find("Board News/Content Slider");
			Assert.Equal(21.7f, slider.GetComponent<Text_Slider>().topBound, 3);
			Assert.Equal(new Vector3(-38.4f, 14, 0), content.localPosition);
			Engine.SetPointer(new Vector2(480, 320), slider);
			Engine.Press();
			Engine.Step();
			Engine.SetPointer(new Vector2(480, 520), slider);
			Engine.Step();
			Engine.Release();
			Engine.Step();
			Assert.Equal(21.7f, content.localPosition.y, 3);
			Assert.Equal(-38.4f, content.localPosition.x, 3);

			Click("Cancel");
			World.RunUntil(() => GlobalVariable.state == stateType.town, 5);
			OpenDialog("Town_Fountain", "TownDialog_Label_Staff");
			Click("TownDialog_Label_Staff");
			Assert.True(World.RunUntil(() => Text("Board Staff/Content") != null, 100));
			Assert.Equal("Planning: A. Lee  Programming: B. Chen  Art: C. Wang", Text("Board Staff/Content"));
			Assert.Equal(14, GameObject.Find("Board Staff/Content Slider").GetComponent<Text_Slider>().topBound, 3);
			Assert.Equal(stateType.inquiry, GlobalVariable.state);
		}

		// The fountain's game setting; dragging the music mark to three quarters saves and
		// applies a music volume of 0.75; F9 and a pause mute every source.
		[Fact]
		public void DraggingTheMusicMarkSetsTheVolumeAndF9Mutes()
		{
			EnterTown();
			OpenDialog("Town_Fountain", "TownDialog_Label_GameSetting");
			Click("TownDialog_Label_GameSetting");
			Assert.True(World.RunUntil(() => GameObject.Find("Board GameSetting") != null, 5));
			Assert.True(World.RunUntil(() => GameObject.Find("Board GameSetting").transform.position.x == 0 && GlobalVariable.state == stateType.systemOption, 60));

			// The world x 11.25 of the mark, at the screen x 536.25 (orthographic, 96 units a half width).
			Engine.SetPointer(new Vector2(536.25f, 320), GameObject.Find("Board GameSetting/Slider bgm/Adjuster"));
			Engine.Press();
			Engine.RunFrames(3);
			Engine.Release();
			Engine.Step();
			Assert.Equal(0.75f, PlayerPrefs.GetFloat("bgm_volume"), 3);
			Assert.Equal(1f, PlayerPrefs.GetFloat("sound_volume"), 3);
			Assert.Equal(0.75f, GameObject.Find("Town").audio.volume, 3);
			Assert.Equal(1f, GameObject.Find("Main Camera").audio.volume, 3);

			Engine.PressKey(KeyCode.F9);
			Engine.Step();
			Assert.True(GameObject.Find("Town").audio.mute && GameObject.Find("Main Camera").audio.mute);
			Engine.Step();
			Engine.PressKey(KeyCode.F9);
			Engine.Step();
			Assert.False(GameObject.Find("Town").audio.mute);
			Assert.Equal(0.75f, GameObject.Find("Town").audio.volume, 3);
			Engine.SendPause(true);
			Assert.True(GameObject.Find("Town").audio.mute && GameObject.Find("Main Camera").audio.mute);
		}

		// At the shop, one platinum buys five fairy-box places, then one removes the
		// weakness; each is saved (save.php, set_coin.php with its message).
		[Fact]
		public void PlatinumBuysBoxSpaceAndRemovesTheWeakness()
		{
			EnterTown();
			OpenDialog("Town_Shop", "TownDialog_Label_BoxBuy");
			var log = new StringWriter();
			var console = Console.Out;
			World.Server.Verbose = true;
			Console.SetOut(log);
			try
			{
				OpenRequest("TownDialog_Label_BoxBuy");
				Assert.Contains("20 → <color=lime>25", Text("Request/Request Text"));
				Click("Request/Request O");
				Assert.True(World.RunUntil(() => GameObject.Find("Request") == null, 100));
				Assert.Equal(19, GlobalVariable.player.getCash());
				Assert.Equal(25, GlobalVariable.player.getFairyBox());
				Assert.Equal(stateType.Town, GlobalVariable.state);

				GlobalVariable.player.setDeath();
				OpenRequest("TownDialog_Label_WeakRemove");
				Click("Request/Request O");
				Assert.True(World.RunUntil(() => GameObject.Find("Request") == null, 100));
			}
			finally
			{
				Console.SetOut(console);
				World.Server.Verbose = false;
			}
			Assert.Equal(18, GlobalVariable.player.getCash());
			Assert.False(GlobalVariable.player.getDeathFlag());
			var account = ServerAccount();
			Assert.Equal("18", account["coin"]);
			Assert.Equal("5", account["box_buy"]);
			var requests = log.ToString().Split('\n');
			Assert.Contains(requests, line => line.Contains("/set_coin.php") && line.Contains("after_coin=19&msg=Buy Fairy Box"));
			Assert.Contains(requests, line => line.Contains("/set_coin.php") && line.Contains("after_coin=18&msg=Weak Remove"));
			Assert.Contains(requests, line => line.Contains("/save.php") && line.Contains("box_buy=5"));
		}

		// No weakness to remove: the request's confirm button stays shut and nothing is spent.
		[Fact]
		public void WeaknessRemovalIsRefusedWithoutAWeakness()
		{
			EnterTown();
			OpenDialog("Town_Shop", "TownDialog_Label_WeakRemove");
			OpenRequest("TownDialog_Label_WeakRemove");
			Assert.False(GameObject.Find("Request/Request O").GetComponent<Button>().canPress);
			Click("Request/Request O");
			Engine.RunFrames(40);
			Assert.NotNull(GameObject.Find("Request"));
			Click("Request/Request X");
			Assert.True(World.RunUntil(() => GameObject.Find("Request") == null, 60));
			Assert.Equal(20, GlobalVariable.player.getCash());
			Assert.Equal("20", ServerAccount()["coin"]);
			Assert.Equal(stateType.Town, GlobalVariable.state);
		}

		// ---- Driving the town

		static bool Pressable(string building)
		{
			var obj = GameObject.Find(building);
			return obj != null && obj.GetComponent<TownButton>().canPress;
		}

		static string Text(string path)
		{
			var obj = GameObject.Find(path);
			var text = obj == null ? null : obj.GetComponent<TextMesh>().text;
			return string.IsNullOrEmpty(text) ? null : text;
		}

		// A tap in the middle of the screen on the named object.
		static void Click(string name)
		{
			Engine.SetPointer(new Vector2(480, 320));
			Engine.Click(GameObject.Find(name));
		}

		// The town after the login, its prefabs built and the news already seen; its buttons live.
		static void EnterTown()
		{
			var loading = World.Login();
			TownPrefabs();
			PlayerPrefs.SetString(GlobalVariable.newsKey, "true");
			loading.login();
			Assert.True(World.RunUntil(() => Pressable("Town_Home"), 200));
		}

		// A building's dialog, its label slid in.
		static void OpenDialog(string building, string label)
		{
			Click(building);
			Assert.True(World.RunUntil(() => GameObject.Find(label) != null, 60));
			Engine.RunFrames(40);
		}

		static void OpenRequest(string label)
		{
			Click(label);
			Assert.True(World.RunUntil(() => GameObject.Find("Request") != null, 5));
			Engine.RunFrames(35);
		}

		// The account's fields as the server keeps them (user_data.php).
		static System.Collections.Generic.Dictionary<string, string> ServerAccount()
		{
			using (var http = new System.Net.Http.HttpClient())
			{
				string url = GlobalVariable.serverDomainName + "user_data.php?str=" + Uri.EscapeDataString(Triple_DES.EncodeFunction("user_id=1"));
				string body = Triple_DES.DecodeFunction(http.GetStringAsync(url).Result);
				return body.Split(";;").Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
			}
		}

		// ---- The town's prefabs, as they hold their scripts and children. Built after the login:
		// their UpdateData takes the server's address when it is made.

		const string Dialog = "Prefab/Town/Dialog/";

		static void TownPrefabs()
		{
			// The dialogs and the parts they create, tagged DialogUI (removeDialogTag takes them away).
			foreach (var (name, type) in new[] { ("Info", TownDialogType.info), ("Bazaar", TownDialogType.bazaar), ("System", TownDialogType.system), ("Library", TownDialogType.library) })
				Part("TownDialog_" + name).AddComponent<TownDialog>().dialogType = type;
			foreach (var name in new[] { "Back", "BlackBlock", "DialogFrame", "Title_Info", "Title_Bazaar", "Title_System", "Title_Library", "Npc_Character", "Npc_Bazaar", "Npc_System", "Npc_Library",
				"Label_ChangeEquipment", "Label_Backpack", "Label_Mailbox", "Label_ItemBuy", "Label_SavingCash", "Label_ItemSell", "Label_TryOne'sLuck",
				"Label_News", "Label_Report", "Label_Quit", "Label_Books_Boss", "Label_Books_Fairy", "Label_Books_Monster" })
				Part("TownDialog_" + name);
			Resources.PrefabChild(Part("TownDialog_DialogFrame"), "Text").AddComponent<TextMesh>();
			Part("TownDialog_Back").AddComponent<Town_Dialog_Button>().type = TownDialogButtonType.back;
			Label("Staff", TownDialogButtonType.systemStaff);
			Label("GameSetting", TownDialogButtonType.gameSetting);
			Label("BoxBuy", TownDialogButtonType.boxBuy);
			Label("WeakRemove", TownDialogButtonType.weakRemove);
			Resources.Prefab("Prefab/Town/TownDialog_BlackCurtain").tag = "DialogUI";

			// The news and staff boards: the board, its text, the slider that drags the text and
			// the close button; with the curtain behind them, tagged SystemUI.
			Resources.Prefab("Prefab/Town/Board Background Cover").tag = "SystemUI";
			Board("Board News", typeof(Get_News));
			Board("Board Staff", typeof(Get_Staff));

			// The game setting board: a slider for the music and one for the sound effects, each
			// with its adjuster (a collider) and the mark it moves.
			var setting = Resources.Prefab("Prefab/Town/Board GameSetting");
			setting.tag = "SystemUI";
			setting.AddComponent<Get_GameSetting>();
			setting.AddComponent<Transition>();
			foreach (var (type, y) in new[] { ("bgm", 10), ("sound", -10) })
			{
				var slider = Resources.PrefabChild(setting, "Slider " + type);
				slider.transform.localPosition = new Vector3(0, y, 0);
				slider.AddComponent<SetGameSettingSlider>().type = type;
				var adjuster = Resources.PrefabChild(slider, "Adjuster");
				adjuster.AddComponent<MeshCollider>();
				adjuster.AddComponent<Volume_Adjuster>().markObj = Resources.PrefabChild(adjuster, "Mark");
			}

			// The shop's request window: background, confirm (O) and cancel (X) buttons, text.
			var request = Resources.Prefab(Dialog + "Request");
			request.AddComponent<Request>();
			request.AddComponent<UpdateData>();
			Resources.PrefabChild(request, "Request Background");
			Resources.PrefabChild(request, "Request O").AddComponent<Button>();
			Resources.PrefabChild(request, "Request Text").AddComponent<TextMesh>();
			Resources.PrefabChild(request, "Request X").AddComponent<Button>();
		}

		static GameObject Part(string name)
		{
			var part = Resources.Prefab(Dialog + name);
			part.tag = "DialogUI";
			return part;
		}

		static void Label(string name, TownDialogButtonType type)
		{
			Part("TownDialog_Label_" + name).AddComponent<Town_Dialog_Button>().type = type;
		}

		static void Board(string name, Type script)
		{
			var board = Resources.Prefab("Prefab/Town/" + name);
			board.tag = "SystemUI";
			board.AddComponent(script);
			board.AddComponent<Transition>();
			var content = Resources.PrefabChild(board, "Content");
			content.AddComponent<MeshRenderer>();
			content.AddComponent<TextMesh>();
			var slider = Resources.PrefabChild(board, "Content Slider").AddComponent<Text_Slider>();
			slider.controlObj = content;
			slider.direction = SliderType.downToUp;
			Resources.PrefabChild(board, "Cancel").AddComponent<Town_Dialog_Button>().type = TownDialogButtonType.closeSystemOption;
		}
	}
}
