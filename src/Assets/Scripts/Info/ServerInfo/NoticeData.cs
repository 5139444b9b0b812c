/*
 * Holds one server notice. GetCreateDateTime formats only the creation time of day as zero-padded
 * hours, minutes and seconds, e.g. 9:05:03 becomes "09:05:03", and drops the date.
 */
using System;
using UnityEngine;

public class NoticeData    
{
    public int Index = 0;
    public string strTitle = string.Empty;
    public string strContent = string.Empty;
    public DateTime CreateDateTime = DateTime.Now;
	public LanguageCode Language = LanguageCode.KO;
    public NoticeType eCategory = NoticeType.Total;
    public string strImage = string.Empty;

    public string GetCreateDateTime
    {
        get
        {
            return string.Format("{0:00}:{1:00}:{2:00}", CreateDateTime.Hour, CreateDateTime.Minute, CreateDateTime.Second);
        }
    }
}
