/*
 * Rebuilds the owned-monster list m_ListHaveMonster from "have_monster" and registers each monster
 * with DataManager. The order is fixed: the list is cleared, InitClearFakeMonster runs, then each
 * row is parsed, added to the list and passed to DataManager.AddDicMonster. SaveDictData runs once
 * after the loop. Nothing runs at all when "have_monster" is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParsingUserHaveMonster
{
    public ParsingUserHaveMonster(Dictionary<string, object> dict)
    {
        if(dict.ContainsKey("have_monster"))
        {
            List<MonsterInfo> myMonsterList = GameManager.Instance.m_ListHaveMonster;
            myMonsterList.Clear();

            GameManager.Instance.InitClearFakeMonster();
			
            List<object> monsterList = (List<object>)dict["have_monster"];
            for(int i = 0;i < monsterList.Count;i++)
            {
                Dictionary<string, object> monster = monsterList[i] as Dictionary<string, object>;
                MonsterInfo mInfo = new MonsterInfo();
                bool Hero = false;

                // Every monster starts as NORMAL and becomes HERO only when "hero" is present and
                // true.
                mInfo.MonsterType = MONSTERTYPE.NORMAL;
                // Emptying ContainSkill first guarantees that the skill list holds only this row's
                // entries.
                mInfo.ContainSkill.Clear();

                if(monster.ContainsKey("id"))
                {
                    mInfo.id = JsonUtil.GetIntValue(monster, "id");
                }

                if(monster.ContainsKey("hero"))
                {
                    Hero = JsonUtil.GetBoolValue(monster, "hero");
                    if(Hero)
                        mInfo.MonsterType = MONSTERTYPE.HERO;
                }

                if(monster.ContainsKey("element"))
                {
                    mInfo.strElement = JsonUtil.GetStringValue(monster, "element");
                }

                if(monster.ContainsKey("type"))
                {
                    mInfo.strDnaType = JsonUtil.GetStringValue(monster, "type");

                    // A provisional grade comes from the type string's length minus one, so a
                    // three-character type gives (STAR)2.
                    int monsterGrade = mInfo.strDnaType.Length - 1;
                    mInfo.m_eGrade = (STAR)monsterGrade;
                }

                if(monster.ContainsKey("skills"))
                {
                    List<object> skillList = JsonUtil.GetListValue(monster, "skills");
                    for(int j = 0;j < skillList.Count;j++)
                    {
                        Dictionary<string, object> skill = skillList[j] as Dictionary<string, object>;
                        NormalSkillInfo nInfo = new NormalSkillInfo();
                        if(skill.ContainsKey("name"))
                        {
                            nInfo.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(skill, "name"));
                        }

                        if(skill.ContainsKey("grade"))
                        {
                            nInfo.Grade = JsonUtil.GetIntValue(skill, "grade");
                        }

                        if(skill.ContainsKey("power"))
                        {
                            nInfo.Power = JsonUtil.GetIntValue(skill, "power");
                        }

                        // Unlike DNA parsing, every skill is kept, in response order.
                        mInfo.ContainSkill.Add(nInfo);
                    }
                }

                if(monster.ContainsKey("exp"))
                {
                    mInfo.Exp = JsonUtil.GetIntValue(monster, "exp");
                }

                if(monster.ContainsKey("level"))
                {
                    mInfo.Lv = JsonUtil.GetIntValue(monster, "level");
                }

                // "grade" is read after "type", so an explicit grade overrides the length-based
                // one.
                if(monster.ContainsKey("grade"))
                {
                    int grade = JsonUtil.GetIntValue(monster, "grade");
                    mInfo.m_eGrade = (STAR)grade;
                }

                myMonsterList.Add(mInfo);
                // Each monster also goes into DataManager through AddDicMonster, using the
                // MonsterData returned by GetMonsterData.
                Singleton<DataManager>.Instance.AddDicMonster(mInfo.GetMonsterData());
            }

            // The save happens once per response, after all monsters are registered, not once per
            // monster.
            GameManager.Instance.SaveDictData();
        }
    }
}
