using System.Collections.Generic;
using System;

public class WWWConfig : WWWObject	
{
	public WWWConfig()
	{
	}

	public override void OnStartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/settings/";
		BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest( new System.Uri( strPath ), OnRequestFinished );
		Singleton<WWWManager>.Instance.MakeHeaders( request );
		request.Send();
	}
#if true
	public override void SetData(string strContent)
	{
		ConfigData tConfig = Singleton<DataManager>.Instance.Config;

		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;

		tConfig.ListWeeklyRankReward.Clear();

		List<WeeklyRankRewardData> rankRewardList = new List<WeeklyRankRewardData>();

		tConfig.LoadDailyEvent( strContent );

		if( dict.ContainsKey("game_continue_cash") )
		{
			tConfig.InGameContinueDp =  JsonUtil.GetIntValue( dict, "game_continue_cash" );
		}
		if( dict.ContainsKey("pvp_unlock_level") )
		{
			tConfig.PvpOpenLevel =  JsonUtil.GetIntValue( dict, "pvp_unlock_level" );
		}
		if( dict.ContainsKey("pvp_max_rage") )
		{
			tConfig.PvpMaxRage =  JsonUtil.GetIntValue( dict, "pvp_max_rage" );
		}
		if( dict.ContainsKey("pvp_enemy_list_gold") )
		{
			tConfig.PvpEnterGold =  JsonUtil.GetIntValue( dict, "pvp_enemy_list_gold" );
		}
		if( dict.ContainsKey("launching_package_until") )
		{
			tConfig.LimitPackage =  DateTime.Parse( JsonUtil.GetStringValue( dict, "launching_package_until" ));
		}
		if( dict.ContainsKey("pvp_rage_regen_minutes") )
		{
		}
		if( dict.ContainsKey("energy_regen_minutes") )
		{
			int iMinute = JsonUtil.GetIntValue( dict, "energy_regen_minutes" );
			iMinute *= 60;
			m_sUserInfo.EnergyRegenStart = iMinute;
		}
		if( dict.ContainsKey("gacha_monster23_cash1") )
		{
			tConfig.GachaMonsterOneDp =  JsonUtil.GetIntValue( dict, "gacha_monster23_cash1" );
		}
		if( dict.ContainsKey("gacha_monster23_cash5") )
		{
			tConfig.GachaMonsterFiveDp =  JsonUtil.GetIntValue( dict, "gacha_monster23_cash5" );
		}
		if( dict.ContainsKey("gacha_monster34_cash1") )
		{
			tConfig.GachaMonsterPremiumOneDp =  JsonUtil.GetIntValue( dict, "gacha_monster34_cash1" );
		}
		if( dict.ContainsKey("gacha_monster34_cash5") )
		{
			tConfig.GachaMonsterPremiumFiveDp =  JsonUtil.GetIntValue( dict, "gacha_monster34_cash5" );
		}
		if( dict.ContainsKey("gacha_dna23_cash1") )
		{
			tConfig.GachaDnaOneDp2_3 =  JsonUtil.GetIntValue( dict, "gacha_dna23_cash1" );
		}
		if( dict.ContainsKey("gacha_dna23_cash5") )
		{
			tConfig.GachaDnaFiveDp2_3 =  JsonUtil.GetIntValue( dict, "gacha_dna23_cash5" );
		}
		if( dict.ContainsKey("gacha_dna34_cash1") )
		{
			tConfig.GachaDnaOneDp3_4 =  JsonUtil.GetIntValue( dict, "gacha_dna34_cash1" );
		}
		if( dict.ContainsKey("gacha_dna34_cash5") )
		{
			tConfig.GachaDnaFiveDp3_4 =  JsonUtil.GetIntValue( dict, "gacha_dna34_cash5" );
		}
		if( dict.ContainsKey("gacha_heart1") )
		{
			tConfig.GachaFriendOneDp =  JsonUtil.GetIntValue( dict, "gacha_heart1" );
		}
		if( dict.ContainsKey("gacha_heart5") )
		{
			tConfig.GachaFriendFiveDp =  JsonUtil.GetIntValue( dict, "gacha_heart5" );
		}
		if( dict.ContainsKey("researchHurryMinToCash") )
		{
			tConfig.ResearchHurryMinToCash =  JsonUtil.GetFloatValue( dict, "researchHurryMinToCash" );
		}

		if( dict.ContainsKey("game_refresh_cash") )
		{
			tConfig.GameManaFullDp =  JsonUtil.GetIntValue( dict, "game_refresh_cash" );
		}
		if( dict.ContainsKey("ads_time") )
		{
			tConfig.MaxAdsTime =  JsonUtil.GetIntValue( dict, "ads_time" );
		}
		if( dict.ContainsKey("pvp_rankDate") )
		{
			Singleton<DataManager>.Instance.PvpResetDate = DateTime.Parse( JsonUtil.GetStringValue( dict, "pvp_rankDate" ));
		}
		if( dict.ContainsKey("pvp_ranking_rewards") )
		{
			List<object> listInfos = JsonUtil.GetListValue( dict, "pvp_ranking_rewards");
			for( int i = 0; i< listInfos.Count; ++i)
			{
				Dictionary<string, object> dictinList = listInfos[i] as Dictionary<string, object>;
				
				WeeklyRankRewardData tRewardData = new WeeklyRankRewardData();

				if( dictinList.ContainsKey("Idx") )
				{
					tRewardData.iRank = JsonUtil.GetIntValue( dictinList, "Idx" );
				}
				if( dictinList.ContainsKey("PointMax") )
				{
					tRewardData.MaxRating = JsonUtil.GetIntValue( dictinList, "PointMax" );
				}
				if( dictinList.ContainsKey("PointMin") )
				{
					tRewardData.MinRating = JsonUtil.GetIntValue( dictinList, "PointMin" );
				}

				for( int j = 0 ; j < 3 ; ++ j )
				{
					string Root = "Reward" + j;

					if( dictinList.ContainsKey(Root) )
					{
						Dictionary<string, object> dictinList2 = dictinList[Root] as Dictionary<string, object>;
						
						RankRewarData tReward = new RankRewarData();			

						if( dictinList2.ContainsKey("cash") )
						{
							tReward.eType = WeeklyRankRewardType.Cash;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "cash" );
						}
						else if( dictinList2.ContainsKey("gold") )
						{
							tReward.eType = WeeklyRankRewardType.Gold;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "gold" );
						}
						else if( dictinList2.ContainsKey("heart") )
						{
							tReward.eType = WeeklyRankRewardType.Heart;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "heart" );
						}
						else if( dictinList2.ContainsKey("energy") )
						{
							tReward.eType = WeeklyRankRewardType.Thunder;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "energy" );
						}
						else if( dictinList2.ContainsKey("free_dna23") )
						{
							tReward.eType = WeeklyRankRewardType.FreeDNA23;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "free_dna23" );
						}
						else if( dictinList2.ContainsKey("free_dna34") )
						{
							tReward.eType = WeeklyRankRewardType.FreeDNA34;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "free_dna34" );
						}
						else if( dictinList2.ContainsKey("free_monster23") )
						{
							tReward.eType = WeeklyRankRewardType.FreeMonster23;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "free_monster23" );
						}
						else if( dictinList2.ContainsKey("free_monster34") )
						{
							tReward.eType = WeeklyRankRewardType.FreeMonster34;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "free_monster34" );
						}
						else if( dictinList2.ContainsKey("rage") )
						{
							tReward.eType = WeeklyRankRewardType.Rage;
							tReward.iCnt = JsonUtil.GetIntValue( dictinList2, "rage" );
						}
						else if( dictinList2.ContainsKey("monster") )
						{
							Dictionary<string, object> dictMonster = dictinList2["monster"] as Dictionary<string, object> ;								

							tReward.eType = WeeklyRankRewardType.Monster;
							tReward.mData.ViewType = MONSTERTYPE.NORMAL;
							if( dictMonster.ContainsKey("type") )
							{
								tReward.mData.strDnaType = JsonUtil.GetStringValue( dictMonster, "type");
							}
							if( dictMonster.ContainsKey("element") )
							{
								tReward.mData.m_strElement = JsonUtil.GetStringValue( dictMonster, "element"); 
							}
							if( dictMonster.ContainsKey("level") )
							{
								tReward.mData.Lv = JsonUtil.GetIntValue( dictMonster, "level"); 
							}
							if( dictMonster.ContainsKey("isHero") )
							{
								if( JsonUtil.GetBoolValue( dictMonster, "isHero"))
								{
									tReward.mData.ViewType = MONSTERTYPE.HERO;
								}
							}
							tReward.iCnt = 1;
						}
						if( 0 < tReward.iCnt )
						{
							tRewardData.RewardList.Add( tReward );
						}
					}
				}

				rankRewardList.Add( tRewardData );
			}
		}

		for( int i = rankRewardList.Count - 1; 0 <= i; -- i )
		{
			for( int j = 0 ; j < rankRewardList.Count ; ++ j )
			{
				WeeklyRankRewardData tData = rankRewardList[j];
				if( i == tData.iRank )
				{
					tConfig.ListWeeklyRankReward.Add( tData );	
				}
			}
		}
	}
#endif
}
