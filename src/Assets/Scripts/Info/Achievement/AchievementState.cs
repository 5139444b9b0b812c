// State of an achievement; Complete is the other name of BonusGet (reward taken).
public enum AchievementState
{
	/// <summary>
	/// Complete shares BonusGet's value, so a switch may list only one of the two.
	/// </summary>
	None,
	Clear,
	ViewClear,
	BonusGet,
	Complete = BonusGet,
}
