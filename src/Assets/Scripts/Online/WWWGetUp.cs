/*
 * Three generic download requests: a plain WWW fetch of strPath, a BestHTTP GET of strPath with or
 * without the game's headers, and a download of the movie URL that reports to caller-supplied
 * callbacks.
 */
using UnityEngine;
using BestHTTP;
using MiniJSON;

using System;

public class WWWData : WWWObject {
    public WWWData()
        : base()
    {
    }

    public override void StartLoad()
    {
        // strPath must be set before StartLoad; no finish callback is given here, so the result
        // has to be read from the www field.
        www = new WWW(strPath);
    }
}

public class WWWDocumentData : WWWObject
{
    public bool m_bMakeHeader = false;
    public WWWDocumentData() : base() { }
    public override void StartLoad()
    {
        if (true == m_bMakeHeader)
        {
            HTTPRequest request = new HTTPRequest(new Uri(strPath), OnRequestFinished);
            // Only the request that carries headers gets a 3-second connect timeout.
            request.ConnectTimeout = TimeSpan.FromSeconds(3);
            Singleton<WWWManager>.Instance.MakeHeaders(request);
            request.Send();
        }
        else
        {
            HTTPRequest request = new HTTPRequest(new Uri(strPath), OnRequestFinished);
            request.Send();
        }
        
    }
}

public class WWWMovie : WWWObject
{
    public OnRequestFinishedDelegate CallFinished;
    public BestHTTP.OnDownloadProgressDelegate OnDownloadProgress = null;

    public WWWMovie() : base()
    {
    }

    public override void StartLoad()
    {
        
        // Ignores strPath and OnRequestFinished: the reply goes straight to CallFinished, and the
        // whole request may take up to 5 minutes.
        HTTPRequest request = new HTTPRequest(new Uri(PlatformConfig.MovieUrl), CallFinished);
        request.Timeout = TimeSpan.FromMinutes(5);
        request.OnProgress = OnDownloadProgress;
        request.Send();
    }
}
