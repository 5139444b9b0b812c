// Targets of a hero skill, parsed by name.
public enum TargetType
{
	/// <summary>
	/// Names are parsed as written, so the lowercase members must keep their exact spelling.
	/// </summary>
	Normal,
	my,
	ally,
	allynormal,
	allynotme,
	enemy,
	enemynormal,
	all,
	allnotme,
}
