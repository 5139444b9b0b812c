// Stage modes, parsed and sent by name.
public enum STAGEMODE
{
	/// <summary>
	/// Member names are the text that is parsed and sent, so renaming one breaks both.
	/// </summary>
	Normal,
	Expect,
	LimitHero,
	LimitNormal,
	TimeAttack,
	TimeDefense,
}
