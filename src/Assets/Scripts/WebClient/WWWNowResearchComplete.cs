using System.Collections.Generic;

public class WWWNowResearchComplete : WWWObject	
{
	public int OnHero;
	public MenuDataScript MenuData;
	public string Dna = string.Empty;
	public string RESEARCH = string.Empty;

	public WWWNowResearchComplete()
	{
	}

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "research-hurry/";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), BestHTTP.HTTPMethods.Post, OnRequestFinished );

		Singleton<WWWManager>.Instance.MakeHeaders( request );
		UnityEngine.WWWForm tForm = new UnityEngine.WWWForm();
		tForm.AddField( "dna", Dna );
		tForm.AddField( "hero", OnHero.ToString() );
		request.SetFields( tForm );
		request.Send();
	}
#if true
	public override void SetData(string strContent)
	{
		base.SetData (strContent);

		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
		if( dict.ContainsKey("research_monster") )
		{
			MenuData.ResearchMonsterData.ViewType = MONSTERTYPE.NORMAL;
			List<NormalSkillInfo> SkillInfo = new List<NormalSkillInfo>();
			Dictionary<string, object> dictMonster = dict["research_monster"] as Dictionary<string, object>;
			if( dictMonster.ContainsKey("type") )
			{
				MenuData.ResearchMonsterData.strDnaType = JsonUtil.GetStringValue( dictMonster, "type");
			}
			if( dictMonster.ContainsKey("element") )
			{
				MenuData.ResearchMonsterData.TotalElement = JsonUtil.GetStringValue( dictMonster, "element"); 
			}

			bool IsHero = false;
			if( dictMonster.ContainsKey("hero") )
			{
				IsHero = JsonUtil.GetBoolValue( dictMonster, "hero" );
				if( IsHero )
				{
					MenuData.ResearchMonsterData.ViewType = MONSTERTYPE.HERO;
				}
			}
			if( dictMonster.ContainsKey("skills") )
			{
				List<object> listSkills = JsonUtil.GetListValue( dictMonster, "skills" );
				for( int i = 0; i < listSkills.Count; ++ i )
				{
					Dictionary<string, object> skll = listSkills[i] as Dictionary<string, object>;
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
			MonsterData monsterDatTemp;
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
#endif
}
