// Map areas of the stages, parsed by name.
public enum QUESTAREA
{
	/// <summary>
	/// Area names are parsed from text, so renaming one breaks loading stages in that area.
	/// </summary>
	SEOUL,
	TOKYO,
	PARIS,
	CAIRO,
	NEVADA,
	ROME,
	BEIJING,
	WC,
	NEWYORK,
	LA,
	CITY,
	CONIFER,
	JUNGLE,
	NORTH,
	FACTORY,
	TOWN,
	SF,
	SYDNEY,
	LONDON,
}
