// One day of the daily login rewards (ConfigData).
public class DailyRewardData
{
	/// <summary>
	/// The parser sets these fields. An unset row keeps zeros and the first enum member.
	/// </summary>
	public DailyReward eReward;
	public int Day;
	public int Cnt;
}
