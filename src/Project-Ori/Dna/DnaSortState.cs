// DNA sort orders; Elemental..Size are the sort buttons (label = name), ELEMENT is the sort code's name of Elemental.
public enum DnaSortState
{
	Elemental,
	Grade,
	Skill,
	Type,
	Size,
	/// <summary>
	/// Shares the value 0 with Elemental, so ToString of that value may print either name.
	/// </summary>
	ELEMENT = Elemental,
}
