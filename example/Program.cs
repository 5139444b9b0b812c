// The start: plays Unity's part for the game's scripts. Options: --server URL, --prefs DIR, --state FILE, --script FILE (or a bare path).
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string server = null;
		string prefs = Path.Combine(AppContext.BaseDirectory, "prefs");
		string state = Path.Combine(AppContext.BaseDirectory, "server-state.json");
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--server" && i + 1 < args.Length)
			{
				server = args[++i];
			}
			else if (args[i] == "--prefs" && i + 1 < args.Length)
			{
				prefs = args[++i];
			}
			else if (args[i] == "--state" && i + 1 < args.Length)
			{
				state = args[++i];
			}
			else if (args[i] == "--script" && i + 1 < args.Length)
			{
				script = args[++i];
			}
			else
			{
				script = args[i];
			}
		}
		Console.WriteLine("server " + Start.Boot(prefs, server, state));
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!Start.Quit && (line = input.ReadLine()) != null)
		{
			Console.Write(Start.Run(line));
		}
	}
}
