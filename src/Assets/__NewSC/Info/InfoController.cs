/*
 * Turns server response dictionaries into client game state. Each class does all its work in its
 * constructor: it reads optional keys from a parsed JSON dictionary and writes the values into
 * objects reached through Singleton<GameManager>.Instance. ParsingUserNew forwards new monster and
 * DNA ids to ManagerNew. ParsingUserResearch overwrites the one ResearchInfo held by ControlUser,
 * and ParsingUserStageReward refills StageRewardInfo after calling its Init. A key missing from
 * the input leaves the matching field untouched, so values from an earlier response can survive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserNew 
{
	public ParsingUserNew(Dictionary<string,object> dict)
    {
        // A missing key means nothing is added. Each list element is turned into text and parsed,
        // so an id sent as a number or as a numeric string is accepted. A non-numeric value makes
        // int.Parse throw, and the ids after it are not added.
        if (dict.ContainsKey("newmonster")==true)
        {
            List<object> ListNewMonster = dict["newmonster"] as List<object>;
            for (int i = 0; i < ListNewMonster.Count; i++)
            {
                Singleton<GameManager>.Instance.ManagerNew.AddMonster(int.Parse(ListNewMonster[i].ToString()));
            }
        }

        // Same pattern as the monster list, but each parsed id goes to AddDna instead.
        if (dict.ContainsKey("newdna") == true)
        {
            List<object> ListNewDna = dict["newdna"] as List<object>;
            for (int i = 0; i < ListNewDna.Count; i++)
            {
                Singleton<GameManager>.Instance.ManagerNew.AddDna(int.Parse(ListNewDna[i].ToString()));
            }
        }
    }
}

public class ParsingUserResearch
{
	public ParsingUserResearch(Dictionary<string,object> dict)
    {
        // 예약된 로컬푸쉬 전부 초기화
        NPBinding.NotificationService.CancelAllLocalNotification();

        // Every accepted entry writes into this single ResearchInfo, so it is both the target of
        // the parse and the state carried from one loop pass to the next.
        ControlUserInfo userInfo = Singleton<GameManager>.Instance.ControlUser;

        if (dict.ContainsKey("research") == true)
        {
            // It is cleared before the loop and set true at the end of each accepted entry.
            // IsResearch therefore ends true only if at least one entry passes the slot filter,
            // and an empty research list leaves it false.
            userInfo.InfoResearch.IsResearch = false;
            List<object> ListResearch = JsonUtil.GetListValue(dict,"research");
            for (int i = 0; i < ListResearch.Count; i++)
            {
                Dictionary<string, object> dictResearch = ListResearch[i] as Dictionary<string, object>;

                // 슬롯 0만 파싱. 슬롯 번호가 따로 없는 엄마자식 때문에 추가함
                if ((dictResearch.ContainsKey("slot") == true) && (JsonUtil.GetIntValue(dictResearch,"slot") != 0))
                {
                    // An entry whose slot is not 0 is skipped, while an entry with no slot key is
                    // treated like slot 0 and parsed. When several entries are accepted, later
                    // ones overwrite the fields written by earlier ones.
                    continue;
                }

                ResearchInfo Rinfo = userInfo.InfoResearch;
                // Each field changes only when its key is present, so an omitted key keeps the
                // value from a previous response.
                if (dictResearch.ContainsKey("researchId") == true)
                {
                    Rinfo.ResearchId = JsonUtil.GetStringValue(dictResearch,"researchId");
                }

                if (dictResearch.ContainsKey("slot") == true)
                {
                    Rinfo.Slot = JsonUtil.GetIntValue(dictResearch,"slot");
                }

                if (dictResearch.ContainsKey("joinUser") == true)
                {
                    // The helper list is rebuilt from scratch only when joinUser is sent; without
                    // that key the old helpers stay.
                    Rinfo.ListJoinFriend.Clear();
                    List<object> ListJoinUser = (List<object>)dictResearch["joinUser"];
                    for (int j = 0; j < ListJoinUser.Count; j++)
                    {
                        Dictionary<string, object> dictJoin = ListJoinUser[j] as Dictionary<string, object>;
                        HelperInfo helperinfo = new HelperInfo();

                        if (dictJoin.ContainsKey("id") == true)
                        {
                            helperinfo.iId = JsonUtil.GetIntValue(dictJoin,"id");
                        }

                        if (dictJoin.ContainsKey("nickname") == true)
                        {
                            helperinfo.strNickName = dictJoin["nickname"].ToString();
                        }

                        if (dictJoin.ContainsKey("level") == true)
                        {
                            helperinfo.iLv = JsonUtil.GetIntValue(dictJoin,"level");
                        }

                        if (dictJoin.ContainsKey("title_hero") == true)
                        {
                            // title_hero is a slash-joined triple: "12/A/B" gives iHeroLv 12,
                            // strDnaType "A" and strElement "B". Fewer than three parts throws
                            // IndexOutOfRangeException, and a non-numeric first part makes
                            // int.Parse throw.
                            string VS = JsonUtil.GetStringValue(dictJoin,"title_hero");
                            string[] TitleHero= VS.Split('/');
                            helperinfo.iHeroLv = int.Parse(TitleHero[0]);
                            helperinfo.strDnaType = TitleHero[1];
                            helperinfo.strElement = TitleHero[2]; 
                        }
                        Rinfo.ListJoinFriend.Add(helperinfo);
                    }
                }

                if (dictResearch.ContainsKey("completeDate") == true)
                {
                    string strDate = JsonUtil.GetStringValue(dictResearch,"completeDate");
                    // DateTime.Parse reads the text with the current culture and throws
                    // FormatException on text it cannot read.
                    Rinfo.CompleteDateTime = System.DateTime.Parse(strDate);
                }

                if (dictResearch.ContainsKey("listDna") == true)
                {
                    // As with joinUser, the DNA list is replaced only when listDna is sent.
                    Rinfo.ListDna.Clear();
                    List<object> ListListDna = (List<object>)dictResearch["listDna"];

                    for (int j = 0; j < ListListDna.Count; j++)
                    {
                        Dictionary<string, object> dictDna = ListListDna[j] as Dictionary<string, object>;
                        DnaInfo dnainfo = new DnaInfo();

                        if (dictDna.ContainsKey("id") == true)
                        {
                            dnainfo.Id = JsonUtil.GetIntValue(dictDna,"id");
                        }

                        if (dictDna.ContainsKey("identified") == true)
                        {
                            // Only a true value changes bGacha. False or a missing key leaves the
                            // value a new DnaInfo starts with.
                            if (JsonUtil.GetBoolValue(dictDna,"identified") == true) 
                            {
                                dnainfo.bGacha = true;
                            }
                        }

                        if (dictDna.ContainsKey("grade") == true)
                        {
                            int Star =JsonUtil.GetIntValue(dictDna,"grade");
                            // The grade integer is cast straight to STAR with no range check, so a
                            // number outside the enum is kept as that raw value.
                            dnainfo.eStar = (STAR)Star;
                        }

                        if (dictDna.ContainsKey("element") == true)
                        {
                            string strElement = JsonUtil.GetStringValue(dictDna,"element");
                            dnainfo.eElement = ConstData.ParseEnum<ELEMENT>(strElement);
                        }

                        if (dictDna.ContainsKey("type") == true)
                        {
                            string strDna = JsonUtil.GetStringValue(dictDna,"type");
                            dnainfo.eDna = ConstData.ParseEnum<DNA>(strDna);
                        }

                        if (dictDna.ContainsKey("skills") == true)
                        {
                            List<object> ListDnaSkill = JsonUtil.GetListValue(dictDna,"skills");
                            // Each skill in the list is assigned to the same Skill field, so only
                            // the last entry survives. An empty list leaves Skill as the new
                            // DnaInfo had it.
                            for (int k = 0; k < ListDnaSkill.Count; k++)
                            {
                                Dictionary<string, object> dictSkill = ListDnaSkill[k] as Dictionary<string, object>;
                                NormalSkillInfo Skillinfo = new NormalSkillInfo();

                                if (dictSkill.ContainsKey("name") == true)
                                {
                                    Skillinfo.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(dictSkill, "name"));
                                }

                                if (dictSkill.ContainsKey("grade") == true)
                                {
                                    Skillinfo.Grade = JsonUtil.GetIntValue(dictSkill, "grade");
                                }

                                if (dictSkill.ContainsKey("power") == true)
                                {
                                    Skillinfo.Power = JsonUtil.GetIntValue(dictSkill, "power");
                                }

                                dnainfo.Skill = Skillinfo;
                            }
                        }
                        Rinfo.ListDna.Add(dnainfo);
                    }
                }
                Rinfo.IsResearch = true;
            }
        }
    }
}

public class ParsingUserStageReward
{
    public ParsingUserStageReward(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("stageReward") == true)
        {
            StageReward StageRewardinfo = Singleton<GameManager>.Instance.StageRewardInfo;
            // Init runs only when stageReward is present, and before any field is filled. Each
            // stage result therefore starts from whatever Init resets rather than building on the
            // previous reward.
            StageRewardinfo.Init();
            Dictionary<string, object> dictReward = dict["stageReward"] as Dictionary<string, object>;
            if (dictReward.ContainsKey("addExp") == true)
            {
                StageRewardinfo.AddExp = JsonUtil.GetIntValue(dictReward,"addExp");
            }

            if (dictReward.ContainsKey("addMonsterExp") == true)
            {
                StageRewardinfo.SetMonsterExp(JsonUtil.GetIntValue(dictReward, "addMonsterExp"));
            }

            if (dictReward.ContainsKey("failMonsterExp") == true)
            {
                StageRewardinfo.SetFailMonsterExp(JsonUtil.GetIntValue(dictReward, "failMonsterExp"));
            }

            if (dictReward.ContainsKey("nextWinPvpScore") == true)
            {
                StageRewardinfo.iNextPvpWinPoint = JsonUtil.GetIntValue(dictReward,"nextWinPvpScore");                
            }

			if (dictReward.ContainsKey("pvpreward") == true)
			{
				Dictionary<string, object> pvpReward = dictReward["pvpreward"] as Dictionary<string, object>;
				// Each present key overwrites eType, so when several are sent the last one checked
				// wins: dna over cash over gold. Gold and Dp are still both stored.
				WaveBonus bonusInfo = new WaveBonus();

				if (pvpReward.ContainsKey("gold") == true)
				{
					bonusInfo.eType = WaveBonus.BONUSTYPE.Gold;
					bonusInfo.Gold = JsonUtil.GetIntValue(pvpReward,"gold");
				}
				if (pvpReward.ContainsKey("cash") == true)
				{
					bonusInfo.eType = WaveBonus.BONUSTYPE.Cash;
					bonusInfo.Dp = JsonUtil.GetIntValue(pvpReward,"cash");
				}
				if (pvpReward.ContainsKey("dna") == true)
				{
					bonusInfo.eType = WaveBonus.BONUSTYPE.Dna;
					Dictionary<string, object> dictDna = pvpReward["dna"] as Dictionary<string, object>;
					DnaInfo dnaInfo = new DnaInfo();
					
					if (dictDna.ContainsKey("type") == true)
					{
						dnaInfo.eDna = ConstData.ParseEnum<DNA>(JsonUtil.GetStringValue(dictDna,"type"));
					}
					
					if (dictDna.ContainsKey("element") == true)
					{
						dnaInfo.eElement = ConstData.ParseEnum<ELEMENT>(JsonUtil.GetStringValue(dictDna,"element"));
					}
					
					if (dictDna.ContainsKey("grade") == true)
					{
						int Star = JsonUtil.GetIntValue(dictDna,"grade");
						dnaInfo.eStar = (STAR)Star;
					}
					
					bonusInfo.DnaInfo = dnaInfo;
				}
				
				// The PvP bonus is added before any wave bonus, so it gets the lowest Wave index
				// when the waveRewards branch numbers the list.
				StageRewardinfo.ListWaveBonus.Add(bonusInfo);
			}
            if (dictReward.ContainsKey("waveRewards") == true)
            {
                Dictionary<string, object> waveReward = dictReward["waveRewards"] as Dictionary<string, object>;
                if (waveReward.ContainsKey("gold") == true)
                {
                    // This gold bonus never sets eType, so it keeps whatever type a new WaveBonus
                    // starts with.
                    WaveBonus bonusInfo = new WaveBonus();                    
                    bonusInfo.Gold = JsonUtil.GetIntValue(waveReward,"gold");
                    StageRewardinfo.ListWaveBonus.Add(bonusInfo);
                }
                                
                if (waveReward.ContainsKey("listMonster") == true)
                {
                    List<object> ListMonster = JsonUtil.GetListValue(waveReward,"listMonster");
                    for (int i = 0; i < ListMonster.Count; i++)
                    {
                        WaveBonus bonusInfo = new WaveBonus();
                        bonusInfo.eType = WaveBonus.BONUSTYPE.Monster;
                        Dictionary<string, object> dictMonster = ListMonster[i] as Dictionary<string, object>;
                        // Fields are written into the MonsterInfo that the new WaveBonus already
                        // holds; no MonsterInfo is created here.
                        if (dictMonster.ContainsKey("type") == true)
                        {
                            bonusInfo.MonsterInfo.strDnaType = JsonUtil.GetStringValue(dictMonster,"type");
                        }

                        if (dictMonster.ContainsKey("element") == true)
                        {
                            bonusInfo.MonsterInfo.strElement = JsonUtil.GetStringValue(dictMonster,"element");
                        }

                        if (dictMonster.ContainsKey("level") == true)
                        {
                            bonusInfo.MonsterInfo.m_iLv = JsonUtil.GetIntValue(dictMonster,"level");
                        }
                        StageRewardinfo.ListWaveBonus.Add(bonusInfo);
                    }           
                }
            
                if (waveReward.ContainsKey("listDna") == true)
                {
                    List<object> ListDna = JsonUtil.GetListValue(waveReward,"listDna");
                    for (int i = 0; i < ListDna.Count; i++)
                    {
                        WaveBonus bonusInfo = new WaveBonus();
                        bonusInfo.eType = WaveBonus.BONUSTYPE.Dna;
                        Dictionary<string, object> dictDna = ListDna[i] as Dictionary<string, object>;
                        if (dictDna.ContainsKey("type") == true)
                        {
                            // Writes go into the DnaInfo that the new WaveBonus already holds, so
                            // a key that is left out keeps that object's starting value.
                            bonusInfo.DnaInfo.eDna = ConstData.ParseEnum<DNA>(JsonUtil.GetStringValue(dictDna, "type"));
                        }

                        if (dictDna.ContainsKey("element") == true)
                        {
                            bonusInfo.DnaInfo.eElement = ConstData.ParseEnum<ELEMENT>(JsonUtil.GetStringValue(dictDna, "element"));
                        }

                        if (dictDna.ContainsKey("grade") == true)
                        {
                            int Star =JsonUtil.GetIntValue(dictDna,"grade");
                            bonusInfo.DnaInfo.eStar = (STAR)Star;
                        }                      

                        if (dictDna.ContainsKey("skills") == true)
                        {
                            List<object> ListDnaSkill = JsonUtil.GetListValue(dictDna,"skills");
                            // As in the research parse, only the last skill in the list ends up in
                            // DnaInfo.Skill.
                            for (int k = 0; k < ListDnaSkill.Count; k++)
                            {
                                Dictionary<string, object> dictSkill = ListDnaSkill[k] as Dictionary<string, object>;
                                NormalSkillInfo Skillinfo = new NormalSkillInfo();

                                if (dictSkill.ContainsKey("name") == true)
                                {
                                    Skillinfo.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(dictSkill, "name"));                                    
                                }

                                if (dictSkill.ContainsKey("grade") == true)
                                {
                                    Skillinfo.Grade =JsonUtil.GetIntValue(dictSkill,"grade");
                                }

                                if (dictSkill.ContainsKey("power") == true)
                                {
                                    Skillinfo.Power = JsonUtil.GetIntValue(dictSkill,"power");
                                }
                                bonusInfo.DnaInfo.Skill = Skillinfo;
                            }
                        }
                        StageRewardinfo.ListWaveBonus.Add(bonusInfo);
                    }
                }
                // Wave becomes each bonus's position in ListWaveBonus after all additions. For a
                // PvP gold bonus, a wave gold bonus and two monsters, the values are 0, 1, 2 and
                // 3. This loop runs only inside the waveRewards branch, so a PvP-only reward keeps
                // Wave as it was constructed.
                for (int i = 0; i < StageRewardinfo.ListWaveBonus.Count; i++)
                {
                    StageRewardinfo.ListWaveBonus[i].Wave = i;
                }
            }
            // The old and new user exp and level are stored side by side, each only when its key
            // is sent.
            if (dictReward.ContainsKey("oldExp") == true)
            {
                StageRewardinfo.iOldExp =JsonUtil.GetIntValue(dictReward,"oldExp");
            }
            if (dictReward.ContainsKey("oldLevel") == true)
            {
                StageRewardinfo.iOldLv = JsonUtil.GetIntValue(dictReward,"oldLevel");
            }
            if (dictReward.ContainsKey("exp") == true)
            {
                StageRewardinfo.iUserExp = JsonUtil.GetIntValue(dictReward,"exp");
            }
            if (dictReward.ContainsKey("level") == true)
            {
                StageRewardinfo.iUserLv = JsonUtil.GetIntValue(dictReward,"level");                
            }

            if (dictReward.ContainsKey("updatedMonsters") == true)
            {
                // The list is cleared before SetUpgradMonster receives the new entries. Each entry
                // keeps default values for any of id, oldLevel, oldExp, level or exp that the
                // server leaves out.
                StageRewardinfo.ListMonsterUgrade.Clear();
                List<ExpMonsterData> MonsterExpList = new List<ExpMonsterData>();
                List<object> ListUpdatedMonsters =JsonUtil.GetListValue(dictReward,"updatedMonsters");
                for (int i = 0; i < ListUpdatedMonsters.Count; i++)
                {
                    Dictionary<string, object> dictMonster = ListUpdatedMonsters[i] as Dictionary<string, object>;
                    ExpMonsterData ExpData = new ExpMonsterData();
                    if (dictMonster.ContainsKey("id") == true)
                    {
                        ExpData.iId = JsonUtil.GetIntValue(dictMonster,"id");
                    }

                    if (dictMonster.ContainsKey("oldLevel") == true)
                    {
                        ExpData.iOldLv =JsonUtil.GetIntValue(dictMonster,"oldLevel");
                    }

                    if (dictMonster.ContainsKey("oldExp") == true)
                    {
                        ExpData.iOldExp = JsonUtil.GetIntValue(dictMonster,"oldExp");
                    }

                    if (dictMonster.ContainsKey("level") == true)
                    {
                        ExpData.iLv = JsonUtil.GetIntValue(dictMonster,"level");
                    }

                    if (dictMonster.ContainsKey("exp") == true)
                    {
                        ExpData.iExp = JsonUtil.GetIntValue(dictMonster,"exp");
                    }

                    MonsterExpList.Add(ExpData);
                }
                StageRewardinfo.SetUpgradMonster(MonsterExpList);
            }

            if (dictReward.ContainsKey("updatedFailMonsters") == true)
            {
                // Parsed the same way as updatedMonsters, but nothing is cleared here before
                // SetFailUpgradMonster receives the list.
                List<ExpMonsterData> MonsterExpList = new List<ExpMonsterData>();
                List<object> ListUpdatedMonsters = JsonUtil.GetListValue(dictReward, "updatedFailMonsters");
                for (int i = 0; i < ListUpdatedMonsters.Count; i++)
                {
                    Dictionary<string, object> dictMonster = ListUpdatedMonsters[i] as Dictionary<string, object>;
                    ExpMonsterData ExpData = new ExpMonsterData();
                    if (dictMonster.ContainsKey("id") == true)
                    {
                        ExpData.iId = JsonUtil.GetIntValue(dictMonster, "id");
                    }

                    if (dictMonster.ContainsKey("oldLevel") == true)
                    {
                        ExpData.iOldLv = JsonUtil.GetIntValue(dictMonster, "oldLevel");
                    }

                    if (dictMonster.ContainsKey("oldExp") == true)
                    {
                        ExpData.iOldExp = JsonUtil.GetIntValue(dictMonster, "oldExp");
                    }

                    if (dictMonster.ContainsKey("level") == true)
                    {
                        ExpData.iLv = JsonUtil.GetIntValue(dictMonster, "level");
                    }

                    if (dictMonster.ContainsKey("exp") == true)
                    {
                        ExpData.iExp = JsonUtil.GetIntValue(dictMonster, "exp");
                    }

                    MonsterExpList.Add(ExpData);
                }
                StageRewardinfo.SetFailUpgradMonster(MonsterExpList);
            }
        }
    }
}
