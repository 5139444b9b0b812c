// One row of the user level table (ParsingLevel).
public class LevelData
{
	public int iLevel;
	public int TotalExp;
	public int Cost;
	public int Friend;
	/// <summary>
	/// Stamina cap for this level. ControlUserInfo.MaxLife and RemainThunder read it.
	/// </summary>
	public int Thunder;
	public int Mp;
	public int Rewardgold;
	public int Rewardcash;
	public int Rewardheart;
	public DnaInfo RewardDna;
}
