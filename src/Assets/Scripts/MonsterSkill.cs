// Monster skills, parsed and shown by name; DRAIN..PARRING is the picture book list.
public enum MonsterSkill
{
	/// <summary>
	/// The picture book list runs from DRAIN to PARRING, so these two mark its ends.
	/// </summary>
	DRAIN,
	UNEXPECTED,
	MANASOUL,
	DOOM,
	BERSERK,
	ROAR,
	HEAL,
	QUICK,
	IRONSKIN,
	RAGE,
	DIAMONDSKIN,
	SPLASH,
	SPINACH,
	FROST,
	PARRING,
}
