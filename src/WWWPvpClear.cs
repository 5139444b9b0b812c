/*
 * Reports the end of a PvP match. It sends the game's result state by enum name as gametype and,
 * when one applies, the selected helper's id as friendId.
 */
using UnityEngine;
using System;
using BestHTTP;
public class WWWPvpClear: WWWObject
{
    public WWWPvpClear()
    {
    }
    
    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/pvp/clear";
        
        HTTPRequest request = new HTTPRequest(new System.Uri( strPath ),
                                                HTTPMethods.Post,
                                                OnRequestFinished);
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );

        WWWForm form = new WWWForm();
        form.AddField(      "gametype",     m_sGameData.eResultState.ToString() );
        
        HelperInfo friend = Singleton<GameManager>.Instance.SelectHelper;
        if ( null != friend )
        {
            // friendId is added only when a helper is selected, is not already a friend and is
            // valid. WWWPvpStart sets SelectHelper to null when the opponent is already a friend.
            if ( false == friend.IsFriend && true == friend.IsValid )
            {
                form.AddField(      "friendId",     friend.iId );
            }
        }
        request.SetFields(form);

        request.Send();
    }
}
