// J4, J5, J7, J8, J9: stages played from the map to the result, event stages, helpers, in-battle actions, continuing.
// The battle's chances (UnityEngine.Random) are seeded, so that a run takes the same course each time.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameRun;

public class BattleTests
{
	/// <summary>
	/// Builds a fresh run with a new player, applies the optional edit to that player's JSON
	/// record, and seeds UnityEngine.Random with 7 only after that. Every test then begins its
	/// battle rolls from the same state.
	/// </summary>
	static GameRun Player(string name, Action<JsonNode> change = null)
	{
		GameRun game = new GameRun();
		game.NewPlayer(name);
		if (change != null)
		{
			game.ChangeUser(name, change);
		}
		UnityEngine.Random.InitState(7);
		return game;
	}


	[Fact]
	public void J4_StageWonWithLevelUpThenBossStageLost()
	{
		using (GameRun game = Player("Ace", u => { u["stage"] = 9; u["exp"] = 95; }))
		{
			string screens = game.Job("J4");
			// InOrder requires these screen fragments in this sequence: a won stage with its
			// level-up, then a lost boss stage with a retry that leads back to the map.
			InOrder(screens, "HERO_DA_FIRE001", "PopupExp(Clone)", "PopupLevelUp", "PopupResultSuccess", "txtGold \"120\"", "scene MainMenu", "PanelMap",
				"PopupContinue(Clone)", "PopupFailTip", "Label \"Put monsters of a strong element", "PopupResultFail", "BtnRetry", "scene MainMenu", "PanelMap");
			JsonNode user = game.User("Ace");
			Assert.Equal(1, (int)user["level"]);
			// 3000 + 120 + 600 = 3720, which is also the NumGold figure the last screen must show.
			Assert.Equal(3000 + 120 + 600, (int)user["gold"]);
			// The boss stage was lost, so the stage counter stays at 9.
			Assert.Equal(9, (int)user["stage"]);
			Assert.Null(user["pending"]);
			Assert.Contains("NumGold \"3720\"", Last(screens));
			Assert.Contains("LvNum \"2\"", Last(screens));
		}
	}

	[Fact]
	public void J4_TooLittleEnergyShowsTheChargeMessageAndStartsNothing()
	{
		using (GameRun game = Player("Tired", u => u["energy"] = 2))
		{
			string screen = game.Run("click BtnMain\nwait 2\nclick World/LA/LA\nwait 1\nclick BtnReady\nwait 2\nclick BtnStart\nwait 3\nshow");
			Assert.StartsWith("scene MainMenu", screen);
			Assert.Contains("Not enough Energy.", screen);
			JsonNode user = game.User("Tired");
			// The refused start leaves energy at 2 and nothing pending.
			Assert.Equal(2, (int)user["energy"]);
			Assert.Null(user["pending"]);
			// Energy regained up to the cap of the player's level, and no further.
			ControlUserInfo info = Singleton<GameManager>.Instance.ControlUser;
			// 29 energy is one point below the cap of 30 that the next asserts expect.
			info.Life = 29;
			// Sets the regen start to two seconds after now, counted in Unix seconds (UTC since
			// 1970). The later "wait 4" passes that point, so one point returns, energy reaches
			// 30/30, and the timer label empties.
			info.EnergyRegenStart = (long)(Singleton<GameManager>.Instance.NowTime.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds + 2;
			screen = game.Run("click Message(Clone)/oControl/BtnOk\nwait 4\nshow");
			Assert.Contains("NumThunder \"30/30\"", screen);
			Assert.Contains("NumThunderTime \"\"", screen);
		}
	}

	[Fact]
	public void J5_EventStageWonIsMarkedCleared()
	{
		// Raises the player to level 4 and every monster to level 5 before the event stage is
		// played.
		using (GameRun game = Player("Eve", u => { u["level"] = 4; foreach (JsonNode m in u["monsters"].AsArray()) m["level"] = 5; }))
		{
			string screens = game.Job("J5");
			InOrder(screens, "Mission1001", "txtClear \"\"", "scene Game", "PopupResultSuccess", "scene MainMenu", "txtClear \"Clear\"");
			JsonNode user = game.User("Eve");
			// Only event 1001 is recorded as cleared.
			Assert.Equal(new[] { 1001 }, user["eventCleared"].AsArray().Select(n => (int)n));
			Assert.Equal(3000 + 500, (int)user["gold"]);
			// 30 - 5: the event stage is paid for in energy.
			Assert.Equal(30 - 5, (int)user["energy"]);
			// Winning an event stage does not move the main stage counter off 0.
			Assert.Equal(0, (int)user["stage"]);
		}
	}

	[Fact]
	public void J7_HelperFightsAndBecomesAFriend()
	{
		using (GameRun game = Player("Host"))
		{
			string screens = game.Job("J7");
			InOrder(screens, "PanelHelper", "txtGameid \"Rival1\"", "scene Game", "HERO_AC_FIRE001", "HeroSlot_3", "PanelHelper(Clone)", "txtTitle \"Add Friend\"", "scene MainMenu");
			JsonNode user = game.User("Host");
			JsonNode rival = game.User("Rival1");
			// Friendship is stored on both records, each holding the other's id.
			Assert.Equal(new[] { (int)rival["id"] }, user["friends"].AsArray().Select(n => (int)n));
			Assert.Equal(new[] { (int)user["id"] }, rival["friends"].AsArray().Select(n => (int)n));
			Assert.Equal(1, (int)user["stage"]);
		}
	}

	[Fact]
	public void J7_HelperRefusedStaysAStranger()
	{
		using (GameRun game = Player("Loner"))
		{
			// Takes the J7 script text and swaps the Yes tab for No, so the Add Friend prompt is
			// refused.
			string screens = game.Run(Block("J7").Replace("click BtnTabYes", "click BtnTabNo"));
			Assert.Contains("txtTitle \"Add Friend\"", screens);
			Assert.StartsWith("scene MainMenu", Last(screens));
			Assert.Empty(game.User("Loner")["friends"].AsArray());
			Assert.Empty(game.User("Rival1")["friends"].AsArray());
		}
	}

	[Fact]
	public void J8_PauseSoundMpRefillSkillAndTheNextStageOpens()
	{
		using (GameRun game = Player("Fighter", u => u["stage"] = 1))
		{
			string screens = game.Job("J8");
			InOrder(screens, "PanelPause(Clone)", "BtnExit", "BtnRetry", "BtnResume", "BtnBgmOff", "BtnSoundOff",
				"txtMp \"100/100\"", "PopupResultSuccess", "scene MainMenu", "PanelMap");
			JsonNode user = game.User("Fighter");
			// 60 - 10 leaves 50 cash, the same figure NumDiamond shows on the last screen.
			Assert.Equal(60 - 10, (int)user["cash"]);
			// Winning stage 1 raises the stage counter to 2.
			Assert.Equal(2, (int)user["stage"]);
			Assert.Contains("NumDiamond \"50\"", Last(screens));
		}
	}

	[Fact]
	public void J8_PauseExitAndRetryEndTheBattleAsALoss()
	{
		using (GameRun game = Player("Quitter", u => u["stage"] = 1))
		{
			// Shared opening used by both runs. The second run leaves out "click BtnMain" because
			// the exit run ends on PanelMap.
			string start = "click World/SF/SF\nwait 1\nclick BtnReady\nwait 2\nclick BtnStart\nwait 12\nclick BtnPause\n";
			string exit = game.Run("click BtnMain\nwait 2\n" + start + "click BtnExit\nclick PopupInGameSelectMessage(Clone)/BtnOk\nwait 8\nshow");
			Assert.Contains("PanelMap", exit);
			string retry = game.Run(start + "click BtnRetry\nclick PopupInGameSelectMessage(Clone)/BtnOk\nwait 8\nshow");
			Assert.Contains("PanelDeck", retry);
			JsonNode user = game.User("Quitter");
			Assert.Equal(1, (int)user["stage"]);
			Assert.Equal(0, (int)user["exp"]);
			// The two battle starts together cost 6 energy, even though both ended without a win.
			Assert.Equal(30 - 6, (int)user["energy"]);
			Assert.Null(user["pending"]);
		}
	}

	[Fact]
	public void J8_BrokenGeneratorBlocksSummonsUntilTheDoctorRepairsIt()
	{
		using (GameRun game = Player("Mender"))
		{
			game.Run("click BtnMain\nwait 2\nclick World/LA/LA\nwait 1\nclick BtnReady\nwait 2\nclick BtnStart\nwait 12");
			GameControlUi ui = GameObject.Find("Game/PanelUi").GetComponent<GameControlUi>();
			// Forces the generator into its trouble state directly through the Fusebox object.
			GameObject.Find("Game/PanelUi/ProductObject/BackObject/Fusebox").SendMessage("SetState", GeneratorState.Trouble);
			Assert.True(ui.IsTrouble);
			// While in trouble, clicking Combine0 adds nothing, so the cost stays at 0/10.
			Assert.Contains("txtCost \"0/10\"", game.Run("click Combine0\nshow"));
			// Clicking the Fusebox and waiting clears the trouble state, and summoning works
			// again.
			game.Run("click Fusebox\nwait 5");
			Assert.False(ui.IsTrouble);
			Assert.Contains("txtCost \"1/10\"", game.Run("click Combine0\nshow"));
		}
	}

	[Fact]
	public void J8_AnArrowMissedByAnArrowImmuneMonsterHitsNothingElse()
	{
		using (GameRun game = Player("Archer"))
		{
			game.Run("click BtnMain\nwait 2\nclick World/LA/LA\nwait 1\nclick BtnReady\nwait 2\nclick BtnStart\nwait 12\nclick Combine0\nwait 3");
			ControlBattleScript battle = UnityEngine.Object.FindObjectOfType<ControlBattleScript>();
			BaseMonsterScript[] foes = battle.ListEnemys.Select(o => o.GetComponent<BaseMonsterScript>()).ToArray();
			// Makes the first player monster fire, so a ShotScript exists for the next line to
			// find.
			battle.ListUserMonsters[0].SendMessage("Shot");
			Transform shot = UnityEngine.Object.FindObjectOfType<ShotScript>().transform;
			// Only the first enemy is arrow-immune; the others stay normal targets.
			foes[0].m_sBaseData.ArrowImmune = true;
			foreach (BaseMonsterScript foe in foes)
			{
				// Stacks every enemy at one spot 5 units to the right of the arrow, so they all
				// lie in the same path.
				foe.transform.localPosition = shot.localPosition + new Vector3(5, 0, 0);
			}
			float[] hp = foes.Select(f => f.m_sBaseData.Hp).ToArray();
			game.Run("wait 0.1");
			// After 0.1 seconds no enemy has lost HP, including the ones that are not immune.
			Assert.Equal(hp, foes.Select(f => f.m_sBaseData.Hp));
		}
	}

	[Fact]
	public void J9_ContinueForDiamondsThenTheBattleGoesOn()
	{
		using (GameRun game = Player("Stubborn", u => u["stage"] = 9))
		{
			string screens = game.Job("J9");
			InOrder(screens, "PopupContinue(Clone)", "txtDPUseCount \"20 Diamonds\"", "Continue the battle\\nfor 20 Diamonds?", "scene Game", "HERO_BABD_TREE001", "scene MainMenu");
			// Keeps only the text from the resumed battle onward, so a PopupContinue before the
			// continue does not count.
			string resumed = screens.Substring(screens.IndexOf("HERO_BABD_TREE001"));
			Assert.DoesNotContain("PopupContinue", resumed);
			// Expects a four-digit HP that starts with 4, so a value from 4000 to 4999.
			Assert.Matches("txtHpNum \"4[0-9]{3}\"", resumed);
			JsonNode user = game.User("Stubborn");
			// 60 - 20: exactly the 20 Diamonds named in the continue prompt.
			Assert.Equal(60 - 20, (int)user["cash"]);
			Assert.Equal(9, (int)user["stage"]);
		}
	}

	[Fact]
	public void J9_TooFewDiamondsOpenTheInGameShopAndHideTheMpRefill()
	{
		using (GameRun game = Player("Broke", u => { u["cash"] = 5; u["stage"] = 9; }))
		{
			string loss = Block("J9");
			// Cuts the J9 script at its first "\nshow", then accepts the continue with only 5
			// diamonds and confirms the message that follows.
			string screens = game.Run(loss.Substring(0, loss.IndexOf("\nshow")) + "\nclick BtnTabYes\nwait 1\nshow\nclick PopupInGameSelectMessage(Clone)/BtnOk\nwait 2\nshow");
			InOrder(screens, "Not enough Diamonds.", "PopupInGameShop", "ShopCard0");
			Assert.DoesNotContain("BtnMpFull", screens);
			JsonNode user = game.User("Broke");
			// The cash stays at 5, and the battle remains recorded as pending.
			Assert.Equal(5, (int)user["cash"]);
			Assert.NotNull(user["pending"]);
		}
	}
}
