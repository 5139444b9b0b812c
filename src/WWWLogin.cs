/*
 * Logs the user in with stored credentials when an ID exists, the user info's Gid when
 * IsGamecenterLogin is set, an optional nickname and the current language. SetData checks the
 * status first and stops early on nickname statuses. Otherwise it parses the reply, fills the
 * monster dictionary from viewed stages, loads or repairs the deck, pushes user data to Tapjoy and
 * finally sets CompleteLogin.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using TapjoyUnity;

public class WWWLogin : WWWObject
{
    /// <summary>
    /// Sent only when non-empty.
    /// </summary>
    public string NickName = string.Empty;

    public WWWLogin()
    {
    }

    public override void OnStartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/user/login";
        
        HTTPRequest request = new HTTPRequest(new System.Uri(strPath),
                                                HTTPMethods.Post,
                                                OnRequestFinished);

        WWWForm form = new WWWForm();
        // id and accessToken are always sent together, and only when ID is 0 or above.
        if( -1 < Singleton<WWWManager>.Instance.ID )
        {
            form.AddField( "id", Singleton<WWWManager>.Instance.ID.ToString() );
            form.AddField( "accessToken", Singleton<WWWManager>.Instance.AccessToken );
        }
        if( Singleton<GameManager>.Instance.IsGamecenterLogin )
        {
            form.AddField( "gId", m_sUserInfo.Gid );
        }
        if ( false == string.IsNullOrEmpty( NickName ) )
        {
            form.AddField( "nickname" , NickName );
        }
        form.AddField(	"language",		Language.CurrentLanguage().ToString() );
        
        Singleton<WWWManager>.Instance.MakeHeaders( request );
        request.SetFields(form);
        request.Send();
    }

    public override void SetData( string strContent )
    {   
        // Set before the reply is examined, so it becomes true even on the early nickname returns
        // below.
        Singleton<DataManager>.Instance.IsLoadComplete = true;

        Dictionary<string , object> pList = (Dictionary< string , object >)MiniJSON.Json.Deserialize( strContent );
        // Stays None when the reply has no status, which sends it down the normal login path and
        // into the LoadDeck branch.
        NetworkState eRate = NetworkState.None;
        if ( true == pList.ContainsKey( "status" ) )
        {
            int iVal = JsonUtil.GetIntValue( pList, "status" );
            eRate = (NetworkState)iVal;
            if ( NetworkState.NeedNickName == eRate )
            {
                // The reset runs only while IsNeedNickName is false. It wipes every PlayerPrefs
                // entry, resets tutorial progress to -1 and 0, and raises the flag so that a
                // repeated reply skips it. Save then writes the wiped prefs to disk.
                if ( false == Singleton<GameManager>.Instance.IsNeedNickName )
                {
                    PlayerPrefs.DeleteAll();
                    Singleton<GameManager>.Instance.CompleteTutorialInGame = -1;
                    Singleton<GameManager>.Instance.CompleteTutorialMenu = 0;
                    
                    Singleton<GameManager>.Instance.IsNeedNickName = true;
                    PlayerPrefs.Save();
                }
                // All three nickname statuses return before parsing, so this reply never sets
                // CompleteLogin.
                return;
            }
            else if ( NetworkState.ErrorNickName == eRate )
            {
                return;
            }
            else if ( NetworkState.OverLapNickName == eRate )
            {
                return;
            }
        }

        // These calls fire before ParseData runs, while SetTapjoy below runs after it.
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Lv , TapjoyEvent.Login , m_sUserInfo.LEVEL );
        Singleton<GameManager>.Instance.ViewPlacement( "App Launch" );

        ParseData( pList );
        SetStageDicMonster();
        
        // A new user or a device change takes the deck from the reply. Otherwise the saved deck is
        // loaded, and if LoadDeck reports a problem, the deck is taken from the reply while a
        // nickname is still needed, or reset with InitDeck.
        if ( NetworkState.CreateUser == eRate || NetworkState.ChangeMachine == eRate )
        {
            new ParsingUserDeck( pList );
        }
        else
        {
            Singleton<GameManager>.Instance.LoadDeck();
            D.log( "LoadDeck" );
            if ( true == Singleton<GameManager>.Instance.IsDeckProblem )
            {
                D.log( "IsDeckProblem" );
                if ( true == Singleton<GameManager>.Instance.IsNeedNickName )
                {
                    D.log( "IsNeedNickName" );
                    new ParsingUserDeck( pList );
                }
                else
                {
                    D.log( "InitDeck" );
                    Singleton<GameManager>.Instance.InitDeck();
                }
            }
        }

        SetTapjoy();

        Singleton<GameManager>.Instance.CompleteLogin    = true;
    }

    /// <summary>
    /// Sends the account ID, level, friend count and viewed-stage count to Tapjoy, with the stage
    /// count as cohort variable 1.
    /// </summary>
    private void SetTapjoy()
    {
        Tapjoy.SetUserID        ( Singleton<WWWManager>.Instance.ID.ToString() );
        Tapjoy.SetUserLevel     ( m_sUserInfo.LEVEL );
        Tapjoy.SetUserFriendCount   ( Singleton<GameManager>.Instance.ManagerHelper.CntFriend() );
        Tapjoy.SetUserCohortVariable( 1, m_sGameData.ViewStage.ToString() );
    }

    /// <summary>
    /// Adds each monster shown in stages 0 to ViewStage-1 to the monster dictionary and saves the
    /// dictionary once at the end; for ViewStage 3 it scans stages 0, 1 and 2. Stages without info
    /// and entries with an empty DNA type are skipped, and heroes are looked up with
    /// GetHeroMonster.
    /// </summary>
    private void SetStageDicMonster()
    {
        for ( int viewStage = 0 ; viewStage < m_sGameData.ViewStage ; viewStage++ )
        {
            StageData stageInfo = Singleton<DataManager>.Instance.GetStageInfo( viewStage );
            if ( null == stageInfo ) continue;
            for ( int i = 0; i < stageInfo.TotalView.Count ; i++ )
            {
                ViewMonsterData viewInfo = stageInfo.TotalView[i];
                if ( string.IsNullOrEmpty( viewInfo.strDnaType ) ) continue;

                if ( MONSTERTYPE.HERO == viewInfo.eType )
                {
                    MonsterData monInfo = Singleton<DataManager>.Instance.GetHeroMonster( viewInfo.strDnaType, viewInfo.strElementType );
                    Singleton<DataManager>.Instance.AddDicMonster( monInfo );
                }
                else
                {
                    MonsterData monInfo = Singleton<DataManager>.Instance.GetMonster( viewInfo.strDnaType, viewInfo.strElementType );
                    Singleton<DataManager>.Instance.AddDicMonster( monInfo );
                }
            }
        }

        Singleton<GameManager>.Instance.SaveDictData();
    }
}
