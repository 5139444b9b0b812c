/*
 * Rebuilds DataManager's ListFailTip from a JSON array when Parse is called, clearing the list
 * first; each entry gives a stage number, a skip flag and a list of tip numbers.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 패배 팁 파일 파싱
/// </summary>
public class ParsingFailTip : ParsingBase {

	public ParsingFailTip() {}

	public override void Parse(string strContent)
    {	
        strContent = strContent.Trim();
        List<FailTip> listData = Singleton<DataManager>.Instance.ListFailTip;
        listData.Clear();

        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {           
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            FailTip data = new FailTip();

            if (dic.ContainsKey("stage"))
            {
                data.iStage = JsonUtil.GetIntValue(dic, "stage");
            }
            
			if (dic.ContainsKey("IsOneStageSkip"))
			{
				data.IsOneStageSkip = JsonUtil.GetBoolValue(dic, "IsOneStageSkip");
			}
            if (dic.ContainsKey("tip"))
            {
                // Each tip is converted through its string form with int.Parse, so a fractional
                // value such as 2.5 throws FormatException; tips are appended to ListTip in the
                // given order.
                List<object> tips = JsonUtil.GetListValue(dic, "tip");

                for (int j = 0; j < tips.Count; j ++ )
                {
                    int tip = int.Parse(tips[j].ToString());
                    data.ListTip.Add(tip);
                }
            }

            listData.Add(data);
        }		
	}
}
