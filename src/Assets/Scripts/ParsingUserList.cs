/*
 * Replaces DataManager's ListUsers with the users listed under "users". Each object row becomes a
 * UserInfo holding id, level, nickname, PvP stats, update time, hero title and a real-friend flag.
 * Rows that are not objects are skipped. AddUser then filters out the player's own id and
 * duplicates, and caps the list at 600 entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParsingUserList
{
    /// <summary>
    /// The field points at DataManager's shared list, so AddUser writes straight into it.
    /// </summary>
    List<UserInfo> ListUsers;
    public ParsingUserList(Dictionary<string, object> dict)
    {
        ListUsers = Singleton<DataManager>.Instance.ListUsers;
        if(dict.ContainsKey("users"))
        {
            // The list is cleared only when "users" is present, so a response without it keeps the
            // earlier users.
            ListUsers.Clear();
            List<object> list = (List<object>)dict["users"];

            for(int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> row = list[i] as Dictionary<string, object>;
                UserInfo info = new UserInfo();
                // Entries that are not objects give null from the as cast and are skipped
                // entirely.
                if(row != null)
                {
                    if(row.ContainsKey("id"))
                    {
                        info.iId = JsonUtil.GetIntValue(row, "id");
                    }
                    if(row.ContainsKey("level"))
                    {
                        info.iLv = JsonUtil.GetIntValue(row, "level");
                    }
                    if(row.ContainsKey("nickname"))
                    {
                        info.strNickName = row["nickname"].ToString();
                    }
                    if(row.ContainsKey("pvp_score"))
                    {
                        info.pvpscore = JsonUtil.GetIntValue(row, "pvp_score");
                    }
                    if(row.ContainsKey("pvp_win"))
                    {
                        info.PvpWin = JsonUtil.GetIntValue(row, "pvp_win");
                    }
                    if(row.ContainsKey("pvp_lose"))
                    {
                        info.PvpLose = JsonUtil.GetIntValue(row, "pvp_lose");
                    }
                    if(row.ContainsKey("updatedAt"))
                    {
                        info.UpdateDateTime = DateTime.Parse(JsonUtil.GetStringValue(row, "updatedAt"));
                    }
                    if(row.ContainsKey("title_hero"))
                    {
                        string title = JsonUtil.GetStringValue(row, "title_hero");
                        string[] datas = title.Split('/');
                        // title_hero uses the "level/dnaType/element" format; fewer than three
                        // parts or a non-numeric level throws.
                        info.iHeroLv = int.Parse(datas[0]);
                        info.strDnaType = datas[1];
                        info.strElement = datas[2];
                    }

                    if(row.ContainsKey("realfriend"))
                    {
                        if(JsonUtil.GetBoolValue(row, "realfriend"))
                        {
                            // realfriend only ever sets the flag to true; false leaves the
                            // default.
                            info.bRealFriend = true;
                        }
                    }

                    // The player's own account is excluded by comparing against
                    // GameManager.Instance.Id.
                    if(GameManager.Instance.Id != info.iId)
                        AddUser(info);
                }
            }
        }
    }

    /// <summary>
    /// Scans the list linearly, so the first user with a given id wins and later duplicates are
    /// ignored. A new user is added only while the list holds fewer than 600 entries, so the 601st
    /// unique user is dropped.
    /// </summary>
    void AddUser(UserInfo uInfo)
    {
        for(int i = 0;i < ListUsers.Count;i++)
        {
            if(ListUsers[i].iId == uInfo.iId)
            {
                return;
            }
        }

        if(ListUsers.Count < 600)
            ListUsers.Add(uInfo);
    }
}
