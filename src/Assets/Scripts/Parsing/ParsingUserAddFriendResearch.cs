/*
 * Appends friend research entries from "addFriendResearch" to the user's ListFriendResearch, each
 * with its joined friends, DNA results and completion time. Each entry also takes the owner's id,
 * nickname, levels, DNA type and element from the helper manager's addHelper, so the friend parsed
 * by ParsingUserAddFriend should be in place first; if addHelper is null those fields keep their
 * defaults. Existing entries are not cleared, so repeated calls keep adding.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserAddFriendResearch {
	public ParsingUserAddFriendResearch(Dictionary<string, object> dict) {
		// Limits used below: three or more joined users, or fewer than three DNA entries, drop a
		// research entry.
		int TotalFriendMax = 3;
		int DnaMax = 3;
		if(dict.ContainsKey("addFriendResearch")) {
			ControlUserInfo Info = Singleton<GameManager>.Instance.ControlUser;
			List<object> researchList = JsonUtil.GetListValue(dict,"addFriendResearch");
			for(int i = 0; i < researchList.Count; ++i) {
				Dictionary<string, object> rdata = researchList [i] as Dictionary<string, object>;
				ResearchInfo data = new ResearchInfo ();
				if(rdata.ContainsKey("researchId")){
					data.ResearchId = JsonUtil.GetStringValue(rdata,"researchId");
				}
				if(rdata.ContainsKey("slot")) {
					data.Slot = JsonUtil.GetIntValue(rdata, "slot");
				}

				if(rdata.ContainsKey("joinUser")) {
					List<object>friendList = (List<object>)rdata["joinUser"];
					// continue skips the rest of this entry, including the final Add, so an entry
					// with three joined users never reaches ListFriendResearch.
					if(TotalFriendMax <= friendList.Count){
						continue;
					}
					for(int ii =0; ii < friendList.Count; ++ii){
						Dictionary<string, object> friendData = friendList[ii] as Dictionary<string, object>;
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
						if(friendData.ContainsKey("title_hero")){
							string strTitleHero = JsonUtil.GetStringValue (friendData,"title_hero");
							string[] TitleStrData = strTitleHero.Split ('/');
							hInfo.iHeroLv = int.Parse(TitleStrData[0]);
							hInfo.strDnaType = TitleStrData[1];
							hInfo.strElement = TitleStrData[2];				
						}
						data.ListJoinFriend.Add(hInfo);

					}
	
				}
				
				if(rdata.ContainsKey("completeDate")) {
					string completeDate = JsonUtil.GetStringValue(rdata, "completeDate"); 
					// DateTime.Parse reads the text with the current culture and throws
					// FormatException on text it cannot read.
					data.CompleteDateTime = System.DateTime.Parse(completeDate); 
				}

				if(rdata.ContainsKey("listDna")) {
					List<object>dnaList = (List<object>)rdata["listDna"];
					// Same effect: with two DNA entries the research entry is not added at all,
					// while three or more are parsed in full.
					if(DnaMax > dnaList.Count) {
						//DNA 획득파트
						continue;
					}
					for(int ii = 0; ii < dnaList.Count; ++ii) {
						Dictionary<string, object> dnaData = dnaList[ii] as Dictionary<string, object>;
						DnaInfo dInfo = new DnaInfo ();
						if(dnaData.ContainsKey("id")) {
							dInfo.Id = JsonUtil.GetIntValue(dnaData, "id"); 
						}
						if(dnaData.ContainsKey("identified")) {
							if (JsonUtil.GetBoolValue(dnaData, "identified"))
							{
								// bGacha stays at its default unless "identified" is true.
								dInfo.bGacha =true;
							}
						}
						if(dnaData.ContainsKey("grade")) {
							int val = (int)JsonUtil.GetIntValue(dnaData, "grade");
							dInfo.eStar =(STAR) val;
						}
						if(dnaData.ContainsKey("element")) {
							string val = JsonUtil.GetStringValue(dnaData, "element");
							dInfo.eElement =ConstData.ParseEnum<ELEMENT> (val);
						}
						if(dnaData.ContainsKey("type")) {
							string val = JsonUtil.GetStringValue(dnaData, "type");
							dInfo.eDna =ConstData.ParseEnum<DNA> (val);
						}
						if(dnaData.ContainsKey("skills")) {
							List<object>skillList = (List<object>)dnaData["skills"];
							for(int j = 0; j < skillList.Count; ++j) {
								Dictionary<string, object> skillData = skillList[j] as Dictionary<string, object>;
								NormalSkillInfo nInfo = new NormalSkillInfo ();
								if(skillData.ContainsKey("name")) {
									string val = JsonUtil.GetStringValue(skillData, "name");
									nInfo.Skill = ConstData.ParseEnum<MonsterSkill> (val);
								}
								if(skillData.ContainsKey("grade")) {
									nInfo.Grade = JsonUtil.GetIntValue(skillData, "grade");
								}
								if(skillData.ContainsKey("power")) {
									nInfo.Power = JsonUtil.GetIntValue(skillData, "power");
								}

								// Assigned inside the loop, so when "skills" holds several items
								// only the last one is kept on the DNA.
								dInfo.Skill = nInfo;
							}
						}
						data.ListDna.Add (dInfo);

					}
				}
				HelperData Helper = Singleton<GameManager>.Instance.ManagerHelper;
				if(Helper.addHelper != null){
					data.UserId = Helper.addHelper.iId;
					data.NickName =Helper.addHelper.strNickName;
					data.Lv = Helper.addHelper.iLv;	
					data.iHeroLv = Helper.addHelper.iHeroLv;
					data.strDnaType = Helper.addHelper.strDnaType;
					data.strElement = Helper.addHelper.strElement;
				}

				Info.ListFriendResearch.Add(data);
			}
	
		}

	}
}
