// Help tabs, parsed by name; the value is the tab index.
public enum EtcHelpCategory
{
	/// <summary>
	/// The value is the tab index, so reordering moves tabs. CategoryDna is tab 0.
	/// </summary>
	CategoryDna,
	CategoryMonster,
	CategoryShop,
	CategoryBattle,
	CategoryEtc,
}
