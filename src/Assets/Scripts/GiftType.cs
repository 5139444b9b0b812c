// What a gift message holds.
public enum GiftType
{
	/// <summary>
	/// An unset GiftType field reads as Gold, the first member.
	/// </summary>
	Gold,
	Dp,
	Heart,
	Energy,
	FreeDna23,
	FreeDna34,
	FreeMonster,
	FreeMonster_Premium,
	Rage,
	Monster,
	Dna,
}
