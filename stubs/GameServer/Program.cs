// Stand-in for the game's server, run on its own: `dotnet run --project stubs/GameServer [port] [state file]` (port 5858 by default) until killed.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 5858;
		string url = GameServer.Start(port, args.Length > 1 ? args[1] : null);
		Console.WriteLine("Game server at " + url);
		Thread.Sleep(Timeout.Infinite);
	}
}
