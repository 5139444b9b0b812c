// How a hero skill's damage is counted, parsed by name.
public enum SkillAttackType
{
	/// <summary>
	/// Names are parsed, so renaming a member breaks matching of that attack type.
	/// </summary>
	Normal,
	Fix,
	Hp,
}
