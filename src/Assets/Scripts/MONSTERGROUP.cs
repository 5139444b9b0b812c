// Which owned monsters a list shows.
public enum MONSTERGROUP
{
	/// <summary>
	/// ALL is 0, so a MONSTERGROUP field never assigned shows every monster.
	/// </summary>
	ALL,
	HERO,
	MONSTER,
}
