// Items of an event package; Diamond and DIAMOND are other names of CASH.
public enum EventPackageItemType
{
	CASH,
	GOLD,
	COSTUME,
	FREEDNA2_3,
	FREEDNA3_4,
	FREEMONSTER,
	FREEMONSTER_PREMIUM,
	/// <summary>
	/// Both aliases share CASH's value 0; ToString of that value may print any of the three names.
	/// </summary>
	Diamond = CASH,
	DIAMOND = CASH,
}
