// One enemy-side monster waiting to be spawned in battle (ControlBattleScript).
using System.Collections.Generic;

public class InGameMosnterData
{
	public string strDnaType = string.Empty;
	public string strElement = string.Empty;
	public bool bHero;
	public bool bBoss;
	public bool bEnemy;
	public int iLv;
	public int iEnemyIdx;
	public float fTime;
	public float StartCoolTime;
	public float fCoolTime;
	public float fSize;
	/// <summary>
	/// Starts as an empty list, so skills can be added without a null check.
	/// </summary>
	public List<NormalSkillInfo> ContainSkill = new List<NormalSkillInfo>();
}
