// Which inventory the full-inventory warning is about; Inventory is the monster inventory.
public enum PopupWarning
{
	MonsterInventory,
	DnaInventory,
	/// <summary>
	/// Shares MonsterInventory's value, so ToString of that value may print either name.
	/// </summary>
	Inventory = MonsterInventory,
}
