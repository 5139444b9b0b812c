// Game-centre achievements, in the order of the achievement id list.
public enum GamecenterAchievement
{
	Research,
	JoinResearch,
	PurchaseAssist,
	Gacha,
	HaveHero,
	/// <summary>
	/// AchievementNum bounds the report loop and must stay last; each member's value indexes the id
	/// list, so reordering shifts ids.
	/// </summary>
	AchievementNum,
}
