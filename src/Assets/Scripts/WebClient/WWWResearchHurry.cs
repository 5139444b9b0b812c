using System.Collections.Generic;

public class WWWResearchHurry : WWWObject	
{
	public int OnHero;
	private int SlotIdx;

	public MenuDataScript MenuData;
	public string Dna = string.Empty;

	public WWWResearchHurry()
	{
	}

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/researches/instant";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), BestHTTP.HTTPMethods.Post, OnRequestFinished );

		Singleton<WWWManager>.Instance.MakeHeaders( request );
		UnityEngine.WWWForm tForm = new UnityEngine.WWWForm();
		tForm.AddField("hero", OnHero );
		tForm.AddField("dna", Dna );
		tForm.AddField("slot", SlotIdx.ToString() );
		request.SetFields( tForm );
		request.Send();
	}

#if true
	public override void SetData (string strContent)
	{
		base.SetData (strContent);
		
		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
		if( dict.ContainsKey("add_monster") )
		{
			List<object> list = dict["add_monster"] as List<object>;
			for( int i = 0; i < list.Count; ++ i )
			{
				Dictionary<string, object> dictinList = list[i] as Dictionary<string, object>;
				
				MenuData.ResearchMonsterData.ViewType = MONSTERTYPE.NORMAL;

				List<NormalSkillInfo> SkillInfo = new List<NormalSkillInfo>();

				if( dictinList.ContainsKey("type") )
				{
					MenuData.ResearchMonsterData.strDnaType = JsonUtil.GetStringValue( dictinList, "type");
				}
				if( dictinList.ContainsKey("element") )
				{
					MenuData.ResearchMonsterData.TotalElement = JsonUtil.GetStringValue( dictinList, "element"); 
				}
				bool IsHero = false;
				if( dictinList.ContainsKey("hero") )
				{
					IsHero = JsonUtil.GetBoolValue( dictinList, "hero" );
					if( IsHero )
					{
						MenuData.ResearchMonsterData.ViewType = MONSTERTYPE.HERO;
					}
				}
				if( dictinList.ContainsKey("skills") )
				{
					List<object> listSkills = JsonUtil.GetListValue( dictinList, "skills" );
					for( int j = 0; j < listSkills.Count; ++ j )
					{
						Dictionary<string, object> skll = listSkills[j] as Dictionary<string, object>;
						NormalSkillInfo SkillTemp = new NormalSkillInfo();
						if( skll.ContainsKey("name") )
						{
							SkillTemp.Skill = ConstData.ParseEnum<MonsterSkill>( JsonUtil.GetStringValue( skll, "name") );
						}
						if( skll.ContainsKey("grade") )
						{
							SkillTemp.Grade = JsonUtil.GetIntValue( skll, "grade");
						}
						if( skll.ContainsKey("power") )
						{
							SkillTemp.Power = JsonUtil.GetIntValue( skll, "power");
						}
						SkillInfo.Add( SkillTemp );
					}
				}
				
				MonsterData monsterDatTemp = null;
				if( IsHero )
				{
					monsterDatTemp = Singleton<DataManager>.Instance.GetHeroMonster(  MenuData.ResearchMonsterData.strDnaType, MenuData.ResearchMonsterData.TotalElement );
				}
				else
				{
					monsterDatTemp = Singleton<DataManager>.Instance.GetMonster(  MenuData.ResearchMonsterData.strDnaType, MenuData.ResearchMonsterData.TotalElement );			
				}
				MenuData.ResearchMonsterData = monsterDatTemp.CopyData();
				
				if( !IsHero )
				{
					MenuData.ResearchMonsterData.ContainMonsterSkill = SkillInfo;
				}

			}
		}
	}
#endif
}
