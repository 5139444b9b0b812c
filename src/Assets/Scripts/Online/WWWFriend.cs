/*
 * Four server requests for the friend screens: adding and removing a friend by id are POSTs, while
 * the nickname search and the user list are GETs that parse their replies. Every request gets its
 * headers from WWWManager before Send, and each reply comes back through OnRequestFinished to the
 * SetData overrides here. The search writes its result into the HelperInfo on the caller's
 * MenuData, and only when the reply's status is 0.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using BestHTTP;

// 친구추가
public class WWWAddFriend : WWWObject
{
	/// <summary>
	/// Appended to the path as it stands, whereas the nickname in WWWSearchFriend is URL-escaped.
	/// </summary>
	public string FrinendID = string.Empty;

	public WWWAddFriend() : base()
	{
	}

	public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/social/friends/" + FrinendID.ToString();
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
	}
}

// 친구 해제
public class WWWDelFriend : WWWObject
{
	public string FrinendID = string.Empty;
	
	public WWWDelFriend() : base()
	{
    }

    public override void StartLoad()
	{
		strPath = PlatformConfig.ServerUrl + "v1/social/friends/" + FrinendID.ToString() + "/remove";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), BestHTTP.HTTPMethods.Post, OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
	}
	
}

// 친구검색
public class WWWSearchFriend : WWWObject
{
    /// <summary>
    /// Must be set before the reply arrives, because SetData writes into it.
    /// </summary>
    public MenuDataScript MenuData = null;
    public string strNickName = string.Empty;

    public WWWSearchFriend() : base()
	{
    }
    
    public override void StartLoad()
	{
        // Escaping keeps spaces and non-ASCII nicknames from breaking the path.
        string s = WWW.EscapeURL(this.strNickName);
        strPath = PlatformConfig.ServerUrl + "v1/search/nickname/" + s;
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void SetData(string strContent)
	{
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;

        ParseData(dict);
        if(dict.ContainsKey("status"))
        {
            int iState = JsonUtil.GetIntValue(dict, "status");
            // Status 0 marks a found user. This method only ever sets the flag to true, so a true
            // left on MenuData from an earlier search lets the parsing below run whatever this
            // reply's status is.
            if(0 == iState)
            {
                MenuData.CompleteSearchFriend = true;
            }
        }

        if(false == MenuData.CompleteSearchFriend)
        {
            return;
        }

        HelperInfo sInfo = MenuData.sHelperInfo;

        if (dict.ContainsKey("user_info"))
        {
            Dictionary<string, object> sMenu = dict["user_info"] as Dictionary<string, object>;

            if (sMenu.ContainsKey("id"))
            {
                sInfo.iId = JsonUtil.GetIntValue(sMenu,"id");
            }

            if (sMenu.ContainsKey("nickname"))
            {
                sInfo.strNickName = sMenu["nickname"].ToString();
            }

            if (sMenu.ContainsKey("level"))
            {
                sInfo.iLv = JsonUtil.GetIntValue(sMenu,"level");
            }

            if (sMenu.ContainsKey("updatedAt"))
            {
                sInfo.UpdateDateTime = DateTime.Parse(JsonUtil.GetStringValue(sMenu, "updatedAt"));
            }

            if (sMenu.ContainsKey("title_hero"))
            {
                string s = JsonUtil.GetStringValue(sMenu, "title_hero");
                // title_hero is split on '/' into level, DNA type and element, so "12/a/b" gives
                // iHeroLv 12. Fewer than three parts throw IndexOutOfRangeException, and a
                // non-numeric first part throws FormatException.
                string[] sSplitArr = s.Split('/');
                sInfo.iHeroLv = int.Parse(sSplitArr[0]);
                sInfo.strDnaType = sSplitArr[1];
                sInfo.strElement = sSplitArr[2];
            }
        }
   }
}
public class WWWUserList : WWWObject
{
    public WWWUserList() : base()
    {
    }

    public override void StartLoad()
    {
        strPath = PlatformConfig.ServerUrl + "v1/social/users";
        BestHTTP.HTTPRequest request = new BestHTTP.HTTPRequest(new Uri(strPath), OnRequestFinished);
        Singleton<WWWManager>.Instance.MakeHeaders(request);
        request.Send();
    }

    public override void SetData(string strContent)
    {
        Dictionary<string, object> dict = MiniJSON.Json.Deserialize(strContent) as Dictionary<string, object>;
        // All parsing happens in the ParsingUserList constructor; the object itself is not kept.
        ParsingUserList sParssing = new ParsingUserList(dict);
    }
    
}
