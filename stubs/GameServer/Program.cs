// Stand-in for the game's server (not yet written).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
