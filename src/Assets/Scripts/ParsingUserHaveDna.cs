/*
 * Replaces GameManager.Instance.ListDna with the DNA items listed under "have_dna". Each row
 * becomes a DnaInfo, copying the star grade, DNA type, element, identified flag, skill and id for
 * each key that is present. Missing keys leave the DnaInfo defaults in place, and a response
 * without "have_dna" changes nothing.
 */
using System.Collections.Generic;

public class ParsingUserHaveDna
{
    public ParsingUserHaveDna(Dictionary<string, object> dict)
    {
        if(dict.ContainsKey("have_dna"))
        {
            GameManager.Instance.ListDna.Clear();

            List<object> list = (List<object>)dict["have_dna"];
            for(int i = 0;i < list.Count;i++)
            {
                Dictionary<string, object> row = list[i] as Dictionary<string, object>;
                DnaInfo info = new DnaInfo();

                if(row.ContainsKey("grade"))
                {
                    int grade = JsonUtil.GetIntValue(row, "grade");
                    // The integer is cast straight to STAR; C# enum casts do no range check, so an
                    // unexpected grade is stored as that raw number.
                    info.eStar = (STAR)grade;
                }

                if(row.ContainsKey("type"))
                {
                    string type = JsonUtil.GetStringValue(row, "type");
                    info.eDna = ConstData.ParseEnum<DNA>(type);
                }

                if(row.ContainsKey("element"))
                {
                    string element = JsonUtil.GetStringValue(row, "element");
                    info.eElement = ConstData.ParseEnum<ELEMENT>(element);
                }

                if(row.ContainsKey("identified"))
                {
                    // The server's identified flag is stored in bGacha, assigned directly, so
                    // false is written as well as true.
                    info.bGacha = JsonUtil.GetBoolValue(row, "identified");
                }

                if(row.ContainsKey("skills"))
                {
                    List<object> skillList = JsonUtil.GetListValue(row, "skills");
                    // DnaInfo holds a single Skill, so each pass overwrites it and only the last
                    // entry in "skills" survives; a list of three keeps the third.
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

                        info.Skill = nInfo;
                    }
                }

                if(row.ContainsKey("id"))
                {
                    info.Id = JsonUtil.GetIntValue(row, "id");
                }


                // Rows are appended in response order, even when some keys were missing.
                GameManager.Instance.ListDna.Add(info);
            }
        }
    }
}
