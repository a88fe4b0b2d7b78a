using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	// The bazaar (buy and sell) and the platinum shop, opened from the town's dialog labels.
	public class ShopTests
	{
		readonly ITestOutputHelper output;
		public ShopTests(ITestOutputHelper output) { this.output = output; }

		// The buy screen refetches the tables and lists the gold goods; - and + wrap between
		// 0 and 99 less what is held; checkout adds the goods and takes the gold; the class slider
		// turns to rings and the currency switch to platinum, paid through UpdateCash; leaving
		// reloads the player from the server (what it holds in memory is forgotten first).
		[Fact]
		public void BuyingForGoldAndPlatinum()
		{
			Run(() =>
			{
				var tables = GlobalVariable.propsDatabase;
				var label = Town("TownDialog_Label_ItemBuy", TownDialogButtonType.bazaarBuy);
				Tap(label);
				Assert.True(World.RunUntil(() => Units().Count > 0, 300));
				Engine.RunFrames(3);
				Assert.NotSame(tables, GlobalVariable.propsDatabase);
				Assert.Equal(new[] { "Potion 50 5", "Hi-Potion 200 0", "Ether 100 0", "Antidote 30 0", "Silver Egg 300 3" }, Listed());
				Assert.Equal("5000", Text("Own G"));

				var potion = Unit("Potion");
				Tap(potion.transform.Find("Unit Information").gameObject);
				Assert.Equal("Potion", GameObject.Find("Bazaar_Item_Information/Name").GetComponent<TextMesh>().text);
				Tap(GameObject.Find("Bazaar_Item_Information/Check"));
				Assert.Null(GameObject.Find("Bazaar_Item_Information"));
				Tap(potion.transform.Find("Unit Sub").gameObject);
				Assert.Equal("94", Text(potion, "Unit Count"));
				Tap(potion.transform.Find("Unit Add").gameObject);
				Tap(potion.transform.Find("Unit Add").gameObject);
				Tap(potion.transform.Find("Unit Add").gameObject);
				Assert.Equal("2", Text(potion, "Unit Count"));
				Assert.Equal("100", Text("Consumption"));
				Assert.True(Checkout().canPress);
				Pay();
				Assert.Equal(4900, GlobalVariable.player.getMoney());
				Assert.True(World.RunUntil(() => Unit("Potion") != null && Text(Unit("Potion"), "Unit Stock") == "7", 30));

				Drag("Slider Change Classification", 500);
				Assert.True(World.RunUntil(() => Listed().SequenceEqual(new[] { "Copper Ring 300 1" }), 60));
				Drag("Bazaar Currency Switch", -200);
				Assert.True(World.RunUntil(() => Listed().SequenceEqual(new[] { "Silver Ring 3 0" }), 60));
				Assert.Equal("20", Text("Own G"));
				Tap(Unit("Silver Ring").transform.Find("Unit Add").gameObject);
				Assert.Equal("3", Text("Consumption"));
				Pay();
				Assert.Equal(17, GlobalVariable.player.getCash());
				Assert.Equal(1, GlobalVariable.player.getRingsStock(2));

				GlobalVariable.player.setMoney(0);
				GlobalVariable.player.setCash(0);
				Tap(GameObject.Find("Bazaar Leave"));
				Assert.True(World.RunUntil(() => GameObject.Find("Bazaar") == null && GlobalVariable.state == stateType.town, 300));
				Assert.Equal(4900, GlobalVariable.player.getMoney());
				Assert.Equal(17, GlobalVariable.player.getCash());
				Assert.Equal(7, GlobalVariable.player.backpack[GlobalVariable.player.getPropIndex(1)].getCount());
				Assert.Equal(1, GlobalVariable.player.getRingsStock(2));
			});
		}

		// Not enough platinum: - wraps an entry to its limit, the total passes what the player
		// has, so checkout is off and a tap on it buys nothing.
		[Fact]
		public void BuyingBeyondThePlatinumHeldIsRefused()
		{
			Run(() =>
			{
				Tap(Town("TownDialog_Label_ItemBuy", TownDialogButtonType.bazaarBuy));
				Assert.True(World.RunUntil(() => Units().Count > 0, 300));
				Drag("Bazaar Currency Switch", -200);
				Assert.True(World.RunUntil(() => Listed().SequenceEqual(new[] { "Energy Drink 2 0", "Phoenix Feather 5 0", "Golden Egg 3 1" }), 60));
				Tap(Unit("Phoenix Feather").transform.Find("Unit Sub").gameObject);
				Assert.Equal("99", Text(Unit("Phoenix Feather"), "Unit Count"));
				Assert.Equal("495", Text("Consumption"));
				Assert.False(Checkout().canPress);
				Tap(Checkout().gameObject);
				Engine.RunFrames(30);
				Assert.Equal(20, GlobalVariable.player.getCash());
				Assert.Equal(-1, GlobalVariable.player.getPropIndex(5));
			});
		}

		// The sell screen lists the backpack at half price and the equipment and fairies not
		// worn (the player has taken off the ring and the fairy Ember) at price/2 x level and
		// drop money x 10; checkout deletes what was sold and pays the gold.
		[Fact]
		public void SellingFromTheBackpackAndTheBoxes()
		{
			Run(() =>
			{
				var label = Town("TownDialog_Label_ItemSell", TownDialogButtonType.bazaarSell);
				GlobalVariable.player.eqRing = "0";
				GlobalVariable.player.eqElf[1] = "0";
				Tap(label);
				Assert.True(World.RunUntil(() => Units().Count > 0, 300));
				Engine.RunFrames(3);
				Assert.Equal(new[] { "Potion 25 5", "Silver Egg 150 3" }, Listed());
				Tap(Unit("Potion").transform.Find("Unit Sub").gameObject);
				Assert.Equal("125", Text("Consumption"));
				Pay();
				Assert.Equal(5125, GlobalVariable.player.getMoney());
				Assert.Equal(0, GlobalVariable.player.backpack[GlobalVariable.player.getPropIndex(1)].getCount());

				Drag("Slider Change Classification", -500);
				Assert.True(World.RunUntil(() => Listed().SequenceEqual(new[] { "Ember 1550 1" }), 60));
				Tap(Unit("Ember").transform.Find("Unit Add").gameObject);
				Pay();
				Assert.Equal(6675, GlobalVariable.player.getMoney());

				Drag("Slider Change Classification", 500);
				Drag("Slider Change Classification", 500);
				Assert.True(World.RunUntil(() => Listed().SequenceEqual(new[] { "Copper Ring 150 1" }), 60));
				Tap(Unit("Copper Ring").transform.Find("Unit Add").gameObject);
				Pay();
				Assert.Equal(6825, GlobalVariable.player.getMoney());

				Tap(GameObject.Find("Bazaar Leave"));
				Assert.True(World.RunUntil(() => GameObject.Find("Bazaar") == null && GlobalVariable.state == stateType.town, 300));
				Assert.Equal(6825, GlobalVariable.player.getMoney());
				Assert.DoesNotContain(GlobalVariable.player.rings, r => !r.isEmpty());
				Assert.Single(GlobalVariable.player.fairies, f => !f.Equals(Fairies.nullFairy));
				Assert.Equal(-1, GlobalVariable.player.getPropIndex(1));
			});
		}

		// Unpaid: the town's label opens the platinum shop, which reloads the player (its
		// platinum, forgotten in memory, comes back from the server), fetches the product list and
		// lays it out; a tap buys through billing, which answers unpaid, and the shop shows its
		// failure message.
		[Fact]
		public void PlatinumPurchaseUnpaidFails()
		{
			Run(() =>
			{
				var label = Town("TownDialog_Label_SavingCash", TownDialogButtonType.purchaseCash);
				GlobalVariable.player.setCash(0);
				Tap(label);
				var shop = GameObject.Find("pShopManager").GetComponent<pShopManager_Android>();
				Assert.True(World.RunUntil(() => shop.CanBuy(), 300));
				Assert.NotNull(GameObject.Find("PlatinumShopUI/ProductList/fairy.iabv3.platinum_50/buy"));
				Assert.Equal("20", GameObject.Find("platinum_OwnedCoin").GetComponent<TextMesh>().text);
				Engine.Click(GameObject.Find("PlatinumShopUI/ProductList/fairy.iabv3.platinum_10/buy"));
				Assert.True(World.RunUntil(() => GameObject.Find("NowLoading2/wait for finish/message") != null, 30));
				Assert.Equal("購買發生錯誤，交易已取消。\nPurchased an error, the transaction was canceled.",
					GameObject.Find("NowLoading2/wait for finish/message").GetComponent<TextMesh>().text);
				Assert.True(World.RunUntil(() => shop.CanBuy(), 120));
				Assert.Equal(20, GlobalVariable.player.getCash());
			});
		}

		// Paid by the test's own call: the receipt goes to verify_an.php, which refuses it, and
		// the shop shows the order; the purchase stays unconsumed, so when the town's manager
		// starts again it is replayed (verify_an2.php, refused too).
		[Fact]
		public void PlatinumPurchaseReceiptIsRefusedAndReplayed()
		{
			Run(() =>
			{
				Tap(Town("TownDialog_Label_SavingCash", TownDialogButtonType.purchaseCash));
				var shop = GameObject.Find("pShopManager").GetComponent<pShopManager_Android>();
				Assert.True(World.RunUntil(() => shop.CanBuy(), 300));
				GoogleIAB.testPurchaseSucceeds = true;
				Engine.Click(GameObject.Find("PlatinumShopUI/ProductList/fairy.iabv3.platinum_10/buy"));
				Assert.True(World.RunUntil(() => GameObject.Find("pShop_returnCamera/error message") != null, 60));
				Assert.Contains("GPA.0000-0000-0000-", ErrorText());
				Assert.Equal(20, GlobalVariable.player.getCash());

				Application.LoadLevel("Town");
				Engine.Step();
				Assert.Null(GameObject.Find("pShop_returnCamera/error message"));
				Assert.True(World.RunUntil(() => GameObject.Find("pShop_returnCamera/error message") != null, 300));
				Assert.Contains("GPA.0000-0000-0000-", ErrorText());
				Assert.Equal(20, GlobalVariable.player.getCash());
			});
		}

		// ---- the way there: login, the town, a dialog label

		// Logs in as the demo player (back after reading the news), builds the shops' prefabs,
		// enters the town and puts up the dialog label of that type, as TownDialog does.
		static GameObject Town(string labelName, TownDialogButtonType type)
		{
			var loading = World.Login();
			Assert.True(loading.allReady);
			BazaarPrefabs();
			PlatinumShopPrefabs();
			Label(labelName, type);
			PlayerPrefs.SetString(GlobalVariable.newsKey, "true"); // a player who has seen the news
			loading.login();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Town" && GameObject.Find("pShopManager") != null, 120));
			Engine.RunFrames(30);
			var label = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Town/Dialog/" + labelName, typeof(GameObject)));
			label.name = labelName;
			Engine.RunFrames(3);
			return label;
		}

		static void Label(string name, TownDialogButtonType type)
		{
			Resources.Prefab("Prefab/Town/Dialog/" + name).AddComponent<Town_Dialog_Button>().type = type;
		}

		// ---- the bazaar's prefabs

		static void BazaarButton(GameObject parent, string name, BazaarButtonType type)
		{
			Prefabs.Child(parent, name, typeof(Bazaar_Button)).GetComponent<Bazaar_Button>().type = type;
		}

		static void BazaarPrefabs()
		{
			// "Prefab/Town/Bazaar": the board, its tabs and totals, the sliders and the generator.
			var bazaar = Resources.Prefab("Prefab/Town/Bazaar");
			bazaar.tag = "BazaarUI";
			bazaar.AddComponent<Bazaar>();
			var generator = Prefabs.Child(bazaar, "Bazaar Generator", typeof(Bazaar_Generator)).GetComponent<Bazaar_Generator>();
			generator.bazaarProps = new props[0];
			generator.bazaarArmor = new Equipment[0];
			generator.bazaarRing = new Equipment[0];
			generator.bazaarFairy = new Fairies[0];
			Prefabs.Part(bazaar, "Bazaar Board");
			Prefabs.Part(bazaar, "Bazaar Fairy");
			Prefabs.Part(bazaar, "Bazaar Board Consumption");
			Prefabs.Part(bazaar, "Bazaar Title");
			Prefabs.Part(bazaar, "Bazaar Currency");
			Prefabs.Child(bazaar, "Bazaar Currency Switch", typeof(Slider_Currency)).transform.localPosition = new Vector3(36.1f, 25.4f, 0);
			Prefabs.Part(bazaar, "Consumption", typeof(TextMesh));
			Prefabs.Part(bazaar, "Own G", typeof(TextMesh));
			foreach (var page in new[] { "Page Armors", "Page Props", "Page Rings", "Page Fairies" })
				Prefabs.Part(bazaar, page);
			Prefabs.Child(bazaar, "Slider Change Classification", typeof(Slider_Classification));
			Prefabs.Child(bazaar, "Slider", typeof(Slider));
			Prefabs.Child(bazaar, "Board Camera", typeof(Camera));
			BazaarButton(bazaar, "Bazaar Checkout", BazaarButtonType.checkout);
			BazaarButton(bazaar, "Bazaar Leave", BazaarButtonType.leave);

			// "Prefab/Town/Bazaar Unit": one entry with its texts and its +, - and information buttons.
			var unit = Resources.Prefab("Prefab/Town/Bazaar Unit");
			unit.AddComponent<Bazaar_Unit>();
			foreach (var text in new[] { "Unit Count", "Unit Name", "Unit Price", "Unit Stock", "Unit Text G" })
				Prefabs.Part(unit, text, typeof(TextMesh));
			Prefabs.Part(unit, "Unit Body");
			Prefabs.Part(unit, "Unit Icon");
			BazaarButton(unit, "Unit Add", BazaarButtonType.addCount);
			BazaarButton(unit, "Unit Sub", BazaarButtonType.subCount);
			BazaarButton(unit, "Unit Information", BazaarButtonType.openInformation);

			// "Prefab/Unit Camera": the camera the entries are seen and tapped through.
			Prefabs.UnitCamera();

			// "Prefab/Town/Bazaar Item Information": an entry's details, closed by its check button.
			var info = Resources.Prefab("Prefab/Town/Bazaar Item Information");
			info.AddComponent<Bazaar_Item_Information>();
			foreach (var text in new[] { "Name", "Description" })
				Prefabs.Part(info, text, typeof(TextMesh));
			Prefabs.Part(info, "Noumenon");
			BazaarButton(info, "Check", BazaarButtonType.closeInformation);
		}

		// ---- the platinum shop's prefabs

		static void PlatinumShopPrefabs()
		{
			// "galvorix/Prefab/pShopManager": the manager the town puts up.
			Resources.Prefab("galvorix/Prefab/pShopManager").AddComponent<pShopManager>();
			// "galvorix/Prefab/PlatinumShopUI": the shop's cameras and its sound effects.
			var ui = Resources.Prefab("galvorix/Prefab/PlatinumShopUI");
			ui.AddComponent<pShopGUIManager>();
			Prefabs.Child(ui, "pShop_baseCamera", typeof(Camera));
			Prefabs.Child(ui, "pShop_ProductCamera", typeof(Camera));
			Prefabs.Child(ui, "pShop_returnCamera", typeof(Camera));
			Prefabs.Child(ui, "SoundEffectManage", typeof(SoundEffectManager));
			// "galvorix/Prefab/gui_TextMesh_Text": the shop's texts.
			Prefabs.GuiTextMeshText();
		}

		// ---- doing and reading

		static string ErrorText()
		{
			return GameObject.Find("pShop_returnCamera/error message/error message text").GetComponent<TextMesh>().text;
		}

		// After each test: the billing plug-in's listeners leave with the manager, and what was
		// bought and never consumed is let go, so the next test's store starts empty.
		static void CloseBilling()
		{
			GoogleIAB.testPurchaseSucceeds = false;
			var manager = GameObject.Find("pShopManager");
			if (manager)
			{
				UnityEngine.Object.Destroy(manager);
				Engine.Step();
			}
			GoogleIAB.consumeProduct("fairy.iabv3.platinum_10");
		}

		void Run(Action test)
		{
			World.RunLogged(output, () =>
			{
				try
				{
					test();
				}
				finally
				{
					CloseBilling();
				}
			});
		}

		// A tap with the pointer inside the list's view.
		static void Tap(GameObject target)
		{
			Engine.SetPointer(new Vector2(480, 320));
			Engine.Click(target);
			Engine.RunFrames(3);
		}

		// A drag across a slider by dx pixels, once the last tap's slide has settled; let go,
		// then the slide settles.
		static void Drag(string slider, float dx)
		{
			var target = GameObject.Find(slider);
			Engine.RunFrames(20);
			Engine.SetPointer(new Vector2(480 - dx / 2, 300), target);
			Engine.Press();
			Engine.Step();
			Engine.SetPointer(new Vector2(480 + dx / 2, 300), target);
			Engine.Step();
			Engine.Release();
			Engine.RunFrames(30);
		}

		// A tap on checkout; the loading cover stays up until the server has the changes.
		static void Pay()
		{
			Tap(Checkout().gameObject);
			Assert.True(World.RunUntil(() => GameObject.Find("Little NowLoading") == null, 120));
		}

		static Button Checkout()
		{
			return GameObject.Find("Bazaar Checkout").GetComponent<Button>();
		}

		static string[] Listed()
		{
			return Units().Select(u => Text(u, "Unit Name") + " " + Text(u, "Unit Price") + " " + Text(u, "Unit Stock")).ToArray();
		}

		static GameObject Unit(string name)
		{
			return Units().FirstOrDefault(u => Text(u, "Unit Name") == name);
		}

		static string Text(string name)
		{
			return GameObject.Find(name).GetComponent<TextMesh>().text;
		}

		static List<GameObject> Units()
		{
			return UnityEngine.Object.FindObjectsOfType(typeof(Bazaar_Unit)).Select(u => ((Bazaar_Unit)u).gameObject).ToList();
		}

		static string Text(GameObject unit, string part)
		{
			return unit.transform.Find(part).GetComponent<TextMesh>().text;
		}
	}
}
