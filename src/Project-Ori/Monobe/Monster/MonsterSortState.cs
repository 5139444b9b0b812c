// Monster sort orders; Elemental..Size are the sort buttons (label = name), ELEMENT is the sort code's name of Elemental.
public enum MonsterSortState
{
	Elemental,
	Grade,
	LEVEL,
	Hero,
	General,
	Hp,
	Attack,
	Defense,
	Cost,
	Skill,
	Size,
	DNA,
	/// <summary>
	/// Shares the value 0 with Elemental, so ToString of that value may print either name.
	/// </summary>
	ELEMENT = Elemental,
}
