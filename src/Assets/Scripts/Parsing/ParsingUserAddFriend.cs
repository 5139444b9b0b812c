/*
 * Reads the "addFriends" object into a HelperInfo, passes it to the helper manager's AddFriend and
 * also keeps it as addHelper, which ParsingUserAddFriendResearch later copies into friend research
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserAddFriend {
	public ParsingUserAddFriend(Dictionary<string, object> dict) {
		
		if(dict.ContainsKey("addFriends")) {	
			Dictionary<string, object> friendData = dict["addFriends"] as Dictionary<string, object>;
			HelperInfo hInfo = new HelperInfo ();
			if(friendData.ContainsKey("id")) {
				hInfo.iId = JsonUtil.GetIntValue(friendData, "id");
			}
			if(friendData.ContainsKey("nickname")) {
				hInfo.strNickName = friendData["nickname"].ToString();
			}
			if(friendData.ContainsKey("level")) {
				hInfo.iLv = JsonUtil.GetIntValue(friendData, "level");
			}
			if(friendData.ContainsKey("updatedAt")) {
				hInfo.UpdateDateTime = System.DateTime.Parse(JsonUtil.GetStringValue(friendData,"updatedAt"));
			}
			if(friendData.ContainsKey("title_hero")){
				string strTitleHero = JsonUtil.GetStringValue (friendData,"title_hero");
				// "title_hero" is split on '/' into hero level, DNA type and element, e.g. "5/A/B"
				// gives level 5, type "A", element "B"; fewer than three parts or a non-numeric
				// level throws.
				string[] TitleStrData = strTitleHero.Split ('/');
				hInfo.iHeroLv = int.Parse(TitleStrData[0]);
				hInfo.strDnaType = TitleStrData[1];
				hInfo.strElement = TitleStrData[2];
	
			}
			if(friendData.ContainsKey("realfriend")){
				if(JsonUtil.GetBoolValue(friendData,"realfriend")){
					hInfo.bRealFriend = true;
				}
			}
			HelperData Helper = Singleton<GameManager>.Instance.ManagerHelper;
			Helper.addHelper = hInfo;
			Helper.AddFriend (hInfo);
			
		}


	}
}
