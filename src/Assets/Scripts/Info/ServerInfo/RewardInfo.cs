/*
 * Holds reward amounts sent by the server, plus a gift entry whose ViewTime shows the time left
 * until CompleteDateTime on GameManager's clock.
 */
using UnityEngine;
using System;

//! 서버에서 주는 보상 정보 
public class RewardInfo
{
    public int Gold = 0;
    public int Cash = 0;
	public int Thunder = 0;
	public int Heart = 0;
    public int Usb = 0;

    public string strType = string.Empty;
    public string strElement = string.Empty;
    public int Grade = -1;
}

public class GiftInfo
{
    public GiftType eType;
    public int iCnt = 0;
    public int iId = -1;
    public string strMessage = string.Empty;
    public string strReceiveTime = string.Empty;
    public DateTime CompleteDateTime = DateTime.Now;

    public string ViewTime
    {
        get
        {
            TimeSpan ts = CompleteDateTime - Singleton<GameManager>.Instance.NowTime;
            // No whole day left and at most one full hour, e.g. 1 hour 50 minutes, shows the
            // one-hour text. An already expired gift also lands here because its parts are
            // negative.
            if (0 >= ts.Days && 1 >= ts.Hours)
            {
                return Language.Get("OneHourRemainTime", "Ui");
            }
            // Otherwise the days and hours parts fill the format, e.g. 2 days 3 hours passes 2 and
            // 3.
            return string.Format(Language.Get("MessageRemainTime", "Ui"), ts.Days, ts.Hours);
        }
    }
}
