using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Hatching eggs, the mailbox and tasks: each from the town, as the game opens it,
	// with the screens' prefabs built as they hold their objects.
	public class MailTaskEggTests
	{
		// The pub opens the task list from quest.php; a task's detail shows what it asks and
		// gives, and its confirm (quest_clear.php) takes the materials and gives the reward, whose
		// exp (300 + 150) reaches level 4: the level-up refills the hp.
		[Fact]
		public void PubListsTheTaskAndConfirmTakesTheMaterialsForTheReward()
		{
			Town();
			TaskPrefabs();
			Click(GameObject.Find("Town_Pub"));
			Assert.True(World.RunUntil(() => GameObject.Find("task_1_0") && GameObject.Find("task_1_0").GetComponentInChildren<TextMesh>().text != null, 300));
			Assert.Equal("Jelly hunt", GameObject.Find("task_1_0").GetComponentInChildren<TextMesh>().text);
			Assert.Equal(stateType.taskUI, GlobalVariable.state);

			ClickList(GameObject.Find("task_1_0").transform.Find("Task Unit Frame").gameObject);
			var confirm = GameObject.Find("Task Detail Confirm");
			Assert.True(World.RunUntil(() => Text("Task Detail Demand Item") != null, 60));
			Assert.True(confirm.GetComponent<Button>().canPress);
			Assert.Equal(GlobalVariable.propsDatabase[7].name + "X3", Text("Task Detail Demand Item"));
			Assert.Equal(GlobalVariable.propsDatabase[2].name + "X2", Text("Task Detail Reward Item"));

			Click(confirm);
			Assert.True(World.RunUntil(() => !GameObject.Find("Task Detail"), 300));
			Assert.Equal(stateType.Board, GlobalVariable.state);
			Assert.Null(GameObject.Find("task_1_0"));
			Assert.Equal(0, GlobalVariable.player.getPropsStock(7));
			Assert.Equal(2, GlobalVariable.player.getPropsStock(2));
			Assert.Equal(450, GlobalVariable.player.getExp());
			Assert.Equal(4, GlobalVariable.player.getLevel());
			Assert.Equal(GlobalVariable.player.getHpMax(), GlobalVariable.player.getHp());
		}

		// A task without the materials: the detail shows the task, but its confirm stays off.
		[Fact]
		public void TaskConfirmStaysOffWithoutTheMaterials()
		{
			Town("full", "full1234");
			TaskPrefabs();
			Click(GameObject.Find("Town_Pub"));
			Assert.True(World.RunUntil(() => GameObject.Find("task_1_0"), 300));
			ClickList(GameObject.Find("task_1_0").transform.Find("Task Unit Frame").gameObject);
			Assert.True(World.RunUntil(() => GameObject.Find("Task Detail Demand Item") && Text("Task Detail Demand Item") != null, 60));
			Assert.False(GameObject.Find("Task Detail Confirm").GetComponent<Button>().canPress);
		}

		// The shop's egg screen counts the eggs held; ten silver eggs hatch the three held
		// (set_gacha.php), the refreshed backpack has none left, three cards are dealt, and
		// confirming counts the hatched fairies' mail.
		[Fact]
		public void TenSilverEggsHatchTheThreeHeldAndMailTheFairies()
		{
			Town();
			OpenEggScreen();
			Assert.True(World.RunUntil(() => Ready("TurnEgg_Label_ChoseEgg") && GlobalVariable.state == stateType.turnEggChose, 300));
			Assert.Equal("3", Text("TurnEgg_Label_SliverEgg", "Count"));
			Assert.Equal("1", Text("TurnEgg_Label_GoldenEgg", "Count"));
			Assert.Equal("3", Text("TurnEgg_Label_SliverEggXn", "Count"));
			Assert.Null(GameObject.Find("TurnEgg_Label_GoldenEggXn"));
			Assert.True(GameObject.Find("TurnEgg_Label_AdvancedEgg").GetComponent<Button>().canPress);

			Click(GameObject.Find("TurnEgg_Label_ChoseEgg"));
			Assert.True(World.RunUntil(() => GlobalVariable.state == stateType.turnEggGeneral && Ready("TurnEgg_Label_SliverEggXn"), 60));
			Click(GameObject.Find("TurnEgg_Label_SliverEggXn"));
			Assert.True(World.RunUntil(() => Ready("TurnEgg_Confirm"), 600));
			Assert.NotNull(GameObject.Find("Fairy Card 2"));
			Assert.Null(GameObject.Find("Fairy Card 3"));
			Assert.Equal(0, GlobalVariable.player.getPropsStock(28));
			Assert.Equal(1, GlobalVariable.player.getPropsStock(27));

			Click(GameObject.Find("TurnEgg_Confirm"));
			Assert.True(World.RunUntil(() => !GameObject.Find("TurnEgg_Confirm"), 300));
			Assert.Equal(5, GlobalVariable.newMailCount);
			Assert.Null(GameObject.Find("Fairy Card 0"));
			Assert.Equal(stateType.turnEggGeneral, GlobalVariable.state);
			Assert.False(GameObject.Find("TurnEgg_Label_SliverEgg").GetComponent<Button>().canPress);
		}

		// Hatching with nothing to pay with: no eggs and no platinum leave every hatch button off.
		[Fact]
		public void EggScreenKeepsTheHatchesOffWithoutEggsOrPlatinum()
		{
			Town("full", "full1234");
			OpenEggScreen();
			Assert.True(World.RunUntil(() => Ready("TurnEgg_Label_AdvancedEgg") && GlobalVariable.state == stateType.turnEggChose, 300));
			Assert.Equal("0", Text("TurnEgg_Label_SliverEgg", "Count"));
			Assert.False(GameObject.Find("TurnEgg_Label_SliverEgg").GetComponent<Button>().canPress);
			Assert.False(GameObject.Find("TurnEgg_Label_GoldenEgg").GetComponent<Button>().canPress);
			Assert.False(GameObject.Find("TurnEgg_Label_AdvancedEgg").GetComponent<Button>().canPress);
		}

		// The mailbox from the town's info dialog: reading a mail shows it, collect is offered
		// while it is unclaimed, delete many deletes only claimed mails, delete removes one, and
		// back refreshes the player.
		[Fact]
		public void MailboxReadsCollectsAndDeletesMails()
		{
			Town();
			OpenMailbox();
			Assert.True(World.RunUntil(() => GameObject.Find("mail_602_2_1") && Text("mail_602_2_1", "Mail Unit Title") != null, 300));
			Assert.NotNull(GameObject.Find("mail_601_1_0"));
			Assert.Equal("A gift", Text("mail_602_2_1", "Mail Unit Title"));

			ClickList(GameObject.Find("mail_602_2_1/Mail Unit Frame"));
			Assert.True(World.RunUntil(() => GameObject.Find("Mail Detail") && Text("Mail Detail", "Mail Detail Attach") != null, 60));
			Assert.Equal(GlobalVariable.propsDatabase[1].name + "X3", Text("Mail Detail", "Mail Detail Attach"));
			var confirm = GameObject.Find("Mail Detail/Mail Detail Confirm");
			World.RunUntil(() => confirm.GetComponent<Button>().callFunction != null, 5);
			Assert.Equal(MailButtonType.mailGet, confirm.GetComponent<Mail_Button>().type);
			Click(confirm);
			Assert.True(World.RunUntil(() => !GameObject.Find("Mail Detail"), 300));

			Click(GameObject.Find("Select"));
			Assert.True(World.RunUntil(() => GameObject.Find("Select").GetComponent<Button>().canPress && GameObject.Find("mail_601_1_0"), 300));
			ClickList(GameObject.Find("mail_601_1_0/Mail Unit Frame"));
			ClickList(GameObject.Find("mail_602_2_1/Mail Unit Frame"));
			Click(GameObject.Find("Select"));
			Assert.True(World.RunUntil(() => GlobalVariable.state == stateType.mailBox && !GameObject.Find("mail_602_2_1"), 300));
			Assert.True(World.RunUntil(() => GameObject.Find("mail_601_1_0"), 5));

			ClickList(GameObject.Find("mail_601_1_0/Mail Unit Frame"));
			Assert.True(World.RunUntil(() => GameObject.Find("Mail Detail") && Text("Mail Detail", "Mail Detail Title") != null, 60));
			confirm = GameObject.Find("Mail Detail/Mail Detail Confirm");
			World.RunUntil(() => confirm.GetComponent<Button>().callFunction != null, 5);
			Assert.Equal(MailButtonType.mailDelete, confirm.GetComponent<Mail_Button>().type);
			Click(confirm);
			Assert.True(World.RunUntil(() => !GameObject.Find("Mail Detail"), 300));
			Assert.Null(GameObject.Find("mail_601_1_0"));

			Click(GameObject.Find("BackTown"));
			Assert.True(World.RunUntil(() => !GameObject.Find("Mail Box") && GlobalVariable.state == stateType.town, 300));
			Assert.Equal(8, GlobalVariable.player.getPropsStock(1));
		}

		// A full fairy box: the list keeps to the saved filter, and a fairy mail's collect is
		// refused; its warning says why.
		[Fact]
		public void MailboxRefusesAFairyWhileTheFairyBoxIsFull()
		{
			Town("full", "full1234");
			Prefabs.ErrorMessage();
			PlayerPrefs.SetInt("Mail_Filter", (int)MailType.fairy);
			OpenMailbox();
			Assert.True(World.RunUntil(() => GameObject.Find("mail_704_5_1"), 300));
			Assert.Null(GameObject.Find("mail_703_1_0"));

			ClickList(GameObject.Find("mail_704_5_1/Mail Unit Frame"));
			Assert.True(World.RunUntil(() => GameObject.Find("Mail Detail"), 5));
			var warning = GameObject.Find("Mail Detail/Mail Detail Confirm Warming");
			Assert.True(World.RunUntil(() => warning.GetComponent<Button>().callFunction != null, 60));
			Assert.False(GameObject.Find("Mail Detail/Mail Detail Confirm").GetComponent<Button>().canPress);
			Assert.True(warning.GetComponent<Button>().canPress);
			Click(warning);
			World.RunUntil(() => Prefabs.Message() != null, 5);
			Assert.Contains("精靈庫空間不足", Prefabs.Message());
			Assert.Equal(2, GlobalVariable.player.fairies.Length);
		}

		// The town after an account's login, its buttons live.
		static void Town(string user = "demo", string password = "demo1234")
		{
			var loading = World.Login(user, password);
			Assert.True(loading.allReady);
			PlayerPrefs.SetString(GlobalVariable.newsKey, "true");
			loading.login();
			Assert.True(World.RunUntil(() => GameObject.Find("Town_Pub") && GameObject.Find("Town_Pub").GetComponent<TownButton>().canPress, 300));
		}

		// A click on a list's unit, inside the list's area of the screen (the lists take a press on
		// any collider there, by Physics.Raycast).
		static void ClickList(GameObject unit)
		{
			Engine.SetPointer(new Vector2(480, 320));
			Engine.Click(unit);
		}

		// A click on a button beside the list, outside its area.
		static void Click(GameObject button)
		{
			Engine.SetPointer(new Vector2(900, 20));
			Engine.Click(button);
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<TextMesh>().text;
		}

		static string Text(string root, string part)
		{
			return GameObject.Find(root).transform.Find(part).GetComponent<TextMesh>().text;
		}

		// Clicks a town building, whose dialog prefab (TownDialog) slides in its labels, then the
		// label that opens the job's screen (a Town_Dialog_Button).
		static void OpenFromDialog(string building, string dialogPath, TownDialogType dialogType, string label, TownDialogButtonType labelType)
		{
			Resources.Prefab(dialogPath).AddComponent<TownDialog>().dialogType = dialogType;
			Prefabs.Part(Resources.Prefab("Prefab/Town/Dialog/TownDialog_DialogFrame"), "Text", typeof(TextMesh));
			var labelTemplate = Resources.Prefab("Prefab/Town/Dialog/" + label);
			labelTemplate.AddComponent<Town_Dialog_Button>().type = labelType;
			Click(GameObject.Find(building));
			Assert.True(World.RunUntil(() => GameObject.Find(label) && GameObject.Find(label).GetComponent<Button>().callFunction != null && GlobalVariable.state == stateType.Town, 300));
			Click(GameObject.Find(label));
		}

		// The shop's egg screen, from the town's bazaar dialog.
		static void OpenEggScreen()
		{
			EggPrefabs();
			OpenFromDialog("Town_Shop", "Prefab/Town/Dialog/TownDialog_Bazaar", TownDialogType.bazaar, "TownDialog_Label_TryOne'sLuck", TownDialogButtonType.turnEggs);
		}

		// The mailbox, from the town's info dialog.
		static void OpenMailbox()
		{
			MailPrefabs();
			OpenFromDialog("Town_Home", "Prefab/Town/Dialog/TownDialog_Info", TownDialogType.info, "TownDialog_Label_Mailbox", TownDialogButtonType.mailbox);
		}

		// A button of the egg screen that has taken its role (TownButton_Hatcher.init).
		static bool Ready(string name)
		{
			var obj = GameObject.Find(name);
			return obj && obj.GetComponent<Button>().callFunction != null;
		}

		// "Prefab/Town/TurnEgg/TurnEgg" and the panels, labels and show pieces it and the
		// hatch load from its folder: each egg label a TownButton_Hatcher with its count text.
		static void EggPrefabs()
		{
			const string folder = "Prefab/Town/TurnEgg/";
			var screen = Resources.Prefab(folder + "TurnEgg");
			screen.tag = "TurnEggUI";
			screen.AddComponent<TurnEgg>();
			Prefabs.Part(Resources.Prefab(folder + "TurnEgg_DialogFrame"), "Text", typeof(TextMesh));
			Hatcher(folder + "TurnEgg_BackButton", TownHatcherButtonType.backTown, false);
			Hatcher(folder + "TurnEgg_Label_ChoseEgg", TownHatcherButtonType.choseEgg, false);
			Hatcher(folder + "TurnEgg_Label_PurchaseEgg", TownHatcherButtonType.purchaseEgg, false);
			Hatcher(folder + "TurnEgg_Label_PurchaseCoin", TownHatcherButtonType.purchaseCoin, false);
			Hatcher(folder + "TurnEgg_Label_GoldenEgg", TownHatcherButtonType.goldenHatcher, true);
			Hatcher(folder + "TurnEgg_Label_GoldenEggXn", TownHatcherButtonType.advancedGoldenHatcher, true);
			Hatcher(folder + "TurnEgg_Label_SliverEgg", TownHatcherButtonType.sliverHatcher, true);
			Hatcher(folder + "TurnEgg_Label_SliverEggXn", TownHatcherButtonType.advancedSliveHatcher, true);
			Hatcher(folder + "TurnEgg_Label_AdvancedEgg", TownHatcherButtonType.chargeHatcher, true);
			Hatcher(folder + "TurnEgg_Confirm", TownHatcherButtonType.confirm, false);
			Prefabs.Part(Resources.Prefab(folder + "TurnEgg_Label_Cash"), "Count", typeof(TextMesh));
			var card = Resources.Prefab(folder + "Fairy Card");
			Prefabs.Part(card, "Attribute");
			Prefabs.Part(card, "Body");
			var rare = Prefabs.Part(card, "Rare");
			for (int i = 0; i < 5; i++)
				Prefabs.Part(rare, "Star " + i);
		}

		static void Hatcher(string path, TownHatcherButtonType type, bool count)
		{
			var template = Resources.Prefab(path);
			template.AddComponent<TownButton_Hatcher>().type = type;
			if (count)
				Prefabs.Part(template, "Count", typeof(TextMesh));
		}

		// "Prefab/Town/Mail Box" (the list, its slider and buttons), "Mail Unit" and "Mail Detail".
		static void MailPrefabs()
		{
			Prefabs.UnitCamera();
			var box = Resources.Prefab("Prefab/Town/Mail Box");
			box.AddComponent<AudioSource>();
			box.AddComponent<Mail_Box>();
			Prefabs.Child(box, "MailBox Generator", typeof(Mail_Generator));
			Prefabs.Child(box, "Slider", typeof(Slider));
			Prefabs.Child(box, "Filter", typeof(Mail_Button)).GetComponent<Mail_Button>().type = MailButtonType.filterOpen;
			Prefabs.Child(box, "Select", typeof(Mail_Button)).GetComponent<Mail_Button>().type = MailButtonType.SelectedOpen;
			Prefabs.Child(box, "BackTown", typeof(Mail_Button)).GetComponent<Mail_Button>().type = MailButtonType.backTown;

			var unit = Resources.Prefab("Prefab/Town/Mail Unit");
			unit.AddComponent<Mail_Unit>();
			Prefabs.Part(unit, "Mail Unit Frame", typeof(MeshCollider));
			Prefabs.Part(unit, "Mail Unit Title", typeof(TextMesh));
			Prefabs.Part(unit, "Mail Unit Selected", typeof(Mail_SelectedTextureControl));

			var detail = Resources.Prefab("Prefab/Town/Mail Detail");
			detail.tag = "MailUI";
			detail.AddComponent<Mail_Detail>();
			Prefabs.Child(detail, "Mail Detail Confirm", typeof(Mail_Button));
			Prefabs.Child(detail, "Mail Detail Confirm Warming", typeof(Mail_Button)).GetComponent<Mail_Button>().type = MailButtonType.warming;
			Prefabs.Part(detail, "Mail Detail Title", typeof(TextMesh));
			Prefabs.Part(detail, "Mail Detail Attach", typeof(TextMesh));
		}

		// "Prefab/Town/Task" (the list, its slider and back button), "Task Unit" and "Task Detail".
		static void TaskPrefabs()
		{
			Prefabs.UnitCamera();
			var task = Resources.Prefab("Prefab/Town/Task");
			task.tag = "TaskUI";
			task.AddComponent<AudioSource>();
			task.AddComponent<Task_Init>();
			Prefabs.Child(task, "Task Generator", typeof(Task_Generator));
			Prefabs.Child(task, "Slider", typeof(Slider));
			Prefabs.Child(task, "BackTown", typeof(Task_Button)).GetComponent<Task_Button>().type = TaskButtonType.backTown;

			var unit = Resources.Prefab("Prefab/Town/Task Unit");
			unit.AddComponent<Task_Unit>();
			Prefabs.Part(unit, "Task Unit Frame", typeof(MeshCollider));
			Prefabs.Part(unit, "Task Unit Title", typeof(TextMesh));

			var detail = Resources.Prefab("Prefab/Town/Task Detail");
			detail.AddComponent<Task_Detail>();
			Prefabs.Child(detail, "Board Camera", typeof(Camera));
			Prefabs.Child(detail, "Task Detail Confirm", typeof(Task_Button)).GetComponent<Task_Button>().type = TaskButtonType.confirm;
			Prefabs.Child(detail, "Task Detail Back", typeof(Task_Button)).GetComponent<Task_Button>().type = TaskButtonType.backTask;
			foreach (var text in new[] { "Task Detail Title", "Task Detail Trustor", "Task Detail Content", "Task Detail Demand Item", "Task Detail Reward Item", "Task Detail Reward Exp" })
				Prefabs.Part(detail, text, typeof(TextMesh));
		}
	}
}
