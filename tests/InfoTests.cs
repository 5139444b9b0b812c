// J31-J38: mailbox gifts, achievements, the assistant's quests, tips, the daily login bonus, notices, help, settings and profile.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static GameRun;

public class InfoTests
{
	[Fact]
	public void J31_GiftsReceivedOneThenAll()
	{
		using (GameRun game = new GameRun())
		{
			// A new player starts with three gifts waiting.
			game.NewPlayer("Mailer");
			var before = game.User("Mailer");
			Assert.Equal(3, before["gifts"].AsArray().Count);
			string screens = game.Job("J31");
			// The mailbox counter shows the three gifts against its limit of 100.
			Assert.Contains("txtContent \"3/100\"", screens);
			Assert.Contains("Gold received!", screens);
			Assert.Contains("There are no messages.", screens);
			var user = game.User("Mailer");
			// Once one gift and then all are received, the list is empty. The totals rise by 1000
			// gold, 10 diamonds (cash) and 10 hearts, and the menu shows the new gold.
			Assert.Empty(user["gifts"].AsArray());
			Assert.Equal((int)before["gold"] + 1000, (int)user["gold"]);
			Assert.Equal((int)before["cash"] + 10, (int)user["cash"]);
			Assert.Equal((int)before["heart"] + 10, (int)user["heart"]);
			Assert.Contains("NumGold \"" + (int)user["gold"] + "\"", Last(screens));

			// Nothing left: the message says so and nothing is sent.
			Assert.Contains("There are no gifts.", game.Run("click BtnAllReceive\nwait 1\nshow"));
			// With the list empty, gold stays where it was after the receives.
			Assert.Equal((int)user["gold"], (int)game.User("Mailer")["gold"]);
		}
	}

	[Fact]
	public void J32_ReachedAchievementRewardedOthersRefused()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Achiever");
			int gold = (int)game.User("Achiever")["gold"];
			string screens = game.Job("J32");
			Assert.Contains("Daily Battles", screens);
			// The daily-battles count reads full (10/10), and reaching it is what lets its reward
			// be taken.
			Assert.Contains("txtCount \"10/10\"", screens);
			Assert.Contains("This achievement is\\nnot completed yet.", screens);
			Assert.Contains("txtTitle \"Treasure Hunter\"", Last(screens));
			var user = game.User("Achiever");
			// Only achievement 11 is recorded as done, and gold rises by exactly its 500.
			Assert.Equal(new[] { 11 }, user["achievementsDone"].AsArray().Select(a => (int)a));
			Assert.Equal(gold + 500, (int)user["gold"]);
		}
	}

	[Fact]
	public void J33_QuestsEndedByTheirStateAndByTheMachinesCheckAreRewarded()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Quester");
			var before = game.User("Quester");
			string screens = game.Job("J33");
			// Two quests end in turn, one by what the player did in the shop and one by a gate
			// upgrade, each followed by its reward line.
			InOrder(screens, "Take a look at the shop.", "Nice shopping! Take your reward.", "Upgrade your first creature gate.", "Your gate got stronger! Take your reward.");
			string last = Last(screens);
			Assert.Contains("txtTitle \"First Battle\"", last);
			Assert.Contains("Label \"Accept\"", last);
			var user = game.User("Quester");
			// Three steps are done, machine "0" has reached level 1, and hearts have risen by 10.
			// The last screen already offers the next quest, First Battle.
			Assert.Equal(3, (int)user["questProgress"]);
			Assert.Equal(1, (int)user["machines"]["0"]);
			Assert.Equal((int)before["heart"] + 10, (int)user["heart"]);
		}
	}

	[Fact]
	public void J33_LastQuestRewardedThenTheAssistantStandsBy()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Finisher");
			// Progress is set to 54 on the server, so the lines below end the quest at that step.
			game.ChangeUser("Finisher", u => u["questProgress"] = 54);
			int cash = (int)game.User("Finisher")["cash"];
			string screens = game.Run("click ControlAssist\nwait 2\nclick BtnBack\nwait 1\nclick BtnRt0\nwait 1\nclick PanelInventory/BtnDna\nwait 1\nclick PanelInventory/BtnSell\nwait 1\n"
				+ "click PanelDnaSell/Slot[3]\nclick PanelDnaSell/BtnSell\nwait 1\nclick PanelException/BtnOk\nwait 2\nclick Message(Clone)/BtnOk\nkey Escape\nwait 1\nkey Escape\nwait 1\n"
				+ "click ControlAssist\nwait 2\nshow\nclick BtnBack\nwait 3\nclick ControlAssist\nwait 2\nshow");
			// The first show holds the final quest's reward line. Last takes the text from the
			// final "scene ", which is the second show, where the assistant has no quest left.
			Assert.Contains("txtGuide \"See you tomorrow! Take your reward.\"", screens);
			Assert.Contains("txtGuide \"There is no quest right now.\\nCome back later!\"", Last(screens));
			// Ending the quest moves progress from 54 to 55 and adds 5 diamonds.
			Assert.Equal(55, (int)game.User("Finisher")["questProgress"]);
			Assert.Equal(cash + 5, (int)game.User("Finisher")["cash"]);
		}
	}

	[Fact]
	public void J34_TipGivesDiamondsOnlyWhileAllowed()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tipper");
			int cash = (int)game.User("Tipper")["cash"];
			// In the first run, with a fresh folder and server, the tip gives 1 diamond and stores
			// tipDia 1.
			Assert.Contains("You got 1 Diamonds!", game.Job("J34"));
			Assert.Equal(cash + 1, (int)game.User("Tipper")["cash"]);
			Assert.Equal(1, (int)game.User("Tipper")["tipDia"]);
		}
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Tipper");
			int cash = (int)game.User("Tipper")["cash"];
			// TipDia is raised to 16 only in the client's memory. The tip then shows just OK, no
			// diamonds are given, and the server's tipDia stays 0.
			Singleton<GameManager>.Instance.ControlUser.TipDia = 16;
			string screens = game.Job("J34");
			Assert.Contains("Label \"OK\"", screens);
			Assert.DoesNotContain("Diamonds!", screens);
			Assert.Equal(cash, (int)game.User("Tipper")["cash"]);
			Assert.Equal(0, (int)game.User("Tipper")["tipDia"]);
		}
	}

	[Fact]
	public void J35_LoginRewardOncePerDay()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Daily");
			int energy = (int)game.User("Daily")["energy"];
			// ChangeUser restarts the device, so the login that follows sees a last login one day
			// back.
			game.ChangeUser("Daily", u => u["lastLogin"] = DateTime.UtcNow.AddDays(-1));
			string screens = game.Job("J35");
			Assert.Contains("txtTitle \"Welcome Gifts\"", screens);
			Assert.DoesNotContain("DailyEvent", Last(screens));
			var user = game.User("Daily");
			// The welcome gift adds 10 energy and moves the login day to 2. The final screen must
			// have no DailyEvent left open.
			Assert.Equal(energy + 10, (int)user["energy"]);
			Assert.Equal(2, (int)user["loginEventDay"]);

			// The same day again: no popup, nothing given.
			game.Restart();
			game.Run("wait 10");
			Assert.DoesNotContain("DailyEvent", game.Run("show"));
			Assert.Equal(energy + 10, (int)game.User("Daily")["energy"]);
		}
	}

	[Fact]
	public void J36_NoticesByTabInTheUsersLanguage()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Reader");
			// Splitting on "scene " leaves the text before the first screen at index 0, so the
			// screens J36 printed start at index 1.
			string[] screens = game.Job("J36").Split("scene ");
			Assert.Contains("Welcome, commanders!", screens[1]);
			Assert.Contains("Update 1.1", screens[1]);
			// The first tab shows English notices only, and the second shows the other tab's
			// notice without the first tab's update. The third screen shows a notice's full text.
			Assert.DoesNotContain("지휘관", screens[1]);
			Assert.Contains("Double gold weekend", screens[2]);
			Assert.DoesNotContain("Update 1.1", screens[2]);
			Assert.Contains("txtContent \"Every stage gives double gold this weekend.\"", screens[3]);
		}
	}

	[Fact]
	public void J37_HelpTopicOpensItsGuide()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Helped");
			string screen = game.Job("J37");
			// The guide opened is the Team topic's, and no other topic's title appears.
			Assert.Contains("txtTitle \"Team\"", screen);
			Assert.Contains("Guide \"Monsters are made from DNA.", screen);
			Assert.DoesNotContain("Upgrading Monsters", screen);
		}
	}

	[Fact]
	public void J38_SettingsKeptLanguageSwitchedPagesMailAndProfile()
	{
		using (GameRun game = new GameRun())
		{
			game.NewPlayer("Setter");
			TextWriter stderr = Console.Error;
			StringWriter log = new StringWriter();
			// Console.Error is captured because the web view and mail stubs write to it. The
			// finally block restores it even when the job throws.
			Console.SetError(log);
			string[] screens;
			try
			{
				screens = game.Job("J38").Split("scene ");
			}
			finally
			{
				Console.SetError(stderr);
			}
			// The language switch takes effect at once: both the language label and the help
			// button read in Japanese.
			Assert.Contains("txtLanguage \"日本語\"", screens[1]);
			Assert.Contains("BtnRt0Name \"ヘルプ\"", screens[1]);
			Assert.Contains("BtnForum", screens[2]);
			Assert.Contains("txtName \"Setter\"", screens[3]);
			Assert.Contains("txtUserLvNum \"LV 1\"", screens[3]);
			// Each page opened and the mail composed must have been written to the captured error
			// stream.
			Assert.Contains("[web view] http://studio.example/en/terms-of-use", log.ToString());
			Assert.Contains("[web view] http://studio.example/en/privacy-policy/MB", log.ToString());
			Assert.Contains("[web view] https://forum.example", log.ToString());
			Assert.Contains("[mail] to help@studio.example", log.ToString());

			// Restart keeps the prefs folder, so music, sound effects and push stay off and
			// Japanese stays chosen after a fresh boot.
			game.Restart();
			game.Run("wait 10");
			Assert.False(Singleton<SoundManager>.Instance.OptionBgm);
			Assert.False(Singleton<SoundManager>.Instance.OptionEffect);
			Assert.False(Singleton<GameManager>.Instance.OptionPush);
			Assert.Equal(LanguageCode.JA, Language.CurrentLanguage());
		}
	}
}
