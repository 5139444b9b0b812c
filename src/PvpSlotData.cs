// One opponent of the PvP list (WWWPvpList).
public class PvpSlotData
{
	public int UserId;
	/// <summary>
	/// Strings start empty rather than null, so a field left unset reads as empty.
	/// </summary>
	public string NickName = string.Empty;
	public int Lv;
	public int Rating;
	public int WinCount;
	public int LoseCount;
	public int Straight;
	public int Difficulty;
	public int HeroLv;
	public string Type = string.Empty;
	public string Element = string.Empty;
}
