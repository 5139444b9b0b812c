// Kind of a quest or PvP reward.
public enum PvpRewardState
{
	/// <summary>
	/// CASH is first, so it is the default value; PvpReward also starts with it.
	/// </summary>
	CASH,
	GOLD,
	HEART,
	DNA,
}
