/*
 * Loads monster skill definitions from a JSON array into DataManager's DicMonsterSkill, keyed by
 * the skill enum parsed from each element's TITLE. Parse clears the dictionary first. It then
 * builds a MonsterSkillData per element by copying the keys that are present, and stores it under
 * its SkillType. Unlike several sibling loaders, this one runs through an overridden Parse method
 * on a ParsingBase subclass rather than in its constructor.
 */
using MiniJSON;

using System.Collections.Generic;
using UnityEngine;

public class ParsingMonsterSkill : ParsingBase
{
    /// <summary>
    /// Construction does nothing beyond the base constructor; Parse must be called with the content
    /// to load anything.
    /// </summary>
    public ParsingMonsterSkill() : base()
    {

    }

    public override void Parse(string strContent)
    {
        // This is the dictionary held by DataManager, so clearing and assigning here replace the
        // shared skill table.
        Dictionary<MonsterSkill, MonsterSkillData> Skills = Singleton<DataManager>.Instance.DicMonsterSkill;
        Skills.Clear();
        List<object> listMonsterSkillData = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < listMonsterSkillData.Count; i++)
        {
            Dictionary<string, object> pairMonsterSkillData = listMonsterSkillData[i] as Dictionary<string, object>;
            MonsterSkillData data = new MonsterSkillData();

            if (pairMonsterSkillData.ContainsKey("TITLE") == true)
            {
                string skill = JsonUtil.GetStringValue(pairMonsterSkillData, "TITLE");
                // TITLE becomes the MonsterSkill enum value that serves as the dictionary key at
                // the end of the loop.
                data.SkillType = ConstData.ParseEnum<MonsterSkill>(skill);
            }

            if (pairMonsterSkillData.ContainsKey("NameIdx") == true)
            {
                data.NameIdx = JsonUtil.GetStringValue(pairMonsterSkillData, "NameIdx");
            }

            if (pairMonsterSkillData.ContainsKey("CommentIdx") == true)
            {
                data.CommentIdx = JsonUtil.GetStringValue(pairMonsterSkillData, "CommentIdx");
            }

            if (pairMonsterSkillData.ContainsKey("per") == true)
            {
                data.Percent = JsonUtil.GetIntValue(pairMonsterSkillData, "per");
            }

            if (pairMonsterSkillData.ContainsKey("S_VALUE_1") == true)
            {
                // The three S_VALUE keys fill slots 0, 1 and 2 of GradeValue. This relies on
                // MonsterSkillData already allocating that array with at least three elements.
                data.GradeValue[0] = JsonUtil.GetFloatValue(pairMonsterSkillData, "S_VALUE_1");
            }
            if (pairMonsterSkillData.ContainsKey("S_VALUE_2") == true)
            {
                data.GradeValue[1] = JsonUtil.GetFloatValue(pairMonsterSkillData, "S_VALUE_2");
            }
            if (pairMonsterSkillData.ContainsKey("S_VALUE_3") == true)
            {
                data.GradeValue[2] = JsonUtil.GetFloatValue(pairMonsterSkillData, "S_VALUE_3");
            }
            if (pairMonsterSkillData.ContainsKey("DISPLAY") == true)
            {
                string displaytype = JsonUtil.GetStringValue(pairMonsterSkillData, "DISPLAY");
              
            }

            if (pairMonsterSkillData.ContainsKey("EffectPos") == true)
            {
                data.EffectPos = JsonUtil.GetStringValue(pairMonsterSkillData, "EffectPos");
            }

            if (pairMonsterSkillData.ContainsKey("Effect") == true)
            {
                // IsEffect becomes true only when an Effect key exists, so entries without one
                // keep the default flag.
                data.IsEffect = true;
                data.Effect = JsonUtil.GetStringValue(pairMonsterSkillData, "Effect");
            }

            if (pairMonsterSkillData.ContainsKey("Time") == true)
            {
                data.Time = JsonUtil.GetFloatValue(pairMonsterSkillData, "Time");
            }

            // The indexer assigns rather than adds, so a repeated TITLE replaces the earlier entry
            // without throwing. An element with no TITLE is stored under SkillType's default
            // value.
            Skills[data.SkillType] = data;
        }
    }
}
