/*
 * POSTs a tip bonus request and, on reply, stores the reply's diabonus value in
 * MenuData.iIncreaseDp.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WWWGetTipDia : WWWObject
{
    public MenuDataScript MenuData = null;
    public WWWGetTipDia()
        : base()
    {
    }
    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/tip/bonus/";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void ParseData(Dictionary<string, object> dict)
    {
        // Base parsing runs first; when diabonus is absent, iIncreaseDp keeps its earlier value.
        base.ParseData(dict);
        if (dict.ContainsKey("diabonus"))
        {
            MenuData.iIncreaseDp = JsonUtil.GetIntValue(dict, "diabonus");
        }

    }
}
