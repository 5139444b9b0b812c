/*
 * POSTs completion of the achievement in AchievementId, so id 7 goes to
 * "v1/achievements/7/complete" on the server URL, with headers from WWWManager; the reply goes to
 * OnRequestFinished.
 */
using UnityEngine;
using System;

public class WWWAchievementComplete : WWWObject {
    public int AchievementId = 0;

    public WWWAchievementComplete()
        : base()
    {
        
    }

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/achievements/" + AchievementId.ToString() + "/complete";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }
}
