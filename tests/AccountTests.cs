// J1-J3: a new device registers, the game loads its data and logs in, a new user picks a nickname.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>
/// Each test builds its own GameRun and disposes it at the end of the using block. game.Job runs a
/// named job and returns the text of the screens it showed.
/// </summary>
public class AccountTests
{
	[Fact]
	public void J1_NewDeviceIsRegisteredThenTitle()
	{
		using (GameRun game = new GameRun())
		{
			Assert.Contains("scene Title", game.Job("J1"));
			// Registration must store a non-empty UDID in PlayerPrefs, and the server's device
			// list must contain it.
			string udid = PlayerPrefs.GetString("Udid");
			Assert.NotEqual("", udid);
			Assert.Contains(udid, game.Server()["devices"].AsArray().Select(d => (string)d));
		}
	}

	[Fact]
	public void J2_TitleLoadsEveryTableAndLogsIn()
	{
		using (GameRun game = new GameRun())
		{
			// A new user has no nickname yet, so loading and logging in ends on the NickName
			// scene.
			Assert.Contains("scene NickName", game.Job("J2"));
			DataManager data = Singleton<DataManager>.Instance;
			Assert.True(data.IsLoadComplete);
			Assert.NotNull(data.GetStageInfo(1));
			Assert.NotNull(data.GetMonster("AA", "FF"));
			// An enemy of two DNA letters ("AA") has two stars, as a hero of two has.
			Assert.Equal(STAR.STAR_2, data.GetEnemyMonster(1).Grade);
		}
	}

	[Fact]
	public void J3_NicknameRefusedThenAcceptedAndRemembered()
	{
		using (GameRun game = new GameRun())
		{
			string screens = game.Job("J3");
			int empty = screens.IndexOf("Please enter a valid nickname.");
			int shortName = screens.IndexOf("The nickname is too short.");
			int prohibited = screens.IndexOf("This nickname cannot be used.");
			int taken = screens.IndexOf("This nickname is already taken.");
			// All four refusals must appear, in this order: empty, too short, prohibited, then
			// taken.
			Assert.True(0 <= empty && empty < shortName && shortName < prohibited && prohibited < taken);
			var user = game.User("Tester");
			// The last screen must be the main menu, showing the name, gold and cash from the
			// server's record for the user.
			string menu = Last(screens);
			Assert.StartsWith("scene MainMenu", menu);
			Assert.Contains("Name \"Tester\"", menu);
			Assert.Contains("NumGold \"" + (int)user["gold"] + "\"", menu);
			Assert.Contains("NumDiamond \"" + (int)user["cash"] + "\"", menu);

			// After a restart, the same job goes straight to the main menu. The server must also
			// hold exactly one user named "Tester".
			game.Restart();
			string second = game.Job("J2");
			Assert.Contains("scene MainMenu", second);
			Assert.Contains("Name \"Tester\"", second);
			Assert.Single(game.Server()["users"].AsArray(), u => (string)u["nickname"] == "Tester");
		}
	}
}
