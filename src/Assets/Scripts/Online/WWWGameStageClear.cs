/*
 * These are the stage-related server calls, each a WWWObject subclass. Each builds a URL from
 * PlatformConfig.ServerUrl, usually with the stage number from m_sGameData.SendStage, lets
 * WWWManager.MakeHeaders add headers, and sends a BestHTTP request whose completion goes to
 * OnRequestFinished. The classes whose responses matter override SetData to parse the returned
 * text: clear records won event stages, the event list rebuilds DataManager.ListViewEvent, and
 * refresh updates the user's diamond count. Continue and fail only post and leave response
 * handling to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WWWClearStage : WWWObject
{
    public WWWClearStage()
        : base()
    {        
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/stages/" + m_sGameData.SendStage.ToString() + "/clear";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        WWWForm bodyform = new WWWForm();
        // The result state is sent by its enum name, and the kill achievements as a JSON string
        // field.
        bodyform.AddField("gametype", m_sGameData.eResultState.ToString());
        bodyform.AddField("achievementKill", new JsonKillMonster().ToJson());

        HelperInfo sHelper = Singleton<GameManager>.Instance.SelectHelper;
        // A helper's id goes into the body only when a helper is selected, is not a friend and is
        // valid.
        if (null != sHelper && false == sHelper.IsFriend && true == sHelper.IsValid)
        {
            bodyform.AddField("friendId", sHelper.iId);
        }

        request.SetFields(bodyform);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        // The base parsing runs first, and the stage is then added to the cleared event stages
        // only when the result was an event win.
        base.SetData(strContent);

        if (ResultState.eventWin == m_sGameData.eResultState)
        {
            Singleton<GameManager>.Instance.AddClearEventStage(m_sGameData.SendStage);
        }
    }
    
}

public class WWWContinue : WWWObject
{
    public WWWContinue()
        : base()
    {        
    }

    public override void OnStartLoad()
    {
        // The stage number is carried in the path, and the request has headers but no body.
        strPath = PlatformConfig.ServerUrl + "v1/game/stages/" + m_sGameData.SendStage.ToString() + "/continue";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }   
}

public class WWWEventStageList : WWWObject
{
    public WWWEventStageList() : base()
    {
    }

    /// <summary>
    /// This class overrides StartLoad rather than OnStartLoad. It also uses the constructor without
    /// a method argument, which BestHTTP sends as a GET.
    /// </summary>
    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/eventstage";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
        JsonToEventStage(dict);
    }

    void JsonToEventStage(Dictionary<string, object> dict)
    {
        if (dict.ContainsKey("daily_stages"))
        {
            List<EventViewInfo> ListViewEvent = Singleton<DataManager>.Instance.ListViewEvent;
            // The shared list is emptied in place, so anything holding the same reference sees the
            // rebuilt contents. If "daily_stages" is absent, the list is left untouched.
            ListViewEvent.Clear();
            List<EventViewInfo> dataList = new List<EventViewInfo>();

            List<object> listDailyStage = JsonUtil.GetListValue(dict, "daily_stages");
            for (int i = 0; i < listDailyStage.Count; i++)
            {
                EventViewInfo sInfo = new EventViewInfo();
                Dictionary<string, object> dicStage = listDailyStage[i] as Dictionary<string, object>;
                // A key missing from a stage entry leaves that field at its default value.
                if (dicStage.ContainsKey("level"))
                {
                    sInfo.iLv = JsonUtil.GetIntValue(dicStage, "level");
                }
                if (dicStage.ContainsKey("stage"))
                {
                    sInfo.StageId = JsonUtil.GetIntValue(dicStage, "stage");
                }
                if (dicStage.ContainsKey("week"))
                {
                    sInfo.iWeek = JsonUtil.GetIntValue(dicStage, "week");
                }
                if (dicStage.ContainsKey("text_difficulty"))
                {
                    sInfo.strDifficulty = JsonUtil.GetStringValue(dicStage, "text_difficulty");
                }
                if (dicStage.ContainsKey("text_name"))
                {
                    sInfo.strName = JsonUtil.GetStringValue(dicStage, "text_name");
                }
                if (dicStage.ContainsKey("monster_exp"))
                {
                    sInfo.iMonsterExp = JsonUtil.GetIntValue(dicStage, "monster_exp");
                }
                if(dicStage.ContainsKey("exp"))
                {
                    sInfo.iExp = JsonUtil.GetIntValue(dicStage, "exp");
                }
                if(dicStage.ContainsKey("gold"))
                {
                    sInfo.iGold = JsonUtil.GetIntValue(dicStage, "gold");
                }
                if(dicStage.ContainsKey("energy"))
                {
                    sInfo.iEnergy = JsonUtil.GetIntValue(dicStage, "energy");
                }

                dataList.Add(sInfo);
            }

            // The list is built by insertion sort on iLv. The first entry seeds it, and each later
            // entry goes before the first entry with a strictly higher level, or at the end if
            // there is none. Equal levels therefore keep server order. For example, levels 3,1,3,2
            // give [3], then [1,3], then [1,3,3], then [1,2,3,3].
            if (0 < dataList.Count)
            {
                ListViewEvent.Add(dataList[0]);
            }

            for (int i = 1; i < dataList.Count; i++)
            {
                EventViewInfo sInfo = dataList[i];
                bool bFind = false;
                for (int j = 0; j < ListViewEvent.Count; j++ )
                {
                    EventViewInfo sInfoReal = ListViewEvent[j];
                    if(sInfo.iLv < sInfoReal.iLv)
                    {
                        ListViewEvent.Insert(j, sInfo);
                        bFind = true;
                        break;
                    }
                }

                if (false == bFind)
                {
                    ListViewEvent.Add(sInfo);
                }
            }
        }
    }
}

public class WWWRefreshMp : WWWObject
{
    public WWWRefreshMp()
        : base()
    {        
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/stages/" + m_sGameData.SendStage.ToString() + "/refresh";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;

        // The diamond count is overwritten only when the response carries "diamond"; otherwise the
        // current DP stays.
        if(dict.ContainsKey("diamond"))
        {
            m_sUserInfo.DP = JsonUtil.GetIntValue(dict, "diamond");
        }
    }
}

public class WWWStageFail : WWWObject
{
    public WWWStageFail()
        : base()
    {
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/stages/" + m_sGameData.SendStage.ToString() + "/fail";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);

        WWWForm bodyform = new WWWForm();
        // The fail report sends the current deck as JSON together with the selected deck value
        // from GameManager.
        bodyform.AddField("deck", new JsonDeck().ToJson());
        bodyform.AddField("selected_deck", Singleton<GameManager>.Instance.SelectDeck);

        request.SetFields(bodyform);
        request.Send();
    }
}
