/*
 * Turns an ad-bonus server response into rewards and ad bookkeeping. MenuData.TotalReward is
 * rebuilt from scratch: its first entry is always the RewardInfo built from "reward", and a second
 * entry holding only cash is appended when "advertise_complete_reward" exists. The GameManager's
 * completed-ad list and ad cash count are overwritten only when their keys are present, so absent
 * keys leave earlier values in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingGetAdBonus  {
	public ParsingGetAdBonus(Dictionary<string, object> dict, MenuDataScript MenuData){
		MenuData.TotalReward.Clear ();
		// Added even when "reward" is missing, so TotalReward is never empty after this
		// constructor; fields not found in the response keep RewardInfo's defaults.
		RewardInfo rinfo = new RewardInfo ();
		if (dict.ContainsKey("reward")) {
			Dictionary<string, object> dictRewardData = dict ["reward"] as Dictionary<string, object>;
			if(dictRewardData.ContainsKey("cash")){//캐쉬 
				rinfo.Cash = JsonUtil.GetIntValue(dictRewardData, "cash");
			}
			
			if(dictRewardData.ContainsKey("gold")){//골드
				rinfo.Gold = JsonUtil.GetIntValue(dictRewardData, "gold");
			}
			
			if(dictRewardData.ContainsKey("energy")){//번개
				rinfo.Thunder = JsonUtil.GetIntValue(dictRewardData, "energy");
			}
			
			if(dictRewardData.ContainsKey("heart")){//하트
				rinfo.Heart = JsonUtil.GetIntValue(dictRewardData, "heart");
			}
			if(dictRewardData.ContainsKey("rage")){//분노
				// The server's "rage" amount is stored in the Usb field, just as "energy" above
				// goes to Thunder.
				rinfo.Usb = JsonUtil.GetIntValue(dictRewardData, "rage");
			}
			if(dictRewardData.ContainsKey("dna")){//DNA
				Dictionary<string, object> dictDnaData =  dictRewardData["dna"] as Dictionary<string, object>;

				if(dictDnaData.ContainsKey("grade")){
					rinfo.Grade = JsonUtil.GetIntValue(dictDnaData,"grade");
				}
				if(dictDnaData.ContainsKey("type")){
					rinfo.strType =JsonUtil.GetStringValue(dictDnaData,"type");
				}
				
				if(dictDnaData.ContainsKey("element")){
					rinfo.strElement = JsonUtil.GetStringValue(dictDnaData,"element");
				}
			}
		}
		MenuData.TotalReward.Add (rinfo);

		if(dict.ContainsKey("advertise_completed")){
			// Cleared before refilling so the list mirrors the server's list exactly instead of
			// piling up duplicates.
			Singleton<GameManager>.Instance.AdCompleteList.Clear();
			List<object> vList = JsonUtil.GetListValue(dict, "advertise_completed");
			for(int i = 0; i < vList.Count; i ++){
				Singleton<GameManager>.Instance.AdCompleteList.Add(vList[i]);
			}
		}
		
		if(dict.ContainsKey("advertise_complete_reward")){
			Dictionary<string, object> dictRewardData = dict ["advertise_complete_reward"] as Dictionary<string, object>;
			RewardInfo rinfo1 = new RewardInfo ();
			if(dictRewardData.ContainsKey("cash")){//캐쉬 
				rinfo1.Cash = JsonUtil.GetIntValue(dictRewardData, "cash");
			}			
			MenuData.TotalReward.Add (rinfo1);
		}
		if(dict.ContainsKey("advertise_cash_count")){
			Singleton<GameManager>.Instance.AdCashCount = JsonUtil.GetIntValue(dict, "advertise_cash_count");
		}
	}
}
