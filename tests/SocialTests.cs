// J26-J30: friends found, added and removed, a friend's research joined and collected, PvP matches and the weekly rank rewards.
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

public class SocialTests
{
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
			string list = screen.Substring(screen.LastIndexOf("scene "));
			Assert.Contains("txtMax \"1/10\"", list);
			Assert.Contains("txtGameid \"Rival1\"", list);
			Assert.Equal(new[] { Id(game, "Rival1") }, Friends(game, "Tester"));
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
			Assert.Contains("txtGuide \"You got DNA\\nfor helping!\"", screen.Substring(screen.LastIndexOf("scene ")));
			JsonNode user = game.User("Tester");
			Assert.Equal(dna + 1, user["dnas"].AsArray().Count);
			Assert.Empty(user["joined"].AsArray());
			Assert.Equal(1, (int)user["acv"]["acvDailyJoinResearch"]);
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
		}
	}
}
