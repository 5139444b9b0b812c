/*
 * Claims a Facebook bonus by POSTing eType's name to the bonus endpoint, then hands the reply to
 * the same ParsingGetAdBonus used for ad rewards.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class WWWGetFacebookBonus : WWWObject
{

    public facebooktype eType;
    public MenuDataScript MenuData = null;

    public WWWGetFacebookBonus()
        : base()
    {
    }

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/facebook/bonus";

        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        WWWForm bodyform = new WWWForm();
        
        // The enum member's name is sent as text, so renaming a facebooktype member changes what
        // the server receives.
        bodyform.AddField("bonustype", eType.ToString());
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.SetFields(bodyform);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        base.SetData(strContent);
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
        ParsingGetAdBonus sParsing = new ParsingGetAdBonus(dict, MenuData);
    }

}
