/*
 * Claims an ad reward: POSTs to the endpoint picked by m_eBonus, then on reply logs an analytics
 * event and applies the reward to MenuData through ParsingGetAdBonus.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

public class WWWGetAdBonus : WWWObject {

    public AdBonus m_eBonus = AdBonus.Dna;
    public MenuDataScript MenuData = null;

    public WWWGetAdBonus()
        : base()
    {
    }

    public override void StartLoad()
    {
        // Only these four bonus kinds have paths; any other AdBonus value throws
        // KeyNotFoundException.
        Dictionary<AdBonus, string> dicBonus = new Dictionary<AdBonus, string>
        {
            {AdBonus.Cash,"v1/advertise/cash"},
            {AdBonus.Dna,"v1/advertise/dna"},
            {AdBonus.Gacha,"v1/advertise/gacha"},
            {AdBonus.Complete,"v1/advertise/complete"}
        };

        strPath = PlatformConfig.ServerUrl + dicBonus[m_eBonus];
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        base.SetData(strContent);
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
        // The event is labelled with the ad network in use, and its value is MenuData.NetAdBonus,
        // not m_eBonus.
        if (Singleton<GameManager>.Instance.isAdsUnity)
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.FreeAds, NewTapjoyEvt.UnityAds.ToString(), MenuData.NetAdBonus.ToString(), 1);
        }
        else
        {
            Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.FreeAds, NewTapjoyEvt.AdColony.ToString(), MenuData.NetAdBonus.ToString(), 1);
        }
        // Parsing and applying the reward both happen in the ParsingGetAdBonus constructor.
        ParsingGetAdBonus sParsing = new ParsingGetAdBonus(dict, MenuData);
    }
}
