/*
 * Sends a gacha draw request in which GachaId picks one of five gacha endpoints and IsTenGacha
 * picks a draw count of 1 or 10, posted as the count field.
 */
using UnityEngine;
using System;
using BestHTTP;
public class WWWGacha: WWWObject
{
    private GACHA m_eGacha = GACHA.TWOTHREEDNA;
    public int GachaId;
    public int IsTenGacha;
    public WWWGacha()
    {
    }

    public override void StartLoad()
    {
        // GachaId is cast straight to the GACHA enum, so it must hold the numeric value of one of
        // the cases below.
        m_eGacha = (GACHA)GachaId;
        int iDrawCount = 1;
        // Any nonzero IsTenGacha counts as a ten-draw, and 0 keeps the single draw.
        if ( 0 != IsTenGacha )    // 10번 뽑기
        {
            iDrawCount = 10;
        }
        string strGachaPath = string.Empty;
        // A value that matches none of these cases leaves strGachaPath empty, so the request goes
        // to the bare server URL.
        switch ( m_eGacha )
        {
            case GACHA.TWOTHREEDNA:
                strGachaPath = "v1/gachas/dna23";
                break;
            case GACHA.THREEFOURDNA:
                strGachaPath = "v1/gachas/dna34";
                break;
            case GACHA.FRIEND:
                strGachaPath = "v1/gachas/heart";
                break;
            case GACHA.MONSTER:
                strGachaPath = "v1/gachas/monster23";
                break;
            case GACHA.Monster_Premium:
                strGachaPath = "v1/gachas/monster34";
                break;
        }
        
        strPath = PlatformConfig.ServerUrl + strGachaPath;
        
        HTTPRequest request = new HTTPRequest(new System.Uri( strPath ),
                                                HTTPMethods.Post,
                                                OnRequestFinished);
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );

        WWWForm form = new WWWForm();
        form.AddField( "count",   iDrawCount );
        request.SetFields(form);

        request.Send();
    }

}
