// Steps of the monster upgrade animation.
public enum MonsterUpgradeState
{
	/// <summary>
	/// None is 0, the value before the animation's first step is set.
	/// </summary>
	None,
	GageUp,
	Effect,
	Pause,
}
