/*
 * Refreshes the achievement counters in DicAchCnt and pops up every achievement whose target the
 * new counts hit exactly. Machine and user levels come from local state, while the acv-prefixed
 * keys overwrite counts only when present in the response. After all counts are set, each
 * AchievementData is compared against its type's count, and Game Center reporting follows only
 * once login has completed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserAchievementValue  {
	public ParsingUserAchievementValue(Dictionary<string, object> dict){
		ControlUserInfo ci = Singleton<GameManager>.Instance.ControlUser;
		Dictionary<string, int> dicMachine = Singleton<GameManager>.Instance.DicHaveMachine;
		ControlAchievement Mgr = Singleton<GameManager>.Instance.MgrAchievement;
		Dictionary<AchievementType, int> dicAch = Mgr.DicAchCnt;
		

		//서버로부터 갱신되지 않는 값들
		if(dicMachine.ContainsKey("Generator")) {
			// Stored levels start at zero, so one is added: a Generator level of 2 counts as 3.
			dicAch[AchievementType.UpgradeGeneratorLv] = dicMachine["Generator"] + 1;
		}
		if(dicMachine.ContainsKey("MpGenerator")) {
			dicAch[AchievementType.UpgradeMpGeneratorLv] = dicMachine["MpGenerator"] + 1;
		}
		// Same +1 correction for the user level, e.g. LEVEL 9 counts as 10.
		dicAch [AchievementType.Level] = ci.LEVEL + 1;
		
		//서버에서 수신받은 업적 갯수들
		Dictionary<string,AchievementType> dicKeybook = new Dictionary<string, AchievementType>() { 
			{"acvDailyPlayGame", AchievementType.PlayCount}, 
			{"acvDailyHelper", AchievementType.SendHeart}, 
			{"acvDailyJoinResearch", AchievementType.JoinResearch}, 
			{"acvProductLv", AchievementType.UpgradeMachineLv},
			{"acvGetGold", AchievementType.TotalGetGold}, 
			{"acvUseGold", AchievementType.TotalUseGold}, 
			{"acvGetDia", AchievementType.TotalGetDiamond}, 
			{"acvUseMonsterGacha34", AchievementType.TotalMonsterGacha}, 
			{"acvUseDnaGacha23", AchievementType.Total2StarGacha}, 
			{"acvUseDnaGacha34", AchievementType.Total3StarGacha}, 
			{"acvUseHeartGacha", AchievementType.TotalFriendGacha}, 
			{"acvUseHelper", AchievementType.TotalSendHeart}, 
			{"acvPvpPlayGame", AchievementType.ArenaPlayCount}, 
			{"acvPvpWinStreak", AchievementType.ArenaSuccessive}, 
			{"acvGameWin", AchievementType.TotalWinStage}, 
			{"acvDragonKill", AchievementType.TotalKillDragon},
			{"acvHumanKill", AchievementType.TotalKillHuman}, 
			{"acvAnimalKill", AchievementType.TotalKillAnimal}, 
			{"acvGiantKill", AchievementType.TotalKillGiant}, 
			{"acvGetSkillDna3", AchievementType.TotalGet3StarSkillDna}, 
			{"acvGetSkillDna4", AchievementType.TotalGet4StarSkillDna},
			{"acvGetDna3", AchievementType.TotalGet3StarDna}, 
			{"acvGetDna4", AchievementType.TotalGet4StarDna},
			{"acvEventWin", AchievementType.PlayEventClear}, 
			{"acvPvpWin", AchievementType.TotalWinArena}, 
			{"acvDragonLv", AchievementType.UpgradeDragonLv}, 
			{"acvHumanLv", AchievementType.UpgradeHumanLv}, 
			{"acvAnimalLv", AchievementType.UpgradeAnimalLv}, 
			{"acvGiantLv", AchievementType.UpgradeGiantLv}, 
			{"acvHeroLv", AchievementType.UpgradeHeroLv}, 
			{"acvResearchMon1", AchievementType.ResearchStar1}, 
			{"acvResearchMon2", AchievementType.ResearchStar2}, 
			{"acvResearchMon3", AchievementType.ResearchStar3}, 
			{"acvResearchMon4", AchievementType.ResearchStar4}, 
			{"acvResearchHero2", AchievementType.ResearchStar2Hero}, 
			{"acvResearchHero3", AchievementType.ResearchStar3Hero}, 
			{"acvResearchHero4", AchievementType.ResearchStar4Hero}
		};	
		// Keys missing from the response leave that type's previous count untouched.
		foreach(KeyValuePair<string,AchievementType> item in dicKeybook) {
			if(dict.ContainsKey (item.Key)) {
				dicAch[item.Value] = JsonUtil.GetIntValue(dict, item.Key);
				
				// Only the production-machine level gets the +1 correction here; a server value of
				// 4 becomes 5.
				if("acvProductLv" == item.Key) {
					//제조기의 경우 0부터 시작하기 때문에 보정작업
					dicAch[item.Value]++;
				}
			}
		}
		
		
		
		//아이템을 보면서 조건이 충족된 아이템은 인게임(팝업)에 표시
		List<AchievementData> ListAchievement = Singleton<DataManager>.Instance.ListAchievement;
		for(int i = 0; i < ListAchievement.Count; ++i) {
			AchievementData item = ListAchievement[i];
			// Every m_eType must already be a key of DicAchCnt, or the indexer throws
			// KeyNotFoundException. The test is exact equality, so a count that jumps from below
			// DataNum to above it in one update shows no popup.
			if(item.DataNum == dicAch[item.m_eType]) {
				Singleton<GameManager>.Instance.PlayAchievement(item);
			}
		}
		
		if(Singleton<GameManager>.Instance.CompleteLogin) {
			Mgr.ReportGamecenterAchievement();
		}
	}
}
