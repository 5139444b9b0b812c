// Achievement tabs, parsed by name.
public enum AchievementCategory
{
	/// <summary>
	/// Renaming a member breaks any data that spells the old name.
	/// </summary>
	STORY,
	DAILY,
	BATTLE,
	MONSTER,
}
