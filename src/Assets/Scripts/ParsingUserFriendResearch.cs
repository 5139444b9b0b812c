using System.Collections.Generic;

public class ParsingUserFriendResearch
{
    /// <summary>
    /// Rebuilds the user's friend research list from a parsed response. Rows are kept only if they
    /// pass the join, capacity and DNA checks below; the limits 3 and 3 are local to this
    /// constructor.
    /// </summary>
    public ParsingUserFriendResearch(Dictionary<string, object> dict)
    {
        int TotalFriendMax = 3;
        int DnaMax = 3;
        // When the key is absent the existing list is left untouched; when present it is fully
        // replaced, even by an empty array.
        if(dict.ContainsKey("listFriendResearch"))
        {
            ControlUserInfo control = GameManager.Instance.ControlUser;
            control.ListFriendResearch.Clear();
            List<object> list = JsonUtil.GetListValue(dict, "listFriendResearch");
            for(int i = 0;i < list.Count;i++)
            {
                Dictionary<string, object> row = list[i] as Dictionary<string, object>;
                ResearchInfo reserch = new ResearchInfo();
                if(row.ContainsKey("id"))
                {
                    reserch.UserId = JsonUtil.GetIntValue(row, "id");
                }

                // ResearchId must be read before the join check below, since that check keys on
                // it.
                if(row.ContainsKey("researchId"))
                {
                    reserch.ResearchId = JsonUtil.GetStringValue(row, "researchId");
                }

                // Research the user has already joined is left out of this list.
                if(control.IsContainJoinResearch(reserch.ResearchId))
                {
                    continue;
                }

                if(row.ContainsKey("slot"))
                {
                    reserch.Slot = JsonUtil.GetIntValue(row, "slot");
                }

                if(row.ContainsKey("nickname"))
                {
                    reserch.NickName = row["nickname"].ToString();
                }

                if(row.ContainsKey("level"))
                {
                    reserch.Lv = JsonUtil.GetIntValue(row, "level");
                }

                // Expected form is "level/dna/element", for example "5/A/B" giving iHeroLv 5,
                // strDnaType "A", strElement "B". Fewer than three parts or a non-numeric level
                // throws and aborts the whole parse.
                if(row.ContainsKey("title_hero"))
                {
                    string title = JsonUtil.GetStringValue(row, "title_hero");
                    string[] info = title.Split('/');
                    reserch.iHeroLv = int.Parse(info[0]);
                    reserch.strDnaType = info[1];
                    reserch.strElement = info[2];
                }

                if(row.ContainsKey("joinUser"))
                {
                    List<object> joinUser = (List<object>)row["joinUser"];
                    // A row whose join list already holds 3 or more users is dropped entirely.
                    if(TotalFriendMax <= joinUser.Count)
                    {
                        continue;
                    }

                    for(int h = 0;h < joinUser.Count;h++)
                    {
                        Dictionary<string, object> row_help = joinUser[h] as Dictionary<string, object>;
                        HelperInfo mInfo = new HelperInfo();
                        if(row_help.ContainsKey("id"))
                        {
                            mInfo.iId = JsonUtil.GetIntValue(row_help, "id");
                        }

                        if(row_help.ContainsKey("nickname"))
                        {
                            mInfo.strNickName = row_help["nickname"].ToString();
                        }

                        if(row_help.ContainsKey("level"))
                        {
                            mInfo.iLv = JsonUtil.GetIntValue(row_help, "level");
                        }

                        if(row_help.ContainsKey("title_hero"))
                        {
                            string title = JsonUtil.GetStringValue(row_help, "title_hero");
                            string[] info = title.Split('/');
                            mInfo.iHeroLv = int.Parse(info[0]);
                            mInfo.strDnaType = info[1];
                            mInfo.strElement = info[2];
                        }

                        reserch.ListJoinFriend.Add(mInfo);
                    }
                }

                if(row.ContainsKey("completeDate"))
                {
                    string date = JsonUtil.GetStringValue(row, "completeDate");
                    // DateTime.Parse follows the current culture and throws on an unrecognised
                    // string.
                    reserch.CompleteDateTime = System.DateTime.Parse(date);
                }

                if(row.ContainsKey("listDna"))
                {
                    List<object> list_dna = (List<object>)row["listDna"];
                    // A row with fewer than 3 DNA entries is dropped, even though its helpers were
                    // already collected above.
                    if(DnaMax > list_dna.Count)
                    {
                        continue;
                    }

                    for(int j = 0;j < list_dna.Count;j++)
                    {
                        Dictionary<string, object> row_dna = list_dna[j] as Dictionary<string, object>;
                        DnaInfo info = new DnaInfo();

                        if(row_dna.ContainsKey("id"))
                        {
                            info.Id = JsonUtil.GetIntValue(row_dna, "id");
                        }

                        if(row_dna.ContainsKey("identified"))
                        {
                            if(JsonUtil.GetBoolValue(row_dna, "identified"))
                            {
                                info.bGacha = true;
                            }
                        }

                        if(row_dna.ContainsKey("grade"))
                        {
                            int grade = JsonUtil.GetIntValue(row_dna, "grade");
                            // The cast accepts any integer, including values that are not defined
                            // STAR members.
                            info.eStar = (STAR)grade;
                        }

                        if(row_dna.ContainsKey("element"))
                        {
                            string element = JsonUtil.GetStringValue(row_dna, "element");
                            info.eElement = ConstData.ParseEnum<ELEMENT>(element);
                        }

                        if(row_dna.ContainsKey("type"))
                        {
                            string type = JsonUtil.GetStringValue(row_dna, "type");
                            info.eDna = ConstData.ParseEnum<DNA>(type);
                        }

                        if(row_dna.ContainsKey("skills"))
                        {
                            List<object> skillList = JsonUtil.GetListValue(row_dna, "skills");
                            for(int k = 0;k < skillList.Count;k++)
                            {
                                Dictionary<string, object> skill = skillList[k] as Dictionary<string, object>;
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
                                    nInfo.Power  = JsonUtil.GetIntValue(skill, "power");
                                }

                                info.Skill = nInfo;
                            }
                        }
                        reserch.ListDna.Add(info);
                    }
                }
                // Only rows that reached this point are added; any continue above discards the
                // partly filled entry.
                control.ListFriendResearch.Add(reserch);
            }
        }
    }
}
