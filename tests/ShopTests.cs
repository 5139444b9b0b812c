// J17-J25: the shop, gacha, costumes, machines, the hero offer, ad rewards and the Facebook bonus.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// Each test checks the shop's screens and the user record; PaidJob is the only place where the
/// billing store is switched to pay.
/// </summary>
public class ShopTests
{
	// The job's lines with the store set to pay (the test's own call), unpaid again after.
	static string PaidJob(GameRun game, string job)
	{
		// Billing.Store.Paid is static, so it outlives this call.
		Billing.Store.Paid = true;
		try
		{
			return game.Job(job);
		}
		finally
		{
			// Resetting in finally keeps the store unpaid for later code even when the job throws.
			Billing.Store.Paid = false;
		}
	}

	static int Count(JsonNode user, string list)
	{
		// Counts the entries of the named array field in a user record.
		return user[list].AsArray().Count;
	}

	[Fact]
	public void J17_UnpaidStoreAddsNothing_PaidReceiptAddsTheCash()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Buyer");
			int cash = (int)game.User("Buyer")["cash"];
			string screens = game.Job("J17");
			// Last picks the final screen of a job's output.
			Assert.Contains("PanelShop", Last(screens));
			Assert.Contains("NumDiamond \"" + cash + "\"", Last(screens));
			// With the store unpaid, the stored cash does not change.
			Assert.Equal(cash, (int)game.User("Buyer")["cash"]);

			screens = PaidJob(game, "J17");
			Assert.Contains("Purchase complete!", Last(screens));
			// The paid run adds 100 cash and records exactly one transaction.
			Assert.Equal(cash + 100, (int)game.User("Buyer")["cash"]);
			Assert.Single(game.User("Buyer")["transactions"].AsArray());
		}
	}

	[Fact]
	public void J18_CashBuysGold_TooLittleCashShowsTheMessageAndSendsNothing()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Trader");
			JsonNode before = game.User("Trader");
			string screens = game.Job("J18");
			JsonNode after = game.User("Trader");
			Assert.Contains("Purchase complete!", screens);
			// One exchange trades 10 cash for 1000 gold.
			Assert.Equal((int)before["cash"] - 10, (int)after["cash"]);
			Assert.Equal((int)before["gold"] + 1000, (int)after["gold"]);
			// The final screen shows the shortfall message from the second attempt.
			Assert.Contains("Not enough Diamonds.", Last(screens));
		}
	}

	[Fact]
	public void J19_AndroidBuildHidesEventPackages_ListFromShopItemsBuysOnlyOnIPhone()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Packer");
			int cash = (int)game.User("Packer")["cash"];
			// The run reports a click on an inactive object instead of failing, so the job's
			// output itself shows that the button is hidden.
			Assert.Contains("click BtnEvent: no such active object", game.Job("J19"));

			// What BtnEvent would open: the packages of shop_items (event1, icon "start"), whose BtnBuy buys on iPhone only.
			GameObject.Find("UI Root").GetComponent<MainMenuManagerScript>().SetPopupState(PopupState.PackageList);
			game.Run("wait 1\nclick Slot0/BtnSell\nwait 1");
			string screen = game.Run("click PurchaseEventPackage(Clone)/BtnBuy\nwait 2\nshow");
			Assert.Contains("txtTitle \"Starter Package\"", screen);
			Assert.Contains("txtCount \"500\"", screen);
			// The stored cash is unchanged, because buying happens only on iPhone.
			Assert.Equal(cash, (int)game.User("Packer")["cash"]);
		}
	}

	[Fact]
	public void J20_GachaPaysAndAddsWhatTheServerDrew()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Puller");
			JsonNode before = game.User("Puller");
			string screens = game.Job("J20");
			JsonNode after = game.User("Puller");
			// Two cash pulls cost 10 and 30, and a heart pull costs 20; together they add three
			// items across DNA and monsters.
			Assert.Equal((int)before["cash"] - 10 - 30, (int)after["cash"]);
			Assert.Equal((int)before["heart"] - 20, (int)after["heart"]);
			Assert.Equal(Count(before, "dnas") + Count(before, "monsters") + 3, Count(after, "dnas") + Count(after, "monsters"));
			Assert.Contains("Not enough Diamonds.", screens);
			Assert.Contains("Bonus", Last(screens));
			// The client's DNA list must match the stored count after the pulls.
			Assert.Equal(Count(after, "dnas"), Singleton<GameManager>.Instance.ListDna.Count);
			// The monster pull drew a hero of two or three letters, whose popup names it and its skills.
			JsonNode hero = Assert.Single(after["monsters"].AsArray(), m => (bool)m["hero"] && !Ids(before["monsters"]).Contains((int)m["id"]));
			string type = (string)hero["type"];
			Assert.InRange(type.Length, 2, 3);
			// The popup must show the translated hero name and active skill name for the drawn
			// type.
			Assert.Contains("txtName \"" + Language.Get(type + "_HERO_NAME", "Monster") + "\"", screens);
			Assert.Contains("txtAtvName \"" + Language.Get(type + "_ATVNAME", "Skill") + "\"", screens);
			// No raw translation key may reach the screen.
			Assert.DoesNotContain("_ATVNAME", screens);
			Assert.DoesNotContain("_PSVNAME", screens);
			// Every arrangement of A-D DNA that a pull or a research makes has its name, story and guide.
			string[] made = { "" };
			for (int letters = 1; letters <= 4; letters++)
			{
				made = made.SelectMany(a => "ABCD".Select(c => a + c)).ToArray();
				Assert.All(made.SelectMany(a => new[] { a + "_MONSTER_NAME", a + "_MONSTER", a + "_MONSTER_GUIDE" }), key => Assert.NotEqual(key, Language.Get(key, "Monster")));
			}
		}
	}

	[Fact]
	public void Gacha_FullInventoryOrTooFewHeartsShowTheirMessageAndSendNothing()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Hoarder");
			int dna = game.User("Hoarder")["dnas"].AsArray().Count;
			GameManager manager = Singleton<GameManager>.Instance;
			// Hearts are lowered only on the client, so the stored heart count stays as it was.
			manager.ControlUser.HEART = 10;
			string hearts = game.Run("click NumHeart\nwait 1\nclick Gacha/BtnDp\nwait 1\nshow");
			Assert.Contains("Not enough Hearts.", hearts);

			game.Run("click Message(Clone)/BtnOk\nclick BtnMain\nwait 1");
			// Blank DnaInfo entries fill the client list up to its cap; nothing is stored on the
			// server.
			while (manager.ListDna.Count < manager.MaxDnaInventory)
			{
				manager.ListDna.Add(new DnaInfo());
			}
			string full = game.Run("click BtnRt1\nwait 1\nclick GachaDna2_3\nwait 1\nclick Gacha/BtnDp\nwait 1\nshow");
			Assert.Contains("Warning(Clone)", full);
			// The warning shows the inventory as full, cap over cap.
			Assert.Contains("txtInvenCount \"" + manager.MaxDnaInventory + "/" + manager.MaxDnaInventory + "\"", full);
			JsonNode user = game.User("Hoarder");
			// The stored hearts and cash show no charge from either refusal.
			Assert.Equal(20, (int)user["heart"]);
			Assert.Equal(60, (int)user["cash"]);
			Assert.Equal(dna, user["dnas"].AsArray().Count);
		}
	}

	[Fact]
	public void J21_CostumeBoughtWornAndSentWithTheNextStageStart()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Dresser");
			int cash = (int)game.User("Dresser")["cash"];
			string screens = game.Job("J21");
			Assert.Contains("Not enough Diamonds.", screens);
			Assert.Contains("AssistB(Clone)", Last(screens));
			// The bought costume is worn on the client at once.
			Assert.Equal(AssistType.B, Singleton<GameManager>.Instance.SelectAssist);
			JsonNode user = game.User("Dresser");
			Assert.Equal(cash - 50, (int)user["cash"]);
			Assert.Equal(new[] { "A", "B" }, user["costumes"].AsArray().Select(c => (string)c));
			// Until a stage starts, the stored costume is still the first one.
			Assert.Equal("A", (string)user["costume"]);

			// The start of a stage (LoadingManagerScript.StartNet sends it) carries the worn costume.
			Singleton<GameManager>.Instance.ControlGame.SelectStage = 1;
			// Queues the start-stage request by hand, with stage 1 selected, so the worn costume
			// is sent.
			Singleton<WWWManager>.Instance.AddQueue(new WWWStartStage());
			game.Run("wait 2");
			Assert.Equal("B", (string)game.User("Dresser")["costume"]);
		}
	}

	[Fact]
	public void J22_MachineBoughtAndUpgraded_GeneratorsUpgraded_ShortOfGoldOrLevelShowsTheMessage()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Builder");
			JsonNode before = game.User("Builder");
			string screens = game.Job("J22");
			JsonNode after = game.User("Builder");
			// Machine 0 reaches level 1, machine 3 is bought at level 0 and machine 4 stays
			// unbought, so it has no key at all.
			Assert.Equal(1, (int)after["machines"]["0"]);
			Assert.Equal(0, (int)after["machines"]["3"]);
			Assert.Null(after["machines"]["4"]);
			Assert.Equal(1, (int)after["generator"]);
			Assert.Equal(1, (int)after["manaGenerator"]);
			// The gold pays for the two upgrades of 1000 gold each and one of 300 gold; the 15
			// cash pays for the machine bought with cash.
			Assert.Equal((int)before["gold"] - 1000 - 300 - 1000, (int)after["gold"]);
			Assert.Equal((int)before["cash"] - 15, (int)after["cash"]);
			Assert.Contains("Not enough Gold.", screens);
			Assert.Contains("Your level is too low.", screens);
			string main = Last(screens);
			// Carriage returns are removed so that the exact indented layout below Machine0 can be
			// matched.
			Assert.Contains("Machine0\n            txtLv \"\"\n            OpenMachine1\n              Lv\n                txtLvNum \"LV.2\"", main.Replace("\r", ""));
			// The search starts at MpGenerator, so the LV.2 found there is that generator's own
			// label.
			Assert.Contains("txtLvNum \"LV.2\"", main.Substring(main.IndexOf("MpGenerator")));
		}
	}

	[Fact]
	public void Machine_BoughtForCash_TheConfirmationNamesItsPrice()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Spender");
			// The paid J17 adds 100 cash, which makes the 150-cash machine affordable.
			PaidJob(game, "J17");
			int cash = (int)game.User("Spender")["cash"];
			string screen = game.Run("click Message(Clone)/BtnOk\nclick BtnMain\nwait 1\nclick Machine3\nwait 1\nclick ProductPurchase/BtnDpPurchase\nwait 1\nshow");
			Assert.Contains("Buy for 150 Diamonds?", screen);
			game.Run("click PanelException/BtnOk\nwait 2");
			Assert.Equal(cash - 150, (int)game.User("Spender")["cash"]);
			// A machine bought for cash is stored at level 0.
			Assert.Equal(0, (int)game.User("Spender")["machines"]["3"]);
		}
	}

	[Fact]
	public void J23_HeroOfferAfterTheClearOfStage3_BoughtForCash()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Hero");
			// Stage 2 is stored so that this run's clear is stage 3, and 100 cash pays for the
			// offer exactly.
			game.ChangeUser("Hero", u => { u["stage"] = 2; u["cash"] = 100; });
			// A fixed seed makes the random draws of the run the same on every run.
			UnityEngine.Random.InitState(7);
			JsonNode before = game.User("Hero");

			string screens = game.Job("J23");
			Assert.Contains("txtDia \"100\"", screens);
			JsonNode after = game.User("Hero");
			Assert.Equal((int)before["cash"] - 100, (int)after["cash"]);
			Assert.Equal(3, (int)after["stage"]);
			Assert.Equal((int)before["gold"] + 120 + 5000, (int)after["gold"]); // the stage's gold, the offer's
			// The offer also adds two free DNA.
			Assert.Equal((int)before["freeDna23"] + 2, (int)after["freeDna23"]);
			Assert.Contains(after["monsters"].AsArray(), m => (string)m["type"] == "AC" && (bool)m["hero"]);
			Assert.Contains("PanelMap", Last(screens));
			Assert.DoesNotContain("PurchaseHero", Last(screens));
		}
	}

	[Fact]
	public void J24_EachAdGivesItsReward_ThirdGivesTheBonus_TimersHoldTheNextBack()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Watcher");
			JsonNode before = game.User("Watcher");
			string screens = game.Job("J24");
			JsonNode after = game.User("Watcher");
			// Two ads give 2 and 5 cash, and two more give one DNA each.
			Assert.Equal((int)before["cash"] + 2 + 5, (int)after["cash"]);
			Assert.Equal(Count(before, "dnas") + 2, Count(after, "dnas"));
			Assert.Contains("txtCount \"5\"", screens);
			string panel = Last(screens);
			Assert.DoesNotContain("BtnFreeReceive", panel);
			// The panel shows no claim button, and three remaining-time buttons hold the next ads
			// back.
			Assert.Equal(3, panel.Split("BtnRemainTime").Length - 1);

			// The free card is also closed while its timer runs.
			Assert.Contains("does not take taps now", game.Run("click BtnRt2\nwait 1\nclick ShopCard0/BtnFree"));
		}
	}

	[Fact]
	public void J25_FacebookConnectOnceAndInvite()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Social");
			JsonNode before = game.User("Social");
			string screens = game.Job("J25");
			JsonNode after = game.User("Social");
			// Connecting pays 10 cash and 5 hearts once.
			Assert.Equal((int)before["cash"] + 10, (int)after["cash"]);
			Assert.Equal((int)before["heart"] + 5, (int)after["heart"]);
			Assert.True((bool)after["fbConnect"]);
			Assert.Contains("txtCnt \"(1/10)\"", Last(screens));
			// The connect slot refuses a second tap.
			Assert.Contains("click FaceBookSlot0/Btn: does not take taps now", game.Run("click FaceBookSlot0/Btn"));
		}
	}
}
