// Gacha buttons of the gacha popup.
public enum GachaType
{
	DNA23,
	DNA34,
	Monster,
	MonsterPremium,
	/// <summary>
	/// Each FIVE_ member sits four places after its single-draw member.
	/// </summary>
	FIVE_DNA23,
	FIVE_DNA34,
	FIVE_Monster,
	FIVE_MonsterPremium,
}
