/*
 * Marks the current quest as completed on the server. StartLoad posts to that quest's complete
 * endpoint with the shared headers. SetData runs with the response text, sets the quest progress
 * back to Ready and records the day of completion.
 */
using UnityEngine;
using System;
using BestHTTP;

public class WWWQuestComplete : WWWObject 
{
    public WWWQuestComplete( ) { }

    public override void     StartLoad()
    {
        int iQuestID = Singleton<GameManager>.Instance.QuestId;
        strPath = PlatformConfig.ServerUrl + "v1/quests/" + iQuestID.ToString() + "/complete" ;

        HTTPRequest request = new HTTPRequest(new Uri(strPath), HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        
        if (Singleton<GameManager>.Instance.IsInfinityQuest)
        {
            WWWForm form = new WWWForm();
            // Convert.ToInt32(true) is 1, so an infinity quest posts repeat=1. Other quests post
            // no form fields.
            form.AddField("repeat", System.Convert.ToInt32(true));
            request.SetFields(form);
        }
        request.Send();
    }

    public override void SetData(string strContent)
    {
        base.SetData(strContent);

        Singleton<GameManager>.Instance.QuestProgress = QuestState.Ready;
        DateTime NowTime = DateTime.Now;
        // Only DayOfYear (1 to 366) from the device clock is stored, so the year is not kept.
        Singleton<GameManager>.Instance.SaveQuestCompleteDay = NowTime.DayOfYear;
    }
}
