/*
 * Replaces DataManager's ListQuest with quests read from a JSON array, one QuestData per element
 * in array order. Each quest gets text fields, a StartCheck list of action/value checks, Step and
 * Complete lists of QuestStep whose Check arrays become QuestAction lists, and Bonus entries
 * turned into PvpReward objects in AllReward. A key absent from an element leaves the matching
 * field at its default.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class ParsingQuest : ParsingBase {
	public ParsingQuest():base() {}

	public override void Parse(string strContent)
	{
		List<QuestData> listQuest = Singleton<DataManager>.Instance.ListQuest;
		// The shared list is cleared before parsing, so it holds only this call's quests. If
		// parsing throws midway, the quests added so far stay in it.
		listQuest.Clear();
		
		List<object> listData = Json.Deserialize( strContent ) as List<object>;
		
		for( int i=0; i<listData.Count; i++ )
		{
			Dictionary<string,object> dicData = listData[i] as Dictionary<string,object>;
			
			QuestData data = new QuestData();
			
			if (dicData.ContainsKey("id"))
			{
				data.Id = JsonUtil.GetIntValue(dicData,"id");
			}
			
			if (dicData.ContainsKey("QuestTitle"))
			{
				data.QuestTitle = JsonUtil.GetStringValue(dicData,"QuestTitle");
			}
			
			if (dicData.ContainsKey("QuestShortGuide"))
			{
				data.QuestShortGuide = JsonUtil.GetStringValue(dicData,"QuestShortGuide");
			}
			
			if (dicData.ContainsKey("QuestGuide"))
			{
				data.QuestGuide = JsonUtil.GetStringValue(dicData,"QuestGuide");
			}
			
			if (dicData.ContainsKey("QuestCompleteGuide"))
			{
				data.QuestCompleteGuide = JsonUtil.GetStringValue(dicData,"QuestCompleteGuide");
			}
			
			if (dicData.ContainsKey("StartCheck"))
			{
				data.StartCheck.Clear();
				// Each StartCheck entry yields one QuestAction, with Action as the method name and
				// Value as its integer. Either key may be absent.
				List<object> list = JsonUtil.GetListValue(dicData,"StartCheck");
				for (int k = 0; k < list.Count; ++k )
				{
					QuestAction dd = new QuestAction();
					Dictionary<string, object> dic = list[k] as Dictionary<string, object>;
					if (dic.ContainsKey("Action"))
					{
						dd.strMethod = JsonUtil.GetStringValue(dic, "Action");
					}
					if (dic.ContainsKey("Value"))
					{
						dd.iValue = JsonUtil.GetIntValue(dic, "Value");
					}
					data.StartCheck.Add(dd);
				}
			}
				
			// Step entries keep their JSON order in data.Step, and each may carry STATE, Btn,
			// BtnFunc and a Check list of actions.
			if (dicData.ContainsKey("Step"))
			{
				data.Step.Clear();
				List<object> step = JsonUtil.GetListValue(dicData,"Step");
				for (int j = 0; j < step.Count; ++j )
				{
					QuestStep questStep = new QuestStep();
					Dictionary<string, object> temp = step[j] as Dictionary<string, object>;
					
					if (temp.ContainsKey("STATE"))
					{
						questStep.strState = JsonUtil.GetStringValue(temp, "STATE");
					}
					
					if (temp.ContainsKey("Btn"))
					{
						questStep.strBtn = JsonUtil.GetStringValue(temp, "Btn");
					}

					// IsBtnFunc becomes true only when a BtnFunc key exists, even if its value is
					// an empty string.
					if (temp.ContainsKey("BtnFunc"))
					{
						questStep.IsBtnFunc = true;
						questStep.strBtnFunc = JsonUtil.GetStringValue(temp, "BtnFunc");
					}
					
					if (temp.ContainsKey("Check"))
					{
						List<object> checkList = JsonUtil.GetListValue(temp,"Check");
						questStep.Actions.Clear();
						for (int m = 0; m < checkList.Count; ++m)
						{
						
							Dictionary<string, object> temp2 = checkList[m] as Dictionary<string, object>;
							QuestAction action = new QuestAction();
							
							if (temp2.ContainsKey("Action"))
							{
								action.strMethod = JsonUtil.GetStringValue(temp2, "Action");
							}
							
							if (temp2.ContainsKey("Value"))
							{
								action.iValue = JsonUtil.GetIntValue(temp2, "Value");
							}
							
							questStep.Actions.Add(action);
						}
						
					}
					
					data.Step.Add(questStep);
				}
			}
			
			// Complete entries are parsed like Step entries but also read the key spelled
			// ComplteState into strCompleteState, and they do not read BtnFunc.
			if (dicData.ContainsKey("Complete"))
			{
				data.CompletStep.Clear();
				List<object> step = JsonUtil.GetListValue(dicData,"Complete");
				for (int j = 0; j < step.Count; ++j )
				{
					QuestStep questStep = new QuestStep();
					Dictionary<string, object> temp = step[j] as Dictionary<string, object>;
					
					if (temp.ContainsKey("ComplteState"))
					{
						questStep.strCompleteState = JsonUtil.GetStringValue(temp, "ComplteState");
					}
					
					if (temp.ContainsKey("STATE"))
					{
						questStep.strState = JsonUtil.GetStringValue(temp, "STATE");
					}
					

					if (temp.ContainsKey("Btn"))
					{
						questStep.strBtn = JsonUtil.GetStringValue(temp, "Btn");
					}

					if (temp.ContainsKey("Check"))
					{
						List<object> checkList = JsonUtil.GetListValue(temp,"Check");
						questStep.Actions.Clear();
						for (int m = 0; m < checkList.Count; ++m)
						{
						
							Dictionary<string, object> temp2 = checkList[m] as Dictionary<string, object>;
							QuestAction action = new QuestAction();
							
							if (temp2.ContainsKey("Action"))
							{
								action.strMethod = JsonUtil.GetStringValue(temp2, "Action");
							}
							
							if (temp2.ContainsKey("Value"))
							{
								action.iValue = JsonUtil.GetIntValue(temp2, "Value");
							}
							
							questStep.Actions.Add(action);

						}
						
					}
					
					data.CompletStep.Add(questStep);
				}
			}
			
			// One Bonus entry can add up to four rewards, always in the order gold, cash, heart,
			// DNA, each as its own PvpReward. For example, an entry with Reward_Gold and
			// Reward_heart adds a GOLD reward and then a HEART reward. Reward_Cash values are
			// stored in RewardDp.
			if (dicData.ContainsKey("Bonus"))
			{
				List<object> bonus = JsonUtil.GetListValue(dicData,"Bonus");
				for (int j = 0; j < bonus.Count; ++j )
				{
					Dictionary<string, object> temp = bonus[j] as Dictionary<string, object>;
					
					if (temp.ContainsKey("Reward_Gold"))
					{
						PvpReward pvpReward = new PvpReward();
						pvpReward.RewardState = PvpRewardState.GOLD;
						pvpReward.RewardGold = JsonUtil.GetIntValue(temp, "Reward_Gold");
						data.AllReward.Add(pvpReward);
					}
					
					if (temp.ContainsKey("Reward_Cash"))
					{
						PvpReward pvpReward = new PvpReward();
						pvpReward.RewardState = PvpRewardState.CASH;
						pvpReward.RewardDp = JsonUtil.GetIntValue(temp, "Reward_Cash");
						data.AllReward.Add(pvpReward);
					}
					
					if (temp.ContainsKey("Reward_heart"))
					{
						PvpReward pvpReward = new PvpReward();
						pvpReward.RewardState = PvpRewardState.HEART;
						pvpReward.RewardHeart = JsonUtil.GetIntValue(temp, "Reward_heart");
						data.AllReward.Add(pvpReward);
					}
					
					if (temp.ContainsKey("Reward_DNA"))
					{
						PvpReward pvpReward = new PvpReward();
						pvpReward.RewardState = PvpRewardState.DNA;
						// Reward_DNA is a slash-separated string read as star, DNA and element, in
						// that order, with each part passed to ConstData.ParseEnum. A value with
						// fewer than three parts makes the indexing throw.
						string[] splits = JsonUtil.GetStringValue(temp, "Reward_DNA").Split('/');
						pvpReward.RewardDna.eStar = ConstData.ParseEnum<STAR>(splits[0]);
						pvpReward.RewardDna.eDna = ConstData.ParseEnum<DNA>(splits[1]);
						pvpReward.RewardDna.eElement = ConstData.ParseEnum<ELEMENT>(splits[2]);
						data.AllReward.Add(pvpReward);
					}
				}
			}

			// The quest is appended even when it had no id, so list position follows the JSON
			// array rather than Id.
			listQuest.Add(data);
		}		
	}
}
