// A monster a stage shows before it starts (ParsingStage).
public class ViewMonsterData
{
	public string strDnaType = string.Empty;
	public string strElementType = string.Empty;
	public MONSTERTYPE eType = MONSTERTYPE.NORMAL;
	public int iLv;

	/// <summary>
	/// True only for HERO; the default NORMAL gives false.
	/// </summary>
	public bool IsHero
	{
		get { return MONSTERTYPE.HERO == eType; }
	}

	/// <summary>
	/// Builds a new MonsterInfo from these four fields only; its other fields keep their defaults.
	/// </summary>
	public MonsterInfo Info()
	{
		MonsterInfo info = new MonsterInfo();
		info.strDnaType = strDnaType;
		info.strElement = strElementType;
		info.MonsterType = eType;
		info.Lv = iLv;
		return info;
	}
}
