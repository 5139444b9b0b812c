// Stand-in for the UnbiasedTime plug-in: the device clock is trusted.
using System;

public class UnbiasedTime
{
	public static UnbiasedTime Instance { get; } = new UnbiasedTime();

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
