/*
 * Rebuilds DataManager's ListEvents from a JSON array when constructed, clearing the list before
 * parsing so the table is replaced, not appended to.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Event 파일 파싱
/// </summary>
public class ParsingEvents {

	public ParsingEvents(string strContent) 
	{
        List<EventData> listData = Singleton<DataManager>.Instance.ListEvents;
        listData.Clear();

        strContent = strContent.Trim();

        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            EventData data = new EventData();

            if (dic.ContainsKey("id"))
            {
                data.iId = JsonUtil.GetIntValue(dic, "id");
            }

            if (dic.ContainsKey("event_id"))
            {
                data.strEventId = JsonUtil.GetStringValue(dic, "event_id");

                // SetEventType runs right after strEventId is set, so the event type follows from
                // that id; an entry without event_id never has it called.
                data.SetEventType();		
            }

            if (dic.ContainsKey("event_value"))
            {
                data.iEventValue = JsonUtil.GetIntValue(dic, "event_value");
            }

            // second_event_value is optional and is read as an int, like event_value.
            if (dic.ContainsKey("second_event_value"))
            {
                data.iSecondEventValue = JsonUtil.GetIntValue(dic, "second_event_value");
            }

            listData.Add(data);
        }
	}
}
