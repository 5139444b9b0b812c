// J26-J30: friends found, added and removed, a friend's research joined and collected, PvP matches and the weekly rank rewards.
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameRun;

public class SocialTests
{
	/// <summary>
	/// These helpers read the server's record for the nickname.
	/// </summary>
	static int Id(GameRun game, string nickname)
	{
		return (int)game.User(nickname)["id"];
	}

	static int[] Friends(GameRun game, string nickname)
	{
		return game.User(nickname)["friends"].AsArray().Select(f => (int)f).ToArray();
	}

	[Fact]
	public void J26_NicknameSearchedThenFriendAdded()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			string screen = game.Job("J26");
			Assert.Contains("txtGuide \"No user has\\nthat nickname.\"", screen);
			Assert.Contains("txtPopupContent \"Add as a friend?\"", screen);
			string list = Last(screen);
			Assert.Contains("txtMax \"1/10\"", list);
			Assert.Contains("txtGameid \"Rival1\"", list);
			Assert.Equal(new[] { Id(game, "Rival1") }, Friends(game, "Tester"));
			// The friendship is stored on both users.
			Assert.Contains(Id(game, "Tester"), Friends(game, "Rival1"));
		}
	}

	[Fact]
	public void J27_FriendListedThenRemoved()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			string screen = game.Job("J27");
			// The last "scene " starts the screen shown after the removal.
			int last = screen.LastIndexOf("scene ");
			Assert.Contains("txtGameid \"Rival2\"", screen.Substring(0, last));
			Assert.Contains("txtGuide \"You have no friends yet.\"", screen.Substring(last));
			Assert.Empty(Friends(game, "Tester"));
			Assert.Empty(Friends(game, "Rival2"));
		}
	}

	[Fact]
	public void J28_ResearchJoinedThenCollected()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			int dna = game.User("Tester")["dnas"].AsArray().Count;
			string screen = game.Job("J28");
			Assert.Contains("txtIsJoin \"Join this research?\"", screen);
			Assert.Contains("Label \"Completed\"", screen);
			Assert.Contains("txtGuide \"You got DNA\\nfor helping!\"", Last(screen));
			JsonNode user = game.User("Tester");
			Assert.Equal(dna + 1, user["dnas"].AsArray().Count);
			Assert.Empty(user["joined"].AsArray());
			Assert.Equal(1, (int)user["acv"]["acvDailyJoinResearch"]);
		}
	}

	[Fact]
	public void J29_PvpMatchAgainstTheOpponentsDeck()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			string screen = game.Job("J29");
			string[] screens = screen.Split("scene ");
			// Before the battle: the PvP team and the opponent with the deck the server sent.
			Assert.Contains("OnSlot", screens[1].Substring(screens[1].IndexOf("EnemyTeam")));
			Assert.Contains("txtNickName \"Rival", screens[1]);
			Assert.StartsWith("Game", screens[2]);
			Assert.Contains("PopupResultFail", screens[2]);
			Assert.Contains("txtPvpBattleScore \"0W 1L\"", screens[3]);
			JsonNode user = game.User("Tester");
			// Rage starts at 5, as the refusal test shows, and one match leaves 4.
			Assert.Equal(4, (int)user["rage"]);
			Assert.Equal(1, (int)user["pvpLose"]);
			Assert.Equal(0, (int)user["pvpScore"]);
			// A new player has 3000 gold, and the match cost 100.
			Assert.Equal(3000 - 100, (int)user["gold"]);
			Assert.Null(user["pending"]);
			// The opponent kept as a friend (friendId of the clear).
			Assert.Single(Friends(game, "Tester"));
			// Rage regained once when its regen time comes, then not again before the next.
			GameManager manager = Singleton<GameManager>.Instance;
			manager.ControlUser.Usb = 3;
			// This is seconds since 1970 in UTC, two seconds ahead. The 6-second wait passes one
			// regen time only, so Usb goes from 3 to 4 and no further.
			manager.PvpRegenStart = (long)(manager.NowTime.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalSeconds + 2;
			game.Run("wait 6");
			Assert.Equal(4, manager.ControlUser.Usb);
		}
	}

	[Fact]
	public void PvpRefusedBelowItsLevelAndWithoutGoldOrRage()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			// Level 1 refuses the new player, and 0 opens PvP again for the checks that follow.
			Singleton<DataManager>.Instance.Config.PvpOpenLevel = 1;
			Assert.Contains("PvP opens at a higher level.", game.Run("click BtnPvp\nwait 1\nshow"));
			Singleton<DataManager>.Instance.Config.PvpOpenLevel = 0;
			ControlUserInfo user = Singleton<GameManager>.Instance.ControlUser;
			user.Gold = 50;
			user.Usb = 0;
			string screen = game.Run("click Message(Clone)/oControl/BtnOk\nclick BtnPvp\nwait 1\nclick BtnTabPvpEnter\nwait 1\nclick BtnRefresh\nwait 1\nshow\n"
				+ "click Message(Clone)/oControl/BtnOk\nclick PvpSlot0\nwait 1\nclick UseUsb/Control/BtnOk\nwait 1\nshow");
			Assert.Contains("Not enough Gold.", screen);
			Assert.Contains("Not enough Rage.", screen);
			Assert.DoesNotContain("scene Game", screen);
			JsonNode server = game.User("Tester");
			// Gold and Usb were changed on the client only, so the server keeps 3000 gold and 5
			// rage.
			Assert.Equal(3000, (int)server["gold"]);
			Assert.Equal(5, (int)server["rage"]);
			Assert.Null(server["pending"]);
		}
	}

	[Fact]
	public void J30_WeeklyRankRewardsOfTheSettings()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			string screen = game.Job("J30");
			Assert.Contains("txtMedal \"Champion\"", screen);
			Assert.Contains("txtPvpScore \"2000\"", screen);
			Assert.Contains("txtCount \"50\"", screen);
			// A new player's score (0) is in the last tier, marked as the player's.
			Assert.Contains("CurBack", screen.Substring(screen.IndexOf("Slot10")));
			Assert.Contains("txtMedal \"Rookie\"", screen);
			Assert.DoesNotContain("PvpMedal", screen);
		}
	}
}
