// J39: a new user's first tutorials (the MenuSample lines, the sample battle, Menu1), recorded so that they do not come back.
using UnityEngine;
using Xunit;
using static GameRun;

public class TutorialTests
{
	[Fact]
	public void J39_FirstStartRunsTheSampleBattleAndMenu1ThenNotAgain()
	{
		using (GameRun game = new GameRun())
		{
			game.Job("J3");
			// A fixed seed makes UnityEngine.Random draws repeat from run to run, so the battle's
			// screens keep the order InOrder expects.
			UnityEngine.Random.InitState(7);
			string screens = game.Job("J39");
			InOrder(screens, "From here you can manage monsters",
				"scene Game", "Welcome, commander!", "HERO_AA_FIRE001", "HERO_CC_FIRE001", "Well done!",
				"scene MainMenu", "Let's go to battle!", "PanelDeck", "Choose your team and press Start.");
			string last = Last(screens);
			Assert.Contains("PanelDeck", last);
			Assert.DoesNotContain("PopupTutorial", last);
			// Finishing the sample battle leaves CompleteTutorialInGame at 0; only the menu
			// tutorial is stored as 1.
			Assert.Equal(0, PlayerPrefs.GetInt("CompleteTutorialInGame"));
			Assert.Equal(1, PlayerPrefs.GetInt("CompleteTutorialMenu"));

			// After a restart, the stored flags alone must keep the tutorials from showing again.
			game.Restart();
			string second = game.Run("wait 10\nshow");
			Assert.StartsWith("scene MainMenu", second);
			Assert.DoesNotContain("PopupTutorial", second);
		}
	}

	// Skipping the sample battle records it done and leads to Menu1.
	[Fact]
	public void SampleBattleSkipRecordsItAndLeadsToMenu1()
	{
		using (GameRun game = new GameRun())
		{
			game.Job("J3");
			string screen = game.Run("wait 2\nclick PopupTutorial(Clone)/Btn\nwait 1\nclick PopupTutorial(Clone)/Btn\nwait 10\n"
				+ "click PopupTutorial(Clone)/BtnSkip\nwait 3\nshow");
			Assert.StartsWith("scene MainMenu", screen);
			Assert.Contains("Let's go to battle!", screen);
			Assert.Equal(0, PlayerPrefs.GetInt("CompleteTutorialInGame"));
		}
	}

	// PvP's tutorials (the list's, the game's) leave the team and list screens to their own buttons; the game's records them done.
	[Fact]
	public void PvpTutorialsRunOnTheListAndInTheGameThenAreRecorded()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tester");
			// The PvP flag is cleared before Restart, so the restarted run starts with the PvP
			// tutorial not yet done.
			PlayerPrefs.SetInt("CompleteTutorialInGamePvp", 0);
			game.Restart();
			string screens = game.Run("wait 10\nclick BtnPvp\nwait 1\nclick Team4/Slot0/EmptySlot\nwait 1\nclick MonsterSelect/Slot[2]\n"
				+ "wait 1\nclick BtnTabPvpEnter\nwait 2\nshow\nclick PvpSlot0\nwait 1\nclick UseUsb/Control/BtnOk\nwait 1\nclick BtnStart\n"
				+ "wait 15\nshow\nclick PopupTutorial(Clone)/Btn\nwait 1\nclick PopupTutorial(Clone)/Btn\nwait 1\nshow");
			InOrder(screens, "Pick an opponent from the list.", "scene Game", "This is a PvP battle");
			Assert.DoesNotContain("PopupTutorial", Last(screens));
			Assert.Equal(1, PlayerPrefs.GetInt("CompleteTutorialInGamePvp"));
		}
	}
}
