// The PvP opponent of the current game (WWWPvpStart).
using System.Collections.Generic;

public class PvpUserInfo
{
	public int iId;
	public string strNickName = string.Empty;
	public int Lv;
	public int GeneratorLv;
	public int MpGenerator;
	public int PvpWin;
	public int PvpLose;
	public int[] ArrMachineLv = new int[] { -1, -1, -1, -1, -1, -1 };
	public List<PvpDeckInfo> ListDeck = new List<PvpDeckInfo>();
}
