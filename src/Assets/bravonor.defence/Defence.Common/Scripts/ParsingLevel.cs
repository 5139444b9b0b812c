/*
 * Turns a JSON array of level records into LevelData objects held in the shared DataManager level
 * list. All the work happens in the constructor, so creating an instance is what loads the data.
 * The list is emptied first and then filled in array order, one entry per element. Each field is
 * read only when its key is present, including the nested reward block and its optional DNA reward
 * with a single skill. Absent keys leave the LevelData defaults in place.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//json파일 파싱
public class ParsingLevel
{
    //json 파일 파싱하기
    public ParsingLevel(string strContent)
    {
        strContent = strContent.Trim();
        // ListLevel is the DataManager's own list, so filling it here is how the parsed levels
        // reach the rest of the game, and clearing it keeps a second parse from appending
        // duplicates.
        List<LevelData> ListLevel = Singleton<DataManager>.Instance.ListLevel;
        ListLevel.Clear();
        // The content must be a top-level JSON array whose elements are objects, each deserialized
        // as a string-keyed dictionary.
        List<object> rootlist = MiniJSON.Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < rootlist.Count; ++i)
        {
            Dictionary<string, object> rootDic = rootlist[i] as Dictionary<string, object>;
            LevelData Data = new LevelData();
            if (rootDic.ContainsKey("level"))
            {
                Data.iLevel = JsonUtil.GetIntValue(rootDic, "level");
            }
            if (rootDic.ContainsKey("exp"))
            {
                Data.TotalExp = JsonUtil.GetIntValue(rootDic, "exp");
            }
            if (rootDic.ContainsKey("cost"))
            {
                Data.Cost = JsonUtil.GetIntValue(rootDic, "cost");
            }
            if (rootDic.ContainsKey("friends"))
            {
                Data.Friend = JsonUtil.GetIntValue(rootDic, "friends");
            }
            //max_energy
            if (rootDic.ContainsKey("max_energy"))//번개
            {
                Data.Thunder = JsonUtil.GetIntValue(rootDic, "max_energy");
            }
            //mp
            if (rootDic.ContainsKey("mp"))
            {
                Data.Mp = JsonUtil.GetIntValue(rootDic, "mp");
            }
            //reward
            if(rootDic.ContainsKey("reward"))
            {
                Dictionary<string, object> rewardDic = rootDic["reward"] as Dictionary<string, object>;
                if (rewardDic.ContainsKey("gold"))
                {
                    Data.Rewardgold = JsonUtil.GetIntValue(rewardDic, "gold");
                }
                if (rewardDic.ContainsKey("cash"))
                {
                    Data.Rewardcash = JsonUtil.GetIntValue(rewardDic, "cash");
                }
                if (rewardDic.ContainsKey("heart"))
                {
                    Data.Rewardheart = JsonUtil.GetIntValue(rewardDic, "heart");
                }
                if (rewardDic.ContainsKey("dna"))
                {
                    Dictionary<string, object> DnaDic = rewardDic["dna"] as Dictionary<string, object>;
                    // A DNA reward is attached only when its type string is non-empty; otherwise
                    // Data.RewardDna stays unset even though a dna object is present.
                    if (string.Empty != JsonUtil.GetStringValue(DnaDic, "type"))
                    {
                        DnaInfo RewardDna = new DnaInfo();
                        if (DnaDic.ContainsKey("type"))
                        {
                            RewardDna.eDna = ConstData.ParseEnum<DNA>(JsonUtil.GetStringValue(DnaDic, "type"));
                        }
                        if (DnaDic.ContainsKey("element"))
                        {
                            RewardDna.eElement = ConstData.ParseEnum<ELEMENT>(JsonUtil.GetStringValue(DnaDic, "element"));
                        }
                        if (DnaDic.ContainsKey("grade"))
                        {
                            int starValue = JsonUtil.GetIntValue(DnaDic, "grade");
                            // The numeric grade is cast straight to the STAR enum, so a grade of 3
                            // becomes (STAR)3 with no check that the enum defines that value.
                            RewardDna.eStar = (STAR)starValue;
                        }

                        if (DnaDic.ContainsKey("skills"))
                        {
                            List<object> skillsList = JsonUtil.GetListValue(DnaDic, "skills");
                            // Only the first element of skills is read; any further skills in the
                            // array are ignored.
                            Dictionary<string, object> skillDic = skillsList[0] as Dictionary<string, object>;
                            NormalSkillInfo Skill = new NormalSkillInfo();
                            if (skillDic.ContainsKey("name"))
                            {
                                Skill.Skill = ConstData.ParseEnum<MonsterSkill>(JsonUtil.GetStringValue(skillDic, "name"));
                            }
                            if (skillDic.ContainsKey("grade"))
                            {
                                Skill.Grade = JsonUtil.GetIntValue(skillDic, "grade");
                            }
                            if (skillDic.ContainsKey("power"))
                            {
                                Skill.Power = JsonUtil.GetIntValue(skillDic, "power");
                            }
                            RewardDna.Skill = Skill;
                        }
                        Data.RewardDna = RewardDna;
                    }
                }
            }
            // Entries are appended in array order, so a level's index in ListLevel follows its
            // position in the file rather than its level value.
            ListLevel.Add(Data);
        }
    }
}
