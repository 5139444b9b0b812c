// One reward of a user level up (PopupLevelUpScript).
public class LevelUpRewardData
{
	public int DpCnt;
	public int GoldCnt;
	public int HeartCnt;
	/// <summary>
	/// Unlike the counts, dInfo starts null until a reward sets it.
	/// </summary>
	public DnaInfo dInfo;
}
