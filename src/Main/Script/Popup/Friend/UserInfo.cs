/*
 * UserInfo keeps a user's profile and PvP record. GetHelperInfo copies the id, levels, nickname,
 * hero type, element, update time and friend flag into a HelperInfo; PvP counts and score are not
 * copied. HelperInfo resolves its hero through DataManager, asks the helper manager about
 * friendship, and formats how long ago the user was seen.
 */
using System;

public class UserInfo
{
	public int iId = -1;
    public string strNickName = string.Empty;
    /// <summary>
    /// Both classes stamp the local time at construction until a real value is assigned.
    /// </summary>
    public DateTime UpdateDateTime = System.DateTime.Now;
    public int iLv=0;
    public int iHeroLv=0;
    public int PvpWin = 0;
    public int PvpLose = 0;
    public int pvpscore = 0;
    public bool bRealFriend = false;
    public string strDnaType = "AC";
    public string strElement = "FF";

    public HelperInfo GetHelperInfo(){
        HelperInfo helper = new HelperInfo();
        helper.iId = iId;
        helper.iLv = iLv;
        helper.iHeroLv = iHeroLv;
        helper.strNickName = strNickName;
        helper.strDnaType = strDnaType;
        helper.strElement = strElement;
        helper.UpdateDateTime = UpdateDateTime;
        helper.bRealFriend = bRealFriend;
        return helper;
    }
}
public class HelperInfo
{
	public int iId = -1;
    string m_strNick = string.Empty;
    public string strNickName
    {
        get
        {
            return m_strNick;
        }
        set
        {
            // Logs the nickname when it is assigned for this particular id.
            if (iId == 665)
            {
                D.log(value);
            }
            m_strNick = value;
        }
    }
    public DateTime UpdateDateTime = System.DateTime.Now;
    public int iLv=0;
    public bool bRealFriend = false;
	public int iHeroLv=0;
    public string strDnaType = "AC";
    public string strElement = "FF";
    public MonsterData HeroData
    {
        get
        {
            return Singleton<DataManager>.Instance.GetHeroMonster(strDnaType, strElement);
        }
    }
    public string GetLatelyContactTime
    {
        get
        {
            string strContactTime = string.Empty;
            // The elapsed time is measured against GameManager.NowTime.
            TimeSpan spanLately = Singleton<GameManager>.Instance.NowTime - UpdateDateTime;
            // Whole days are truncated. Hours stay fractional and the N0 format rounds them: 30
            // hours gives "1" plus the day text, and 5.6 hours gives "6" plus the hour text.
            int iContactDay = (int)(spanLately.TotalSeconds / 60 / 60 / 24);
            float fContactTime = (float)(spanLately.TotalSeconds / 60 / 60);
            if (0 < iContactDay)
            {
                strContactTime = string.Format("{0:N0}{1}", iContactDay, Language.Get("LatelyDay", "Ui"));
            }
            else
            {
                strContactTime = string.Format("{0:N0}{1}", fContactTime, Language.Get("LatelyHour", "Ui"));
            }
            return strContactTime;
        }
    }
    public bool IsFriend
    {
        get
        {
            return Singleton<GameManager>.Instance.ManagerHelper.IsFriend(iId);
        }
    }
    public bool IsValid
    {
        get
        {
            // Any negative id is invalid, including the default of -1.
            if (0 > iId)
            {
                return false;
            }

            return true;
        }
    }
}
