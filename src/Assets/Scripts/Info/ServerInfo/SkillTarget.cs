// Where a hero skill effect is placed ("Position" of the skill table), parsed by name.
public enum SkillTarget
{
	/// <summary>
	/// Member names must match the table's Position text exactly or parsing fails.
	/// </summary>
	Hero,
	Target,
	Screen,
}
