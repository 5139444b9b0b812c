using System.Collections.Generic;
using MiniJSON;
using System.Xml.Serialization;

public class ParsingTutorial  {

	public ParsingTutorial(TutorialState tTemp, string strContent)
	{
		List<TutorialInfo> listTutorial = new List<TutorialInfo>();
		Dictionary<TutorialState, List<TutorialInfo>> dic = Singleton<DataManager>.Instance.DicAllTutorial;
		StageData stageData = Singleton<DataManager>.Instance.m_sTutorialStage;
		// Init runs before any wave is added so waves from an earlier parse do not stay in
		// TotalWave.
		stageData.Init ();
		// Expects a top-level JSON object; if the text is not one, dict is null and the
		// ContainsKey call below throws NullReferenceException.
		Dictionary<string, object> dict = Json.Deserialize(strContent) as Dictionary<string, object>;
		if(dict.ContainsKey("TutorialStage")){ //Stage정보
			Dictionary<string, object> stageDict = dict ["TutorialStage"] as Dictionary<string, object>;
			if(stageDict.ContainsKey("Enemy")){ //Monster 정보
				// Enemy position, area and background are set only when an "Enemy" list exists; a
				// stage without one keeps whatever Init left.
				stageData.fEnemyPos = -800;
				List<object> EnemyList = stageDict["Enemy"] as List<object>;
				for (int i = 0; i < EnemyList.Count; i++){
					Dictionary<string, object> waveDict = EnemyList[i] as Dictionary<string, object>;
					WaveData w = new WaveData (); 
					if(waveDict.ContainsKey("wave")){
						w.Wave = JsonUtil.GetIntValue(waveDict,"wave");
					}
					if(waveDict.ContainsKey("monsters")){ //각 Wave마다의 몬스터정보
						// Hard cast: a "monsters" value that is not a JSON array throws
						// InvalidCastException instead of being skipped.
						List<object> monsters = (List<object>)waveDict["monsters"];
						for(int j = 0; j < monsters.Count; j++){
							WaveMonsterData dData = new WaveMonsterData ();
						    Dictionary<string, object> dictMonster = monsters[j] as Dictionary<string, object>;
							if(dictMonster.ContainsKey("DNA")){
								dData.strDnaType = JsonUtil.GetStringValue(dictMonster, "DNA");
							}
							if(dictMonster.ContainsKey("ELEMENT")){
								dData.strElementType = JsonUtil.GetStringValue(dictMonster, "ELEMENT");
							}
							if(dictMonster.ContainsKey("LV")){
								dData.iLv = JsonUtil.GetIntValue(dictMonster, "LV");
							}						
							if(dictMonster.ContainsKey("StartTime")){
								dData.fStartTime = JsonUtil.GetFloatValue(dictMonster, "StartTime");
							}
							if(dictMonster.ContainsKey("EndTime")){
								dData.fEndTime = JsonUtil.GetFloatValue(dictMonster, "EndTime");
							}
							if(dictMonster.ContainsKey("Count")){
								dData.iCount = JsonUtil.GetIntValue(dictMonster, "Count");
							}
							w.AllMonsters.Add(dData);
						}
					}
					// Heroes carry the same fields as monsters but go to AllHeros; the local name
					// monsters is simply reused for them.
					if(waveDict.ContainsKey("heros")){ //각 Wave마다의 히어로정보
						List<object> monsters = (List<object>)waveDict["heros"];
						for(int j = 0; j < monsters.Count; j++){
							WaveMonsterData dData = new WaveMonsterData ();
							Dictionary<string, object> dictMonster = monsters[j] as Dictionary<string, object>;
							if(dictMonster.ContainsKey("DNA")){
								dData.strDnaType = JsonUtil.GetStringValue(dictMonster, "DNA");
							}
							if(dictMonster.ContainsKey("ELEMENT")){
								dData.strElementType = JsonUtil.GetStringValue(dictMonster, "ELEMENT");
							}
							if(dictMonster.ContainsKey("LV")){
								dData.iLv = JsonUtil.GetIntValue(dictMonster, "LV");
							}						
							if(dictMonster.ContainsKey("StartTime")){
								dData.fStartTime = JsonUtil.GetFloatValue(dictMonster, "StartTime");
							}
							if(dictMonster.ContainsKey("EndTime")){
								dData.fEndTime = JsonUtil.GetFloatValue(dictMonster, "EndTime");
							}
							if(dictMonster.ContainsKey("Count")){
								dData.iCount = JsonUtil.GetIntValue(dictMonster, "Count");
							}
							w.AllHeros.Add(dData);
						}
					}
					// Enemies are referenced by "idx" rather than by DNA and element, and land in
					// AllEnemy.
					if(waveDict.ContainsKey("enemys")){
						List<object> monsters = (List<object>)waveDict["enemys"];
						for(int j = 0; j < monsters.Count; j++){
							WaveMonsterData dData = new WaveMonsterData ();
							Dictionary<string, object> dictMonster = monsters[j] as Dictionary<string, object>;
							if(dictMonster.ContainsKey("idx")){
								dData.iEnemyIdx = JsonUtil.GetIntValue (dictMonster, "idx");
							}
							if(dictMonster.ContainsKey("LV")){
								dData.iLv = JsonUtil.GetIntValue(dictMonster, "LV");
							}						
							if(dictMonster.ContainsKey("StartTime")){
								dData.fStartTime = JsonUtil.GetFloatValue(dictMonster, "StartTime");
							}
							if(dictMonster.ContainsKey("EndTime")){
								dData.fEndTime = JsonUtil.GetFloatValue(dictMonster, "EndTime");
							}
							if(dictMonster.ContainsKey("Count")){
								dData.iCount = JsonUtil.GetIntValue(dictMonster, "Count");
							}
							w.AllEnemy.Add(dData);
						}
					}
					// Waves are appended in JSON order; the "wave" number is stored but not used
					// for ordering here.
					stageData.TotalWave.Add(w);	
				}
				stageData.Area = QUESTAREA.NEWYORK;
				stageData.BackGround = "NEWYORKDAY";
			}
			if(stageDict.ContainsKey("Deck")){//덱 정보
				List<MonsterInfo> havemonsterList = new List<MonsterInfo>();
				List<object> deck = JsonUtil.GetListValue(stageDict, "Deck");
				for(int i =0 ; i <deck.Count; i ++){
					Dictionary<string, object> deckdata = deck[i] as Dictionary<string, object>;
					MonsterInfo Info = new MonsterInfo ();
					// The monster id is its position in the deck array, which the decks built
					// below rely on: deck entry j points at monster id j.
					Info.id = i;
					Info.Exp = 0;
					Info.MonsterType = MONSTERTYPE.NORMAL;
					// A monster stays NORMAL unless "hero" reads true.
					if(JsonUtil.GetBoolValue(deckdata, "hero")){
						Info.MonsterType = MONSTERTYPE.HERO;
					}
					if(deckdata.ContainsKey("DNA")){
						Info.strDnaType = JsonUtil.GetStringValue(deckdata, "DNA");
					}
					if(deckdata.ContainsKey("ELEMENT")){
						Info.strElement = JsonUtil.GetStringValue(deckdata, "ELEMENT");
					}
					if(deckdata.ContainsKey("LV")){
						Info.m_iLv = JsonUtil.GetIntValue(deckdata, "LV");
					}
	
					havemonsterList.Add(Info);
				}

				Singleton<GameManager>.Instance.SetFakeHaveMonster(havemonsterList);

				List<DeckInfo> deckList = new List<DeckInfo> ();
			
				// Builds five decks that are all the same: each holds one Deck per JSON entry with
				// id and Slot both equal to its index, e.g. three entries give every deck slots 0,
				// 1, 2 holding monsters 0, 1, 2.
				for(int i = 0; i < 5; i++) {
					DeckInfo dInfo = new DeckInfo();
					for(int j = 0; j < deck.Count; j++) {
						Deck deckData=new Deck();
						deckData.id = j;
						deckData.Slot=j;
						dInfo.AddDeck(deckData);
					}
					deckList.Add(dInfo);
				}
			
				Singleton<GameManager> .Instance.SetFakeDeck(deckList);


			}
		}

		if(dict.ContainsKey("Story")){ //스토리정보(컷씬)

			List<object> storyList = JsonUtil.GetListValue(dict,"Story");
			for(int i = 0; i < storyList.Count; i ++){
				Dictionary<string, object> storyData = storyList[i] as Dictionary<string, object>;
				TutorialInfo tData = new TutorialInfo ();
				if(storyData.ContainsKey("index")){
					tData.iId = JsonUtil.GetIntValue(storyData, "index");
				}
				if(storyData.ContainsKey("content")){
					tData.strContent = JsonUtil.GetStringValue(storyData, "content");
				}
				if(storyData.ContainsKey("BtnPass")){
					tData.IsBtnNamePass = JsonUtil.GetBoolValue(storyData, "BtnPass");
				}
				// Any "BtnName" list turns OnBtn on, even an empty one; each name is stored
				// through ToString.
				if(storyData.ContainsKey("BtnName")){
					tData.OnBtn = true;
					tData.AllCheckBtn.Clear();
					List<object> checkBtnList = JsonUtil.GetListValue(storyData, "BtnName");
					for(int j =0 ; j < checkBtnList.Count; j ++){
						tData.AllCheckBtn.Add(checkBtnList[j].ToString());
					}
				}
				if(storyData.ContainsKey("BtnAction")){
					tData.strBtnAction = JsonUtil.GetStringValue(storyData, "BtnAction");
				}
				// The presence of "AutoTimeNext" both sets the delay and switches on automatic
				// advancing.
				if(storyData.ContainsKey("AutoTimeNext")){
					tData.m_fNextTime = JsonUtil.GetFloatValue(storyData, "AutoTimeNext");
					tData.m_bAutoTimeNext = true;
				}
				if(storyData.ContainsKey("Assist")){
					tData.IsAssistAction = true;
					
					// The "Assist" string must name an AssistTutorial member; what happens
					// otherwise depends on ConstData.ParseEnum.
					tData.AssistAction = ConstData.ParseEnum<AssistTutorial> (JsonUtil.GetStringValue(storyData,"Assist"));
				}
				if(storyData.ContainsKey("EtcAction")){
					List<object> EtcList = JsonUtil.GetListValue(storyData, "EtcAction");
					tData.AllEtcAction.Clear();
					for(int j =0 ; j < EtcList.Count; j ++){
						// Hard cast: every EtcAction item must be a JSON string or this throws
						// InvalidCastException.
						tData.AllEtcAction.Add((string)EtcList[j]);
					}
				}
				listTutorial.Add(tData);
			}

		}

		// The indexer assignment replaces any list already stored for tTemp; without "Story" an
		// empty list is stored.
		dic [tTemp] = listTutorial;
	}
}
