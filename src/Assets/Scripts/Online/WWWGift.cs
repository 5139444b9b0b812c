/*
 * POSTs to the gifts endpoint with WWWManager headers; the base OnRequestFinished handles the
 * reply.
 */
using UnityEngine;
using System;

public class WWWGetAllGift : WWWObject {
    public string GiftId;

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/gifts/";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }
}
