using System.Collections.Generic;

public class WWWResearchJoinComplete : WWWObject	
{
	public MenuDataScript MenuData;
	public string ResearchId = string.Empty;
	public int iSlotIdx = 0;

	public WWWResearchJoinComplete()
	{
	}

	public override void StartLoad()
	{

		strPath = PlatformConfig.ServerUrl + "v1/social/researches/complete";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), BestHTTP.HTTPMethods.Post, OnRequestFinished );

		Singleton<WWWManager>.Instance.MakeHeaders( request );
		UnityEngine.WWWForm tForm = new UnityEngine.WWWForm();
		tForm.AddField("researchId", ResearchId);
		request.SetFields( tForm );
		request.Send();
	}

#if true
	public override void SetData (string strContent)
	{
		base.SetData (strContent);

		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
		if( dict.ContainsKey("social_research_reward") )
		{
			Dictionary<string, object> listInfos = dict["social_research_reward"] as Dictionary<string, object>;

			RewardInfo tReWardInfo = new RewardInfo();
			if(listInfos.ContainsKey("dna"))
			{
				Dictionary<string, object> dictinList = listInfos["dna"] as Dictionary<string, object>;
				if( dictinList.ContainsKey("type") )
				{
					tReWardInfo.strType = JsonUtil.GetStringValue( dictinList, "type");
				}
				if( dictinList.ContainsKey("element") )
				{
					tReWardInfo.strElement = JsonUtil.GetStringValue( dictinList, "element"); 
				}
				if( dictinList.ContainsKey("grade") )
				{
					tReWardInfo.Grade = JsonUtil.GetIntValue( dictinList, "grade"); 
				}

			}
			if( listInfos.ContainsKey("gold") )
			{
				tReWardInfo.Gold = JsonUtil.GetIntValue( listInfos, "gold" );
			}

			MenuData.TotalReward.Add( tReWardInfo );
		}


	}
#endif
}
