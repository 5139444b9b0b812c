// Free charge kinds; Cash is the other name of Dp.
public enum FreeChargeType
{
	Dp,
	Dna,
	Gacha,
	/// <summary>
	/// Shares Dp's value, so ToString of that value may print either name.
	/// </summary>
	Cash = Dp,
}
