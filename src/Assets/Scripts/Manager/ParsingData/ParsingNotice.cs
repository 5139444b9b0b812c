/*
 * Replaces DataManager's notice list with entries read from a JSON object whose notice key holds
 * an array of notice objects. Each optional field is copied when present. The created field is
 * converted with DateTime.Parse, language is mapped to a LanguageCode enum, and category is cast
 * from an integer to NoticeType.
 */
using MiniJSON;

using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingNotice
{
    public ParsingNotice(string strContent)
    {
        List<NoticeData> ListNotice = Singleton<DataManager>.Instance.ListNotice;
        ListNotice.Clear();
        strContent = strContent.Trim();
        // Unlike the sibling loaders, the top level here is an object, not an array.
        Dictionary<string, object> contents = Json.Deserialize(strContent) as Dictionary<string, object>;
        // If the notice key is missing, the list stays empty, since it was cleared above.
        if (contents.ContainsKey("notice") == true)
        {
            List<object> data = contents["notice"] as List<object>;

            for (int i = 0; i < data.Count; i++)
            {
                Dictionary<string, object> pairNoticeData = data[i] as Dictionary<string, object>;
                NoticeData notice = new NoticeData();
                if (pairNoticeData.ContainsKey("subject") == true)
                {
                    notice.strTitle = JsonUtil.GetStringValue(pairNoticeData, "subject");
                }
                if (pairNoticeData.ContainsKey("content") == true)
                {
                    notice.strContent = JsonUtil.GetStringValue(pairNoticeData, "content");
                }
                if (pairNoticeData.ContainsKey("image_url") == true)
                {
                    notice.strImage = JsonUtil.GetStringValue(pairNoticeData, "image_url");
                }
                if (pairNoticeData.ContainsKey("created") == true)
                {
                    // DateTime.Parse follows the current culture's format rules and throws
                    // FormatException on text it cannot read.
                    notice.CreateDateTime =  DateTime.Parse(JsonUtil.GetStringValue(pairNoticeData, "created"));
                }
                if (pairNoticeData.ContainsKey("language") == true)
                {
                    notice.Language =  ConstData.ParseEnum<LanguageCode>(JsonUtil.GetStringValue(pairNoticeData, "language")); ;
                }
                if (pairNoticeData.ContainsKey("category") == true)
                {
                    int type = JsonUtil.GetIntValue(pairNoticeData, "category");
                    // The category number maps straight onto NoticeType by numeric value.
                    notice.eCategory = (NoticeType)type;
                }
                ListNotice.Add(notice);
            }
           
        }
    }
}
