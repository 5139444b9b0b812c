/*
 * Rebuilds DataManager's ListEventStage from a JSON array of event stages at construction time,
 * clearing the list first. Each stage object yields one StageData: top-level Index, Name and Day;
 * a SetData object with stage settings; a view object listing preview monsters and heroes; and an
 * allwave list in which each wave carries its own monsters, heroes and enemies. Every key is
 * optional and absent keys leave defaults, but a nested object or list of the wrong JSON type
 * makes its as-cast return null and the next access throw.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 이벤트 스테이지 파일 파싱
/// </summary>
public class ParsingEventStage {

	public ParsingEventStage(string strContent)
	{
        List<StageData> listData = Singleton<DataManager>.Instance.ListEventStage;
        listData.Clear();

        // The content must be a top-level JSON array of stage objects.
        List<object> arr = Json.Deserialize(strContent) as List<object>;

        for (int i = 0; i < arr.Count; i++)
        {
            Dictionary<string, object> dic = arr[i] as Dictionary<string, object>;
            
            StageData data = new StageData();

            // The stage id comes from capital-I "Index", unlike the lower-case keys in other
            // tables; keys are matched case-sensitively.
            if (dic.ContainsKey("Index"))
            {
                data.iStageId = JsonUtil.GetIntValue(dic, "Index");
            }

            // This top-level Name is overwritten by SetData's Name when both are present, because
            // SetData is read afterwards.
            if (dic.ContainsKey("Name"))
            {
                data.strName = JsonUtil.GetStringValue(dic, "Name");
            }

            if (dic.ContainsKey("Day"))
            {
                // Day is kept as raw text in strDay, not converted to a number or date.
                data.strDay = JsonUtil.GetStringValue(dic, "Day");
            }

            // SetData groups the per-stage settings; without it, thunder, area, background, gold,
            // HP values, enemy position, infinity and difficulty all stay at their defaults.
            if (dic.ContainsKey("SetData"))
            {
                // SetData must be a JSON object; any other value makes the cast null and the first
                // ContainsKey throw.
                Dictionary<string, object> SetData = dic["SetData"] as Dictionary<string, object>;

                if (SetData.ContainsKey("thunder"))
                {
                    data.iThunder = JsonUtil.GetIntValue(SetData, "thunder");
                }

                if (SetData.ContainsKey("Area"))
                {
                    // Area must name a QUESTAREA member, as converted by ConstData.ParseEnum.
                    data.Area = ConstData.ParseEnum<QUESTAREA>(JsonUtil.GetStringValue(SetData, "Area"));
                }

                if (SetData.ContainsKey("BackGround"))
                {
                    data.BackGround = JsonUtil.GetStringValue(SetData, "BackGround");
                }

                if (SetData.ContainsKey("StageGold"))
                {
                    data.iStageGold = JsonUtil.GetIntValue(SetData, "StageGold");
                }

                if (SetData.ContainsKey("PortalHp"))
                {
                    data.fPortalHp = JsonUtil.GetFloatValue(SetData, "PortalHp");
                }

                if (SetData.ContainsKey("EnemyHp"))
                {
                    data.fEnemyHp = JsonUtil.GetFloatValue(SetData, "EnemyHp");
                }

                if (SetData.ContainsKey("EnemyPos"))
                {
                    data.fEnemyPos = JsonUtil.GetFloatValue(SetData, "EnemyPos");
                }

                if (SetData.ContainsKey("Infinity"))
                {
                    // Infinity is a string flag: only the exact text "On" sets it to true; "on",
                    // "Off" or any other value leaves Infinity at its default.
                    if ("On" == JsonUtil.GetStringValue(SetData, "Infinity"))
                    {
                        data.Infinity = true;
                    }
                }

                if (SetData.ContainsKey("Difficult"))
                {
                    data.strDifficult = JsonUtil.GetStringValue(SetData, "Difficult");
                }

                // Read after the top-level Name, so this value wins when both exist.
                if (SetData.ContainsKey("Name"))
                {
                    data.strName = JsonUtil.GetStringValue(SetData, "Name");
                }
            }

            // TotalView is cleared so it holds only what this view lists: monsters first, then
            // heroes, each in list order.
            if (dic.ContainsKey("view"))
            {
                data.TotalView.Clear();

                Dictionary<string, object> view = dic["view"] as Dictionary<string, object>;

                if (view.ContainsKey("monsters"))
                {
                    // Preview monsters carry DNA and ELEMENT as strings and LV as an int; their
                    // eType is left at ViewMonsterData's default.
                    List<object> monsters = view["monsters"] as List<object>;
                    for (int j = 0; j < monsters.Count; j++)
                    {
                        ViewMonsterData viewData = new ViewMonsterData();
                        Dictionary<string, object> monster = monsters[j] as Dictionary<string, object>;

                        if (monster.ContainsKey("DNA"))
                        {
                            viewData.strDnaType = JsonUtil.GetStringValue(monster, "DNA");
                        }

                        if (monster.ContainsKey("ELEMENT"))
                        {
                            viewData.strElementType = JsonUtil.GetStringValue(monster, "ELEMENT");
                        }

                        if (monster.ContainsKey("LV"))
                        {
                            viewData.iLv = JsonUtil.GetIntValue(monster, "LV");
                        }

                        data.TotalView.Add(viewData);
                    }
                }

                if (view.ContainsKey("heros"))
                {
                    List<object> heros = view["heros"] as List<object>;
                    // Hero preview entries read the same DNA, ELEMENT and LV keys as preview
                    // monsters.
                    for (int j = 0; j < heros.Count; j++)
                    {
                        ViewMonsterData viewData = new ViewMonsterData();
                        // The MONSTERTYPE.HERO tag is the only field that separates heroes from
                        // monsters inside TotalView.
                        viewData.eType = MONSTERTYPE.HERO;
                        Dictionary<string, object> hero = heros[j] as Dictionary<string, object>;

                        if (hero.ContainsKey("DNA"))
                        {
                            viewData.strDnaType = JsonUtil.GetStringValue(hero, "DNA");
                        }

                        if (hero.ContainsKey("ELEMENT"))
                        {
                            viewData.strElementType = JsonUtil.GetStringValue(hero, "ELEMENT");
                        }

                        if (hero.ContainsKey("LV"))
                        {
                            viewData.iLv = JsonUtil.GetIntValue(hero, "LV");
                        }

                        data.TotalView.Add(viewData);
                    }
                }
            }

            // Each allwave entry becomes one WaveData appended to TotalWave in file order; the
            // wave number comes from its wave key, not its position.
            if (dic.ContainsKey("allwave"))
            {
                List<object> allwave = dic["allwave"] as List<object>;
                for (int j = 0; j < allwave.Count; j++)
                {
                    Dictionary<string, object> wave = allwave[j] as Dictionary<string, object>;
                    WaveData waveData = new WaveData();

                    if (wave.ContainsKey("wave"))
                    {
                        waveData.Wave = JsonUtil.GetIntValue(wave, "wave");
                    }

                    // Wave monsters use DNA, ELEMENT and LV plus a Skill list and StartTime,
                    // EndTime and Count; they do not read StarSkillTime or CoolTime.
                    if (wave.ContainsKey("monsters"))
                    {
                        List<object> monsters = wave["monsters"] as List<object>;
                        for (int k = 0; k < monsters.Count; k++)
                        {
                            WaveMonsterData monsterData = new WaveMonsterData();
                            Dictionary<string, object> monster = monsters[k] as Dictionary<string, object>;

                            if (monster.ContainsKey("DNA"))
                            {
                                // DNA and ELEMENT are stored as raw strings, not parsed into enums
                                // at load time.
                                monsterData.strDnaType = JsonUtil.GetStringValue(monster, "DNA");                                
                            }

                            if (monster.ContainsKey("ELEMENT"))
                            {
                                monsterData.strElementType = JsonUtil.GetStringValue(monster, "ELEMENT");
                            }

                            if (monster.ContainsKey("LV"))
                            {
                                monsterData.iLv = JsonUtil.GetIntValue(monster, "LV");
                            }

                            if (monster.ContainsKey("Skill"))
                            {
                                // Each skill object gives a MonsterSkill name, a grade and a
                                // power; skills are added to ContainSkill in list order, and a
                                // missing name leaves Skill at its default.
                                List<object> skills = JsonUtil.GetListValue(monster, "Skill");
                                for (int l = 0; l < skills.Count; l ++)
                                {
                                    Dictionary<string, object> skill = skills[l] as Dictionary<string, object>;
                                    NormalSkillInfo info = new NormalSkillInfo();

                                    if (skill.ContainsKey("name"))
                                    {
                                        info.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(skill, "name"));
                                    }

                                    if (skill.ContainsKey("grade"))
                                    {
                                        info.Grade = JsonUtil.GetIntValue(skill, "grade");
                                    }

                                    if (skill.ContainsKey("power"))
                                    {
                                        info.Power = JsonUtil.GetIntValue(skill, "power");
                                    }

                                    monsterData.ContainSkill.Add(info);
                                }
                            }

                            if (monster.ContainsKey("StartTime"))
                            {
                                // StartTime and EndTime are read as floats and Count as an int;
                                // any of them missing stays at WaveMonsterData's default.
                                monsterData.fStartTime = JsonUtil.GetFloatValue(monster, "StartTime");                                    
                            }

                            if (monster.ContainsKey("EndTime"))
                            {
                                monsterData.fEndTime = JsonUtil.GetFloatValue(monster, "EndTime");                               
                            }

                            if (monster.ContainsKey("Count"))
                            {
                                monsterData.iCount = JsonUtil.GetIntValue(monster, "Count");
                            }

                            waveData.AllMonsters.Add(monsterData);
                        }
                    }

                    // Heroes have no Skill list here; instead they read StarSkillTime and CoolTime
                    // alongside the same DNA, ELEMENT, LV and timing fields.
                    if (wave.ContainsKey("heros"))
                    {
                        List<object> heros = wave["heros"] as List<object>;
                        for (int k = 0; k < heros.Count; k++)
                        {
                            WaveMonsterData heroData = new WaveMonsterData();
                            Dictionary<string, object> hero = heros[k] as Dictionary<string, object>;

                            if (hero.ContainsKey("DNA"))
                            {
                                heroData.strDnaType = JsonUtil.GetStringValue(hero, "DNA");                                
                            }

                            if (hero.ContainsKey("ELEMENT"))
                            {
                                heroData.strElementType = JsonUtil.GetStringValue(hero, "ELEMENT");
                            }

                            if (hero.ContainsKey("LV"))
                            {
                                heroData.iLv = JsonUtil.GetIntValue(hero, "LV");
                            }

                            if (hero.ContainsKey("StartTime"))
                            {
                                heroData.fStartTime = JsonUtil.GetFloatValue(hero, "StartTime");
                            }

                            if (hero.ContainsKey("EndTime"))
                            {
                                heroData.fEndTime = JsonUtil.GetFloatValue(hero, "EndTime");
                            }

                            if (hero.ContainsKey("Count"))
                            {
                                heroData.iCount = JsonUtil.GetIntValue(hero, "Count");
                            }

                            if (hero.ContainsKey("StarSkillTime"))
                            {
                                // The JSON key is spelled StarSkillTime, matched exactly, and its
                                // value goes into fStartSkillTime.
                                heroData.fStartSkillTime = JsonUtil.GetFloatValue(hero, "StarSkillTime");                                    
                            }

                            if (hero.ContainsKey("CoolTime"))
                            {
                                // CoolTime is read only for heroes and enemies, never for wave
                                // monsters.
                                heroData.fCoolTime = JsonUtil.GetFloatValue(hero, "CoolTime");                                
                            }

                            waveData.AllHeros.Add(heroData);
                        }
                    }

                    // Enemies are identified by idx instead of DNA and ELEMENT, and read every
                    // other field used by monsters or heroes: LV, Skill, StartTime, EndTime,
                    // Count, StarSkillTime and CoolTime.
                    if (wave.ContainsKey("enemys"))
                    {
                        List<object> enemys = wave["enemys"] as List<object>;
                        for (int k = 0; k < enemys.Count; k++)
                        {
                            WaveMonsterData enemyData = new WaveMonsterData();
                            Dictionary<string, object> enemy = enemys[k] as Dictionary<string, object>;

                            if (enemy.ContainsKey("idx"))
                            {
                                enemyData.iEnemyIdx = JsonUtil.GetIntValue(enemy, "idx");
                            }                         

                            if (enemy.ContainsKey("LV"))
                            {
                                enemyData.iLv = JsonUtil.GetIntValue(enemy, "LV");
                            }

                            if (enemy.ContainsKey("Skill"))
                            {
                                // Enemy skills are parsed exactly like wave monster skills and
                                // appended to the enemy's ContainSkill.
                                List<object> skills = JsonUtil.GetListValue(enemy, "Skill");
                                for (int l = 0; l < skills.Count; l ++)
                                {
                                    Dictionary<string, object> skill = skills[l] as Dictionary<string, object>;
                                    NormalSkillInfo info = new NormalSkillInfo();

                                    if (skill.ContainsKey("name"))
                                    {
                                        info.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(skill, "name"));
                                    }

                                    if (skill.ContainsKey("grade"))
                                    {
                                        info.Grade = JsonUtil.GetIntValue(skill, "grade");
                                    }

                                    if (skill.ContainsKey("power"))
                                    {
                                        info.Power = JsonUtil.GetIntValue(skill, "power");
                                    }

                                    enemyData.ContainSkill.Add(info);
                                }                                
                            }

                            if (enemy.ContainsKey("StartTime"))
                            {
                                enemyData.fStartTime = JsonUtil.GetFloatValue(enemy, "StartTime");
                            }

                            if (enemy.ContainsKey("EndTime"))
                            {
                                enemyData.fEndTime = JsonUtil.GetFloatValue(enemy, "EndTime");
                            }

                            if (enemy.ContainsKey("Count"))
                            {
                                enemyData.iCount = JsonUtil.GetIntValue(enemy, "Count");
                            }

                            if (enemy.ContainsKey("StarSkillTime"))
                            {
                                enemyData.fStartSkillTime = JsonUtil.GetFloatValue(enemy, "StarSkillTime");
                            }

                            if (enemy.ContainsKey("CoolTime"))
                            {
                                enemyData.fCoolTime = JsonUtil.GetFloatValue(enemy, "CoolTime");
                            }

                            // All three groups share WaveMonsterData, so AllMonsters, AllHeros and
                            // AllEnemy differ only in which list an entry lands in and which keys
                            // were read for it.
                            waveData.AllEnemy.Add(enemyData);
                        }
                    }

                    // The wave is added even if it lists no monsters, heroes or enemies.
                    data.TotalWave.Add(waveData);
                }
            }

            // The stage is appended even when its object had no recognised keys, so every object
            // in the array produces one StageData.
            listData.Add(data);
        }
	}
	
}
