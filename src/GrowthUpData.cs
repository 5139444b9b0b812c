// Result of a monster upgrade from the server (WWWMonsterUpgrade).
public class GrowthUpData
{
	/// <summary>
	/// Every field defaults to zero until it is set.
	/// </summary>
	public int State;
	public int OldLv;
	public float OldExp;
	public float AddTotalExp;
	public int Gold;
	public int Lucky;
}
