/*
 * Posts a DNA sell request with the DNASELL string as the dna form field; this class has no
 * SetData override, so the base class handles the reply.
 */
using UnityEngine;
using System;
using BestHTTP;
public class WWWDnaSell: WWWObject
{
    /// <summary>
    /// Read when StartLoad builds the form, so it must be set before StartLoad is called.
    /// </summary>
    public string DNASELL = string.Empty;

    public WWWDnaSell()
    {
    }

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/dnas/sell";
        
        HTTPRequest request = new HTTPRequest(new System.Uri( strPath ),
                                                HTTPMethods.Post,
                                                OnRequestFinished);
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );

        WWWForm form = new WWWForm();
        form.AddField(      "dna",     DNASELL );
        
        request.SetFields( form );
        request.Send();
    }
}
