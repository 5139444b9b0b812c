/*
 * Loads level-up message records from a JSON array into the shared DataManager list through the
 * Parse override. The constructor does nothing, so the data appears only once Parse is called.
 * Each array object yields one LevelUpMessageData, with level, content key name, type and step
 * copied only when present.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//json파일 파싱
public class ParsingLevelUpMessage : ParsingBase
{
    //json 파일 파싱하기
    public ParsingLevelUpMessage()
    {
    }

    public override void Parse(string strContent)
    {
        //root Node
        List<LevelUpMessageData> ListLevelUpMessage = Singleton<DataManager>.Instance.ListLevelUpMessage;
        // Clearing first makes each Parse call replace the previous messages rather than extend
        // them.
        ListLevelUpMessage.Clear();

        List<object> rootlist = MiniJSON.Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < rootlist.Count; ++i)
        {
            Dictionary<string, object> rootDic = rootlist[i] as Dictionary<string, object>;
            LevelUpMessageData MessageData = new LevelUpMessageData();
            //기본정보 입력단계
            if (rootDic.ContainsKey("level"))
            {
                MessageData.Level = JsonUtil.GetIntValue(rootDic, "level");
            }
            if (rootDic.ContainsKey("contentKeyName"))
            {
                MessageData.ContentKeyName = JsonUtil.GetStringValue(rootDic, "contentKeyName");
            }
            if (rootDic.ContainsKey("type"))
            {
                MessageData.eType = ConstData.ParseEnum<LevelUpMessageState>(JsonUtil.GetStringValue(rootDic, "type"));
            }
            if (rootDic.ContainsKey("step"))
            {
                MessageData.Step = JsonUtil.GetIntValue(rootDic, "step");
            }
            ListLevelUpMessage.Add(MessageData);
        }
    }
}
