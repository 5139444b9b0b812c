// J6, J10-J16: the deck, upgrading, selling, the inventory, DNA research and the picture book, on the new user's own monsters and DNA.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// Each test starts a fresh GameRun, makes a new player, then drives the screens through a job or a
/// click script and checks both the text of the shown screen and the user record that game.User
/// returns.
/// </summary>
public class MonsterTests
{
	[Fact]
	public void J6_DeckBuiltInTheSecondSlotIsKeptAndStarted()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Builder");
			string screen = game.Job("J6");
			var user = game.User("Builder");
			// The text from the first "Dn1" up to, but not including, "Dn2" is the second deck's
			// block; for example, with Dn1 at 100 and Dn2 at 250 it takes 150 characters. Carriage
			// returns are stripped so that the "\n" patterns below match.
			string bravo = screen.Substring(screen.IndexOf("Dn1"), screen.IndexOf("Dn2") - screen.IndexOf("Dn1")).Replace("\r", "");
			GameManager manager = Singleton<GameManager>.Instance;
			Assert.Contains("txtTeam \"BRAVO\"", bravo);
			// Slot1 must be followed on the very next line by its indented OffSlot child.
			Assert.Matches("Slot1\n\\s+OffSlot\n", bravo);
			// The cost label must read the current deck's cost over the total cost, both taken
			// from the same GameManager.
			Assert.Contains("txtCostNum \"" + manager.CurrentDeck.CurrentDeckCost + "/" + manager.TotalCost + "\"", bravo);
			Assert.True(manager.HaveCost >= 0);
			// The deck indices start at 0, so a selectedDeck of 1 is the second slot named in the
			// test.
			Assert.Equal(1, (int)user["selectedDeck"]);
			// The "deck" field holds JSON as a string, so it is parsed again and the entry whose
			// index is 1 is taken.
			JsonNode deck = JsonNode.Parse((string)user["deck"]).AsArray().First(d => (int)d["index"] == 1)["monsters"];
			// The slots are sorted before the comparison, so the order the monsters are stored in
			// does not matter.
			Assert.Equal(new[] { 0, 6 }, deck.AsArray().Select(m => (int)m["slot"]).OrderBy(s => s).ToArray());
			// The deck's ref_ids must be the same set as the user's pending deck ids; both sides
			// are sorted first.
			Assert.Equal(deck.AsArray().Select(m => (int)m["ref_id"]).OrderBy(i => i), user["pending"]["deck"].AsArray().Select(i => (int)i).OrderBy(i => i));
			// The deck is also saved on the device under the PlayerPrefs key "Deck".
			Assert.Contains("\"ref_id\":" + (int)deck[0]["ref_id"], PlayerPrefs.GetString("Deck"));
		}
	}

	[Fact]
	public void J10_UpgradeFeedsTwoMaterials()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Smith");
			var before = game.User("Smith");
			string screen = game.Job("J10");
			var user = game.User("Smith");
			// Two materials cost 400 gold in total.
			Assert.Equal((int)before["gold"] - 400, (int)user["gold"]);
			// The two material monsters are removed from the user's list.
			Assert.Equal(before["monsters"].AsArray().Count - 2, user["monsters"].AsArray().Count);
			JsonNode target = user["monsters"].AsArray().First(m => (string)m["type"] == "CC");
			Assert.True((int)target["level"] > 1);
			Assert.Contains("txtName \"Brave Wolf\"", screen);
			// The screen's label is one level above the stored level of the CC monster.
			Assert.Contains("txtLv \"LV." + ((int)target["level"] + 1) + "\"", screen);
		}
	}

	[Fact]
	public void J11_SellTwoMonstersForTheirPrice()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Seller");
			var before = game.User("Seller");
			string screen = game.Job("J11");
			var user = game.User("Seller");
			// Two monsters sell for 220 gold; the same sum shows in the total, in the message and
			// in the stored gold.
			Assert.Contains("txtSellGold \"220\"", screen);
			Assert.Contains("You got 220 Gold!", screen);
			Assert.Equal((int)before["gold"] + 220, (int)user["gold"]);
			Assert.Equal(before["monsters"].AsArray().Count - 2, user["monsters"].AsArray().Count);
		}
	}

	[Fact]
	public void J12_SellTwoDnaForTheirPrice()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Trader");
			int gold = (int)game.User("Trader")["gold"];
			string screen = game.Job("J12");
			var user = game.User("Trader");
			Assert.Contains("txtSellGold \"1500\"", screen);
			Assert.Contains("You got 1500 Gold!", screen);
			Assert.Equal(gold + 1500, (int)user["gold"]);
			// After the two DNA are sold, three remain.
			Assert.Equal(3, user["dnas"].AsArray().Count);
		}
	}

	[Fact]
	public void J13_InventoryListsSortsAndLocksKeptOnTheDevice()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Keeper");
			string screen = game.Job("J13");
			Assert.Contains("Label \"Hero\"", screen);
			Assert.Contains("PictureBookHero", screen);
			Assert.Contains("Lock this monster?", screen);
			Assert.Contains("txtName \"Brave Wolf\"", screen);
			Assert.Contains("txtState \"Locked\"", screen);
			Assert.Contains("txtSkillGuide \"DRAIN\"", screen);
			// Assert.Single fails unless exactly one monster is liked, and it returns that
			// monster's id.
			int locked = Assert.Single(Singleton<GameManager>.Instance.ListLikeMonster);
			// The same id has "hero" set to true in the stored record.
			Assert.True((bool)game.User("Keeper")["monsters"].AsArray().First(m => (int)m["id"] == locked)["hero"]);
			// After a restart, the liked list has to come back from the device and not from the
			// running process.
			game.Restart();
			game.Run("wait 10");
			Assert.True(Singleton<GameManager>.Instance.ContainLikeMonster(locked));
		}
	}

	[Fact]
	public void J14_InventoryExpandedForCash()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Hoarder");
			int cash = (int)game.User("Hoarder")["cash"];
			string screen = game.Job("J14");
			var user = game.User("Hoarder");
			// One expansion costs 50 cash and raises monsterInventory from 0 to 1.
			Assert.Equal(cash - 50, (int)user["cash"]);
			Assert.Equal(1, (int)user["monsterInventory"]);
			// After the expansion the cap is 40.
			Assert.Contains("txtMax \"" + user["monsters"].AsArray().Count + "/40\"", screen);
		}
	}

	[Fact]
	public void J15_ResearchForGoldHurriedAndAHeroForCash()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Doctor");
			var before = game.User("Doctor");
			string screen = game.Job("J15");
			var user = game.User("Doctor");
			// Two researches cost 100 gold and then 500 gold; two 10-cash payments cover the hurry
			// and the hero.
			Assert.Equal((int)before["gold"] - 100 - 500, (int)user["gold"]);
			Assert.Equal((int)before["cash"] - 10 - 10, (int)user["cash"]);
			Assert.Empty(user["dnas"].AsArray());
			// New monsters are those whose id was not in the earlier list. Each is written as
			// type/element, with "/hero" added for a hero, for example "AC/FF/hero".
			string[] made = user["monsters"].AsArray().Where(m => !Ids(before["monsters"]).Contains((int)m["id"])).Select(m => (string)m["type"] + "/" + (string)m["element"] + ((bool)m["hero"] ? "/hero" : "")).ToArray();
			// The order is checked as well, following the order of the stored list.
			Assert.Equal(new[] { "D/W", "BD/WT", "AC/FF/hero" }, made);
			Assert.Contains("txtTime \"00:00:03\"", screen);
			Assert.Contains("txtName \"Golem\"", screen);
			Assert.Contains("txtName \"Beast Knight\"", screen);
			Assert.Empty(user["research"].AsArray());
			// The free DNA, watched once, counts down its hour when the panel opens again.
			screen = game.Run("click Bonus/BtnOk\nwait 1\nclick NotiResearch\nwait 1\nclick BtnFreeDna\nwait 2\nclick TotalReward/BtnOk\nwait 1\nshow");
			Assert.Contains("txtTime \"00:59:", screen);
		}
	}

	[Fact]
	public void J16_PictureBookShowsHeroesMonstersAndSkills()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Reader");
			string screen = game.Job("J16");
			Assert.Contains("PictureBookHero", screen);
			Assert.Contains("txtName \"Soldier\"", screen);
			Assert.Contains("txtTitle \"Drain\"", screen);
			Assert.Contains(Singleton<DataManager>.Instance.ListDicMonster, d => !d.IsHero && d.DnaType == "D" && d.ElenemtType == ELEMENT.W);
		}
	}

	// The upgrade sends nothing without a material, with too little gold or for a target at its highest level.
	[Fact]
	public void UpgradeRefusedWithoutMaterialGoldOrRoomToGrow()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Miser");
			// A JSON snapshot of the record, so the last check proves that nothing was sent in any
			// of the three refusals.
			string before = game.User("Miser").ToJsonString();
			// Sorting with BtnSort4 fixes which monster lands in Slot[0]. Pressing upgrade with no
			// material selected must not open the exception panel.
			string screen = game.Run("click BtnRt0\nwait 1\nclick BtnRt0\nwait 1\nclick InfoBack\nwait 1\nclick MonsterSelect/BtnSort\nwait 1\nclick BtnSort4\nwait 1\n"
				+ "click MonsterSelect/Slot[0]\nwait 1\nclick PanelMonsterUpgrade/BtnUpgrade\nwait 1\nshow");
			Assert.DoesNotContain("PanelException", screen);
			// Slot[4] is picked as the material, so that the next two refusals come from gold and
			// from level alone.
			game.Run("click ControlMonster/Slot0\nwait 1\nclick MonsterSelect/Slot[4]\nclick MonsterSelect/BtnOk\nwait 1");
			// The gold is lowered only on the client, which is enough for its own check to refuse.
			Singleton<GameManager>.Instance.ControlUser.Gold = 100;
			Assert.Contains("txtGuide \"Not enough Gold.\"", game.Run("click PanelMonsterUpgrade/BtnUpgrade\nwait 1\nshow"));
			Singleton<GameManager>.Instance.ControlUser.Gold = 3000;
			// Level 30 on the CC monster makes the client refuse with its max-level message.
			Singleton<GameManager>.Instance.m_ListHaveMonster.First(m => m.strDnaType == "CC").Lv = 30;
			screen = game.Run("click Message(Clone)/BtnOk\nwait 1\nclick PanelMonsterUpgrade/BtnUpgrade\nwait 1\nshow");
			Assert.Contains("This monster is already at max level.", screen);
			Assert.DoesNotContain("PanelException", screen);
			Assert.Equal(before, game.User("Miser").ToJsonString());
		}
	}

	// A locked monster, one in a deck, or none at all can't be sold.
	[Fact]
	public void SellRefusesLockedAndTeamMonsters()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Careful");
			string before = game.User("Careful").ToJsonString();
			// After the sort, Slot[5] is locked through BtnProtect; the script then leaves the
			// monster's panel and opens the sell panel.
			game.Run("click BtnRt0\nwait 1\nclick PanelInventory/BtnSort\nwait 1\nclick BtnSort4\nwait 1\nclick PanelInventory/Slot[5]\nwait 1\nclick BtnProtect\nwait 1\n"
				+ "click Message(Clone)/BtnOk\nwait 1\nclick DragBack\nwait 1\nclick PanelInventory/BtnSell\nwait 1");
			Assert.Contains("This cannot be selected.", game.Run("click PanelMonsterSell/Slot[5]\nwait 1\nshow"));
			// Slot[1] is refused just as the locked monster was.
			Assert.Contains("This cannot be selected.", game.Run("click Message(Clone)/BtnOk\nwait 1\nclick PanelMonsterSell/Slot[1]\nwait 1\nshow"));
			string screen = game.Run("click Message(Clone)/BtnOk\nwait 1\nclick PanelMonsterSell/BtnSell\nwait 1\nshow");
			// With nothing selected the count is 0, and the guide's line break appears as a
			// literal backslash-n in the screen text.
			Assert.Contains("txtCheck \"0\"", screen);
			Assert.Contains("Select the monsters\\nyou want to sell.", screen);
			Assert.Equal(before, game.User("Careful").ToJsonString());
		}
	}

	// A full inventory warns first and leads to the purchase; with too little cash nothing is sent.
	[Fact]
	public void FullInventoryWarnsThenTooLittleCashSendsNothing()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Packer");
			int cash = (int)game.User("Packer")["cash"];
			// A base size of 8 makes the current monster list fill the inventory, so opening
			// research warns first.
			Singleton<GameManager>.Instance.BaseMonsterInventory = 8;
			Assert.Contains("Your inventory is full.", game.Run("click NotiResearch\nwait 1\nshow"));
			// The warning's expansion button leads to the purchase, which is confirmed in the
			// exception panel.
			string screen = game.Run("click BtnExpansion\nwait 1\nclick InventoryPurchase/BtnBuy\nwait 1\nclick PanelException/BtnOk\nwait 2\nshow");
			Assert.Contains("Inventory expanded!", screen);
			Assert.Equal(1, (int)game.User("Packer")["monsterInventory"]);
			// The snapshot is taken after the first purchase, so the second attempt is compared
			// against that state.
			string before = game.User("Packer").ToJsonString();
			screen = game.Run("click Message(Clone)/BtnOk\nwait 1\nclick BtnRt0\nwait 1\nclick PanelInventory/BtnAdd\nwait 1\nclick InventoryPurchase/BtnBuy\nwait 1\nshow");
			// A cash shortfall opens ChargeMessage instead of sending the purchase.
			Assert.Contains("ChargeMessage", screen);
			Assert.Equal(before, game.User("Packer").ToJsonString());
			// Across both attempts only one 50-cash charge was made.
			Assert.Equal(cash - 50, (int)game.User("Packer")["cash"]);
		}
	}

	// The research's slots take DNA of one, then two stars; too little gold sends nothing.
	[Fact]
	public void ResearchSlotsTakeTheirStarsAndNeedGold()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Student");
			string before = game.User("Student").ToJsonString();
			string screen = game.Run("click NotiResearch\nwait 1\nclick slot0\nwait 1\nshow");
			Assert.Contains("Select DNA for slot 1", screen);
			Assert.Contains("Slot2", screen);
			Assert.DoesNotContain("Slot3", screen);
			// Lines are normalized to "\n" so that two Star(Clone) lines in a row can be found;
			// slot 1's list shows no DNA with two stars.
			Assert.DoesNotContain("Star(Clone)\n            Star(Clone)", screen.Replace("\r", ""));
			screen = game.Run("click DnaMixSelect/Slot0\nwait 1\nclick slot1\nwait 1\nshow");
			Assert.Contains("Select DNA for slot 2", screen);
			Assert.Contains("Skill", screen);
			// Slot 2's list no longer offers the DNA already placed in slot 1.
			Assert.DoesNotContain("Slot2", screen);
			// With 100 gold, choosing gold for the research is refused on the client.
			Singleton<GameManager>.Instance.ControlUser.Gold = 100;
			screen = game.Run("click DnaMixSelect/Slot0\nwait 1\nclick PanelDnaMix/BtnLab\nwait 1\nclick BtnGold\nwait 1\nshow");
			Assert.Contains("txtGuide \"Not enough Gold.\"", screen);
			Assert.Equal(before, game.User("Student").ToJsonString());
		}
	}
}
