// Which inventory is bought or shown.
public enum InventoryState
{
	/// <summary>
	/// Monster is 0, so an unset InventoryState means the monster inventory.
	/// </summary>
	Monster,
	Dna,
}
