// The start's control surface: boots the game against a server and runs the player's commands (wait, click, type, key, show, quit).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using UnityEngine;

public static class Start
{
	public const string DefaultServer = "http://127.0.0.1:5858/";

	public static bool Quit { get; private set; }

	// The game's time since the first boot, on the wall clock of that boot: the clock of a server stand-in run here.
	static readonly DateTime clockStart = DateTime.UtcNow;
	static double clockBefore;

	// Picks the server (the given URL, else GAME_SERVER_URL, else one answering on the default port,
	// else the stand-in started here), points the game at it and loads the first scene.
	public static string Boot(string prefsDir, string serverUrl, string stateFile = null)
	{
		clockBefore += Time.realtimeSinceStartup;
		Engine.Reset();
		GameServer.Clock = () => clockStart.AddSeconds(clockBefore + Time.realtimeSinceStartup);
		Quit = false;
		string url = serverUrl ?? Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (url == null)
		{
			url = Answers(DefaultServer) ? DefaultServer : StartServer(stateFile);
		}
		if (!url.EndsWith("/"))
		{
			url += "/";
		}
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
		Directory.CreateDirectory(prefsDir);
		Engine.PrefsPath = Path.Combine(prefsDir, "PlayerPrefs.txt");
		Scenes.Install();
		Engine.LoadScene("Splash");
		Engine.Step();
		return url;
	}

	static bool Answers(string url)
	{
		try
		{
			using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
			{
				return client.GetAsync(url + "launcher/base.txt").Result.IsSuccessStatusCode;
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	static string StartServer(string stateFile)
	{
		try
		{
			return GameServer.Start(5858, stateFile);
		}
		catch (Exception)
		{
			return GameServer.Start(0, stateFile);
		}
	}

	// Runs the command lines and returns what they printed.
	public static string Run(string commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string raw in commands.Split('\n'))
		{
			string line = raw.Trim();
			if (Quit || line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			int space = line.IndexOf(' ');
			string verb = space < 0 ? line : line.Substring(0, space);
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			try
			{
				Command(verb, rest, output);
			}
			catch (Exception e)
			{
				output.AppendLine(line + ": " + e.Message);
			}
		}
		return output.ToString();
	}

	static void Command(string verb, string rest, StringBuilder output)
	{
		switch (verb)
		{
			case "wait":
				Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "click":
				Click(rest, output);
				break;
			case "type":
				TypeText(rest, output);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Engine.Step();
				break;
			case "show":
				Show(output);
				break;
			case "quit":
				Quit = true;
				break;
			default:
				output.AppendLine("unknown command: " + verb);
				break;
		}
	}

	// A tap: the object's UIEventTrigger.onClick and OnClick run (unless its collider is switched off), then a frame.
	static void Click(string path, StringBuilder output)
	{
		GameObject go = FindActive(path, true);
		if ((object)go == null)
		{
			output.AppendLine("click " + path + ": no such active object");
			return;
		}
		BoxCollider[] colliders = go.GetComponents<BoxCollider>();
		if (colliders.Length > 0 && colliders.All(c => !c.enabled))
		{
			output.AppendLine("click " + path + ": does not take taps now");
			return;
		}
		try
		{
			foreach (UIEventTrigger trigger in go.GetComponents<UIEventTrigger>())
			{
				if (trigger.enabled)
				{
					EventDelegate.Execute(trigger.onClick);
				}
			}
			go.SendMessage("OnClick");
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		Engine.Step();
	}

	static void TypeText(string rest, StringBuilder output)
	{
		string path = rest;
		string text = "";
		GameObject go = null;
		for (int space = rest.IndexOf(' '); (object)go == null && space > 0; space = rest.IndexOf(' ', space + 1))
		{
			path = rest.Substring(0, space);
			text = rest.Substring(space + 1);
			go = FindActive(path, false);
		}
		UIInput input = (object)go == null ? null : go.GetComponents<UIInput>().FirstOrDefault();
		if (input == null)
		{
			output.AppendLine("type " + rest + ": no active input there");
			return;
		}
		input.value = text;
	}

	// The active object at a '/' path: from a root when the path starts with '/', else the names of the object
	// and of some of its parents, in order. The first in tree order; for a tap, one with click handlers comes first.
	// A path ending in "[n]" takes the n-th (from 0) of the active objects there, in tree order.
	static GameObject FindActive(string path, bool tap)
	{
		int index = -1;
		if (path.EndsWith("]") && path.LastIndexOf('[') > 0)
		{
			index = int.Parse(path.Substring(path.LastIndexOf('[') + 1).TrimEnd(']'));
			path = path.Substring(0, path.LastIndexOf('['));
		}
		string[] names = path.Trim('/').Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in Engine.RootObjects)
		{
			Collect(root, names, path.StartsWith("/"), found);
		}
		if (index >= 0)
		{
			return index < found.Count ? found[index] : null;
		}
		GameObject handled = found.FirstOrDefault(go => go.GetComponents<UIEventTrigger>().Any(t => t.onClick != null && t.onClick.Count > 0));
		return tap && (object)handled != null ? handled : found.FirstOrDefault();
	}

	static void Collect(GameObject go, string[] names, bool fromRoot, List<GameObject> found)
	{
		if (!go.activeInHierarchy)
		{
			return;
		}
		int i = names.Length - 1;
		for (Transform t = go.transform; (object)t != null && i >= 0; t = t.parent)
		{
			if (t.name == names[i])
			{
				i--;
			}
			else if (fromRoot || (object)t == go.transform)
			{
				break;
			}
		}
		if (i < 0 && (!fromRoot || Depth(go) == names.Length - 1))
		{
			found.Add(go);
		}
		for (int c = 0; c < go.transform.childCount; c++)
		{
			Collect(go.transform.GetChild(c).gameObject, names, fromRoot, found);
		}
	}

	static int Depth(GameObject go)
	{
		int depth = 0;
		for (Transform t = go.transform.parent; (object)t != null; t = t.parent)
		{
			depth++;
		}
		return depth;
	}

	// The screen as a player reads it: the scene's active objects, indented, with the text of their labels and inputs.
	static void Show(StringBuilder output)
	{
		output.AppendLine("scene " + Engine.CurrentScene);
		foreach (GameObject root in Engine.RootObjects)
		{
			ShowTree(root, 1, output);
		}
	}

	static void ShowTree(GameObject go, int depth, StringBuilder output)
	{
		if (!go.activeInHierarchy)
		{
			return;
		}
		StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
		foreach (UILabel label in go.GetComponents<UILabel>().Where(l => l.enabled))
		{
			line.Append(" \"").Append(OneLine(label.text)).Append('"');
		}
		foreach (UnityEngine.UI.Text text in go.GetComponents<UnityEngine.UI.Text>().Where(l => l.enabled))
		{
			line.Append(" \"").Append(OneLine(text.text)).Append('"');
		}
		foreach (UIInput input in go.GetComponents<UIInput>())
		{
			line.Append(" [").Append(OneLine(input.value)).Append(']');
		}
		output.AppendLine(line.ToString());
		for (int c = 0; c < go.transform.childCount; c++)
		{
			ShowTree(go.transform.GetChild(c).gameObject, depth + 1, output);
		}
	}

	static string OneLine(string text)
	{
		return (text ?? "").Replace("\r", "").Replace("\n", "\\n");
	}
}
