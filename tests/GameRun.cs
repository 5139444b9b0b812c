// Runs the game from the start as a player does: the README's lines for a job, against the server stand-in on a
// free loopback port with a state file of its own, and PlayerPrefs in a folder of their own.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Only one GameRun can work at a time. The server and the engine are static, and a new GameRun
/// stops the server of any earlier one. The assembly attribute makes the tests run one after
/// another.
/// </summary>
public sealed class GameRun : IDisposable
{
	/// <summary>
	/// Each run gets its own folder, kept apart by a Guid. It holds the server's state.json and the
	/// PlayerPrefs folder.
	/// </summary>
	readonly string m_sDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly string m_sUrl;

	public GameRun()
	{
		// Stopped before starting, so a server left running by an earlier run cannot answer this
		// run's game.
		GameServer.Stop();
		Directory.CreateDirectory(m_sDir);
		// Port 0 lets the server pick a free port. The returned URL carries the real port, which
		// ChangeUser reuses.
		m_sUrl = GameServer.Start(0, Path.Combine(m_sDir, "state.json"));
		Restart();
	}

	// A start of the same device again: the same PlayerPrefs and server; the app's statics start afresh.
	public void Restart()
	{
		// Cleared before Boot, so the new start does not keep the login flag of the one before.
		ConstData.m_bLogin = false;
		Start.Boot(Path.Combine(m_sDir, "prefs"), m_sUrl);
	}

	// A new user named so, on a device whose player has finished the tutorials (J39), in MainMenu.
	public string NewPlayer(string nickname)
	{
		Run("wait 10\ntype PopupNickName/Input " + nickname + "\nclick PopupNickName/BtnOk\nwait 8");
		// The tutorial flags are saved, then the game is started again so the new start reads
		// them.
		PlayerPrefs.SetInt("CompleteTutorialInGame", 100);
		PlayerPrefs.SetInt("CompleteTutorialMenu", 100);
		PlayerPrefs.SetInt("CompleteTutorialInGamePvp", 1);
		PlayerPrefs.Save();
		Restart();
		return Run("wait 10\nshow");
	}

	public string Run(string lines)
	{
		return Start.Run(lines);
	}

	// Runs the lines the README gives for a job.
	public string Job(string id)
	{
		return Run(Block(id));
	}

	// The lines the README gives for a job: the code block after its heading "### <id> ...".
	public static string Block(string id)
	{
		string[] readme = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "README.md"));
		// The trailing space after the id keeps "J1" from matching a "### J10" heading.
		int at = Array.FindIndex(readme, l => l.StartsWith("### " + id + " "));
		Assert.True(at >= 0, "README has no job " + id);
		// Takes the first fenced block after the heading, without its fence lines.
		int from = Array.FindIndex(readme, at, l => l.StartsWith("```")) + 1;
		int to = Array.FindIndex(readme, from, l => l.StartsWith("```"));
		return string.Join("\n", readme.Skip(from).Take(to - from));
	}

	// The screens in this order in what the lines printed.
	public static void InOrder(string screens, params string[] marks)
	{
		int at = 0;
		foreach (string mark in marks)
		{
			// Each search starts where the previous mark was found, not after it. Two marks may
			// therefore match at the same place.
			at = screens.IndexOf(mark, at);
			Assert.True(at >= 0, "missing, or out of order: " + mark);
		}
	}

	// The last screen the lines printed.
	public static string Last(string screens)
	{
		// Output with no "scene " in it throws, because LastIndexOf gives -1.
		return screens.Substring(screens.LastIndexOf("scene "));
	}

	// The ids of a list of the server's items.
	public static int[] Ids(JsonNode list)
	{
		return list.AsArray().Select(x => (int)x["id"]).ToArray();
	}

	// What the server holds: its state file.
	public JsonNode Server()
	{
		// Read afresh on every call.
		return JsonNode.Parse(File.ReadAllText(Path.Combine(m_sDir, "state.json")));
	}

	public JsonNode User(string nickname)
	{
		return Server()["users"].AsArray().First(u => (string)u["nickname"] == nickname);
	}

	// Changes what the server holds for the user (the server stopped meanwhile), then starts the device again: the game logs in anew.
	public void ChangeUser(string nickname, Action<JsonNode> change)
	{
		string file = Path.Combine(m_sDir, "state.json");
		// The server is not running while its file is rewritten. It comes back on the same port,
		// so the URL the game was booted with still holds.
		GameServer.Stop();
		JsonNode state = JsonNode.Parse(File.ReadAllText(file));
		change(state["users"].AsArray().First(u => (string)u["nickname"] == nickname));
		File.WriteAllText(file, state.ToJsonString());
		GameServer.Start(new Uri(m_sUrl).Port, file);
		Restart();
		// Gives the restarted game time to log in again.
		Run("wait 10");
	}

	public void Dispose()
	{
		GameServer.Stop();
		UnityEngine.Engine.Reset();
		try
		{
			// A folder that cannot be deleted is left behind rather than failing the test.
			Directory.Delete(m_sDir, true);
		}
		catch (IOException)
		{
		}
	}
}
