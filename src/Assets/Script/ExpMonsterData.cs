// Experience a monster gained in a game, before and after (PopupExpScript).
public class ExpMonsterData
{
	public int iId;
	public int iLv;
	/// <summary>
	/// Compare iOldLv with iLv to see whether the game raised the level.
	/// </summary>
	public int iOldLv;
	public int iOldExp;
	public int iExp;
}
