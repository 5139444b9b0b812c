/*
 * Fetches the list of PvP opponents and rebuilds DataManager's ListPvpSlot from the reply. Each
 * object in enemies becomes one PvpSlotData, filled field by field from the keys it has. The
 * reply's gold updates the user's gold directly, and ParseData runs last on the whole reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BestHTTP;
public class WWWPvpList : WWWObject
{
    public WWWPvpList()
    {
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/game/pvp/list";
        
        HTTPRequest request = new HTTPRequest(new System.Uri( strPath ),
                                                HTTPMethods.Post,
                                                OnRequestFinished);
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );
        request.Send();
    }

    public override void SetData(string strContent)
    {
        Dictionary<string,object> aJson = ( Dictionary<string,object> ) MiniJSON.Json.Deserialize( strContent );

        // The list is cleared before parsing, so it holds only this reply's opponents; a reply
        // without enemies leaves it empty.
        Singleton<DataManager>.Instance.ListPvpSlot.Clear();

        if ( true == aJson.ContainsKey( "gold" ) )
        {
            m_sUserInfo.Gold = JsonUtil.GetIntValue( aJson, "gold" );
        }
        if ( true == aJson.ContainsKey( "enemies" ) )
        {
            List<object> pList = JsonUtil.GetListValue( aJson, "enemies") ;
            for ( int i = 0 ; i < pList.Count ; i++ )
            {
                Dictionary<string , object> pObj = pList[i] as Dictionary<string , object>;
                // Entries that are not JSON objects are skipped and take no slot.
                if ( null != pObj )
                {

					// Any key missing from an entry leaves the matching PvpSlotData field at its
					// default.
					PvpSlotData	pSlot	=	new PvpSlotData();

                    if ( true == pObj.ContainsKey( "id" ) )
                    {
                        pSlot.UserId       = JsonUtil.GetIntValue( pObj , "id" );
                    }
                    if ( true == pObj.ContainsKey( "nickname" ) )
                    {
                        // nickname is taken with ToString, so a non-string value is stored as its
                        // text form.
                        pSlot.NickName     = pObj["nickname"].ToString();
                    }
                    if ( true == pObj.ContainsKey( "level" ) )
                    {
                        pSlot.Lv           = JsonUtil.GetIntValue( pObj , "level" );
                    }
                    if ( true == pObj.ContainsKey( "pvp_score" ) )
                    {
                        pSlot.Rating       = JsonUtil.GetIntValue( pObj , "pvp_score" );
                    }
                    if ( true == pObj.ContainsKey( "pvp_win" ) )
                    {
                        pSlot.WinCount     = JsonUtil.GetIntValue( pObj , "pvp_win" );
                    }
                    if ( true == pObj.ContainsKey( "pvp_lose" ) )
                    {
                        pSlot.LoseCount    = JsonUtil.GetIntValue( pObj , "pvp_lose" );
                    }
                    if ( true == pObj.ContainsKey( "pvp_straight" ) )
                    {
						
                        pSlot.Straight     = JsonUtil.GetIntValue( pObj , "pvp_straight" );
                    }
                    if ( true == pObj.ContainsKey( "difficulty" ) )
                    {
                        pSlot.Difficulty   = JsonUtil.GetIntValue( pObj , "difficulty" );
                    }
                    
                    if ( true == pObj.ContainsKey( "title_hero" ) )
                    {
                        // title_hero is read as level, type and element separated by slashes;
                        // "5/A/B" gives HeroLv 5, Type "A" and Element "B". A level that is not an
                        // integer leaves HeroLv at its default, but Type and Element are still
                        // set. The string must have at least three parts.
                        string strHero = JsonUtil.GetStringValue( pObj , "title_hero" );
                        string[] arrHero = strHero.Split( '/' );
                        int iLv = 0;
                        if ( true == int.TryParse( arrHero[0] , out iLv ) )
                        {
                            pSlot.HeroLv = iLv;
                        }
                        pSlot.Type = arrHero[1];
                        pSlot.Element = arrHero[2];
                        MonsterData monData = Singleton<DataManager>.Instance.GetHeroMonster( pSlot.Type , pSlot.Element );
                    }
                    
                    Singleton<DataManager>.Instance.ListPvpSlot.Add( pSlot );
                }
            }
        }

        // ParseData runs on the same reply after the gold key has been applied.
        ParseData( aJson );
    }
}
