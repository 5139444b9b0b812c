/*
 * Holds one operation event sent by the server. After strEventId is filled in, SetEventType must
 * be called to parse it into EventType through ConstData.ParseEnum.
 */
using System;
using UnityEngine;

public class EventData 
{
    public int iId;
    public string strEventId;
    public int iEventValue;
    public int iSecondEventValue;
    public DateTime TimeBegin = DateTime.Now;
    public DateTime TimeEnd = DateTime.Now;

    public OpeEventType EventType;

    public void SetEventType()
    {
        EventType = ConstData.ParseEnum<OpeEventType>(strEventId);
    }
}
