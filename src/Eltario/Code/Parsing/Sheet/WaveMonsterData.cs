// A group of monsters that one wave of a stage sends (ParsingStage).
using System.Collections.Generic;

public class WaveMonsterData
{
	/// <summary>
	/// Strings and the skill list start empty rather than null, so fields a sheet leaves unset are
	/// still safe to read.
	/// </summary>
	public string strDnaType = string.Empty;
	public string strElementType = string.Empty;
	public int iLv;
	public int iCount;
	public int iEnemyIdx;
	public float fStartTime;
	public float fEndTime;
	public float fStartSkillTime;
	public float fCoolTime;
	public bool bBoss;
	public List<NormalSkillInfo> ContainSkill = new List<NormalSkillInfo>();
}
