// What a monster is shown as; MONSTER is the older name of NORMAL.
public enum MONSTERTYPE
{
	/// <summary>
	/// MONSTER shares NORMAL's value, so ToString on it is not guaranteed to give "NORMAL".
	/// </summary>
	NORMAL,
	HERO,
	ENEMY,
	DNA,
	MONSTER = NORMAL,
}
