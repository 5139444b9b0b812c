// Gacha kinds, cast to and from the gacha id; NORMAL is the heart (friend) gacha.
public enum GACHA
{
	TWOTHREEDNA,
	THREEFOURDNA,
	FRIEND,
	MONSTER,
	Monster_Premium,
	HERO,
	/// <summary>
	/// Shares FRIEND's value, so ToString of that value may print either name.
	/// </summary>
	NORMAL = FRIEND,
}
