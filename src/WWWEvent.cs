/*
 * Fetches the event list with a GET that carries WWWManager's headers, then passes the raw reply
 * text to a new ParsingEvents, which is not kept.
 */
using UnityEngine;
using BestHTTP;

public class WWWEvent : WWWObject
{
    public WWWEvent()
    {
    }

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/events/";
        HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
                                                HTTPMethods.Get,
                                                OnRequestFinished);
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );
        request.Send();
    }

    public override void SetData(string strContent)
    {
        new ParsingEvents(strContent);
    }
}
