/*
 * Base for one HTTP exchange with the game server. WWWManager calls StartLoad, which captures the
 * current user and game data and calls OnStartLoad, where a subclass sends a request with
 * OnRequestFinished as its callback. That handler maps the request state either to SetData plus
 * the success callbacks or to CallBackFail. SetData parses the JSON body, and ParseData feeds it
 * to the shared parsers, the PvP and friend updates and the version and new-day check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WWWObject
{
	public delegate void CompleteCallBack();
	public delegate void CompleteCallBackParam(GameObject obj);
	public delegate void CompleteReturnCallBack(string strContent);
	public delegate void FailReturnOverCallBack( WWWObject oNet );
	public delegate void CompleteTexttureCallBack( Texture tTexture );

	public UnityEngine.WWW www = null;

	public bool OnLoad = false;
	public bool OnAsset = false;
	public bool OnFail = false;
	
	public int iVer = 0;
	/// <summary>
	/// Counts connection timeouts for the resend limit in OnRequestFinished.
	/// </summary>
	public int iCnt = 0;
	
	public uint uCrc = 0;
	
	/// <summary>
	/// Request address; WWWManager compares it to reject duplicate queue entries, so subclasses set
	/// it before sending.
	/// </summary>
	public string strPath = string.Empty;

	public CompleteCallBack CallBack = null;
	public CompleteCallBackParam CallBackParam = null;
	public FailReturnOverCallBack CallBackFail	= null;
	public FailReturnOverCallBack CallBackFailTimeOver = null;
	public CompleteReturnCallBack CallReturnBack = null;
	public CompleteTexttureCallBack CallBackTexture = null;

	public ControlUserInfo m_sUserInfo = null;
	public GameData m_sGameData  = null;

	/// <summary>
	/// Subclasses that override StartLoad itself, instead of OnStartLoad, skip the capture of
	/// m_sUserInfo and m_sGameData.
	/// </summary>
	public virtual void StartLoad()
	{
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
		m_sGameData = Singleton<GameManager>.Instance.ControlGame;
		OnStartLoad();
	}

	public virtual void OnStartLoad()
	{
	}
	
	//웹으로부터 요청한 데이터를 받았을 때 호출된다
	protected void OnRequestFinished( BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response )
	{
		switch(request.State)
		{
		// 요청의 처리가 성공적으로 끝남, 다만 본문 내용이 서버에러 일 수 있다
		case BestHTTP.HTTPRequestStates.Finished:
			// A non-success status, such as a server error, goes to CallBackFail without SetData
			// running.
			if(response.IsSuccess)
			{
				// State is parsed before any callback runs, so callbacks see the updated data;
				// each registered callback then fires in this order.
				SetData( response.DataAsText );
				if( CallReturnBack != null )
				{
					CallReturnBack( response.DataAsText );
				}
				if( CallBack != null ) 
				{
					CallBack();
				}
				if( CallBackTexture != null )
				{
					CallBackTexture( response.DataAsTexture2D );
				}
			}
			else
			{
				if( CallBackFail != null )
				{
					CallBackFail( this );
				}
			}
		break;
		
		 // Something went wrong! Check the 'request.Exception' property!
		case BestHTTP.HTTPRequestStates.Error:
			if( CallBackFail != null )
			{
				CallBackFail( this );
			}
		break;

		case BestHTTP.HTTPRequestStates.Aborted:
			if( CallBackFail != null )
			{
				CallBackFail( this );
			}
		break;

		// connection to the server timed out. You can retry to
		// send the request by calling the Send() of the reqeust.
		case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
			// The first two connection timeouts resend the same request; the third, with iCnt
			// reaching 3, reports failure. The count is never reset here.
			++iCnt;
			if( 3 <= iCnt )
			{
				if( CallBackFail != null )
				{
					CallBackFail( this );
				}
			}
			else
			{
				request.Send();
			}
		break;
		
		// The request didn't finished in the given time.
		case BestHTTP.HTTPRequestStates.TimedOut:
			if( CallBackFail != null )
			{
				CallBackFail( this );
			}
		break;
		}
	}
	
	public virtual void SetData( string strContent )
	{
		// Bodies that don't deserialize to a JSON object are ignored and ParseData is not called.
		Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
		if( dict != null )  
		{
			ParseData(dict);
		}
	}

	public virtual void ParseData(Dictionary<string, object> dict)
	{
		// Each parser is built over the same dictionary and not kept, so its effect comes from its
		// constructor.
		ParsingUserInfo tParsingUserInfo = new ParsingUserInfo(dict);
		ParsingUserFriend tParsingUserFriend = new ParsingUserFriend( dict);
		ParsingUserJoinResearch tParsingUserJoinResearch = new ParsingUserJoinResearch( dict );
		ParsingUserMachine tParsingUserMachine = new ParsingUserMachine( dict );
		ParsingUserHaveDna tParsingUserParsingUserHaveDna = new ParsingUserHaveDna( dict );
		ParsingUserHaveMonster tParsingUserParsingUserHaveMonster = new ParsingUserHaveMonster( dict );
		ParsingUserResearch tParsingUserResearch = new ParsingUserResearch( dict );
		ParsingUserAchievementComplete tParsingUserAchievementComplete = new ParsingUserAchievementComplete( dict );
		ParsingUserAchievementValue tParsingUserAchievementValue = new ParsingUserAchievementValue( dict );
		ParsingUserGift tParsingUserGift = new ParsingUserGift( dict );
		ParsingUserAddFriend tParsingUserAddFriend = new ParsingUserAddFriend( dict );
		ParsingUserAddFriendResearch tParsingUserAddFriendResearch = new ParsingUserAddFriendResearch( dict );
		ParsingUserStageReward tParsingUserStageReward = new ParsingUserStageReward( dict );
		ParsingUserFriendResearch tParsingUserFriendResearch = new ParsingUserFriendResearch( dict );
		ParsingUserNew tParsingUserNew = new ParsingUserNew( dict );

		if( dict.ContainsKey("pvp_reset_date") )
		{
			Singleton<DataManager>.Instance.PvpResetDate = DateTime.Parse( JsonUtil.GetStringValue( dict, "pvp_reset_date" ));
		}

		if( dict.ContainsKey("removeFriend") )
		{
			HelperData tHelper = Singleton<GameManager>.Instance.ManagerHelper;
			int iFriendId = JsonUtil.GetIntValue( dict, "removeFriend" );
			tHelper.RemoveFriend( iFriendId );
		}

		// Runs last, after all data has been applied, since it may show a prompt that reloads the
		// Title scene.
		VersionUpdate(dict);
	}

	private void VersionUpdate(Dictionary<string, object> dict)
	{
		// No prompts appear during either tutorial stage.
		if( Singleton<GameManager>.Instance.IsMenuTutorialStage )
			return;
		if( Singleton<GameManager>.Instance.IsGameTutorialStage )
			return;
		
		// 최신 버전 검사
		if( dict.ContainsKey("onversion") )
		{
			if( JsonUtil.GetBoolValue( dict, "onversion" ) )
			{
				Singleton<GameManager>.Instance.CreateVersionUpdate( Language.Get("UpdateMessage","Ui"), GoingUpdate );
				// Returning here means a pending version update hides the new-day prompt in the
				// same response.
				return;
			}
		}
		// 날짜 변경 검사
		if( dict.ContainsKey("onday") )
		{
			if( JsonUtil.GetBoolValue( dict, "onday" ) )
			{
				Singleton<GameManager>.Instance.CreateVersionUpdate( Language.Get("UpdateNewDay","Ui"), GameReStart );
			}
		}
	}

	private void GoingUpdate()
	{
		// Marks data as not loaded before the Title scene reloads.
		Singleton<DataManager>.Instance.IsLoadComplete = false;
		UnityEngine.Application.OpenURL("http://www.naver.com");
		UnityEngine.Application.LoadLevel( "Title" );
	}

	
	private void GameReStart()
	{
		Singleton<DataManager>.Instance.IsLoadComplete = false;
		UnityEngine.Application.LoadLevel( "Title" );
	}
}
