// The start: plays Unity's part (not yet written).
public static class Program
{
	public static void Main(string[] args)
	{
	}
}
