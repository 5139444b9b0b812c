// Unlock messages shown on level up, parsed by name.
public enum LevelUpMessageState
{
	/// <summary>
	/// Members are parsed by name, so renaming one breaks any data that names it.
	/// </summary>
	Creaturegate,
	PurchaseCreaturegate,
	Cuefactory,
	Manasupply,
	PVP,
}
