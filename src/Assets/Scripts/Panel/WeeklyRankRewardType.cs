// Weekly PvP rank reward kinds.
public enum WeeklyRankRewardType
{
	/// <summary>
	/// An unset WeeklyRankRewardType field reads as Cash, the first member.
	/// </summary>
	Cash,
	Gold,
	Heart,
	Thunder,
	FreeDNA23,
	FreeDNA34,
	FreeMonster23,
	FreeMonster34,
	Rage,
	Monster,
}
