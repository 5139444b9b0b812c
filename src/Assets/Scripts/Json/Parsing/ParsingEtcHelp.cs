/*
 * Fills DataManager's ListEtcHelp from a JSON array of help entries when Parse is called, clearing
 * the list first so each call replaces its contents. Missing keys leave EtcHelpData defaults.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// EtcHelp 파일 파싱
/// </summary>
public class ParsingEtcHelp : ParsingBase {

	public ParsingEtcHelp() {}

	public override void Parse(string strContent )
    {
        List<EtcHelpData> listData = Singleton<DataManager>.Instance.ListEtcHelp;
        listData.Clear();

        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            EtcHelpData data = new EtcHelpData();

            if (dic.ContainsKey("index"))
            {
                data.Index = JsonUtil.GetIntValue(dic, "index");
            }

            if (dic.ContainsKey("category"))
            {
                // The category string must name an EtcHelpCategory member, and categoryid below
                // must name an EtcHelpType member, which is stored in CategoryIdx.
                data.Caterogy = ConstData.ParseEnum<EtcHelpCategory>(JsonUtil.GetStringValue(dic, "category"));
            }

            if (dic.ContainsKey("categoryid"))
            {
                data.CategoryIdx = ConstData.ParseEnum<EtcHelpType>(JsonUtil.GetStringValue(dic, "categoryid"));                
            }

            if(dic.ContainsKey("idx"))
            {
                // idx is kept as a string, separate from the numeric index.
                data.Idx = JsonUtil.GetStringValue(dic, "idx");
            }

            listData.Add(data);
        }
	}

}
