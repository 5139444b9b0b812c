/*
 * Requests the server's testdata path with the shared headers and the request's default method,
 * and passes the response to the inherited OnRequestFinished handler.
 */
using UnityEngine;
using System;
using BestHTTP;

public class WWWTestData : WWWObject 
{
    public WWWTestData( ) { }

    public override void     StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "testdata/";
        HTTPRequest request = new HTTPRequest(new Uri(strPath), OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }
}
