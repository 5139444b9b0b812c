// Shop page; Diamond is the Dp page and Energy the Thunder page.
public enum ShopCategory
{
	None,
	Dp,
	Gold,
	Thunder,
	USB,
	/// <summary>
	/// Aliases share values, so ToString on either value may yield either name.
	/// </summary>
	Diamond = Dp,
	Energy = Thunder,
}
