// Why the monster select popup is open.
public enum MonsterSelectState
{
	/// <summary>
	/// None is 0, so a popup opened without setting a reason reads as None.
	/// </summary>
	None,
	Add,
	Change,
	LeaderChange,
	Material,
	Upgrade,
}
