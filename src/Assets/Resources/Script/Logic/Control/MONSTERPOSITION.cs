// Lane of a monster, parsed by name.
public enum MONSTERPOSITION
{
	/// <summary>
	/// Parsed by name, so renaming a member breaks parsing.
	/// </summary>
	UP,
	MD,
	DN,
}
