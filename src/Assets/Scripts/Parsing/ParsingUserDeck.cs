/*
 * Builds a DeckInfo for each entry of the server's "deck" array and appends it to the
 * GameManager's ListBaseDeck, keeping only monsters the player owns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParsingUserDeck {

	public ParsingUserDeck(Dictionary<string, object> dict){
		Singleton<GameManager>.Instance.ListDeck.Clear ();

		// Deck names by index: 0 to 3 get a name, 4 gets string.Empty, and an index outside 0 to 4
		// throws IndexOutOfRangeException.
		string[] deckName ={"ALPHA","BRAVO", "CHARLIE","DELTA",string.Empty};
		if(dict.ContainsKey("deck")) {
			List<object> deckList = (List<object>)dict ["deck"];
			
			for (int i = 0; i < deckList.Count; ++i) {
				Dictionary<string, object> V = deckList[i] as Dictionary<string, object>;
				DeckInfo Info = new DeckInfo();
				if(V.ContainsKey("index")) {
					Info.Index = JsonUtil.GetIntValue(V, "index");
	
					Info.DeckName = deckName [Info.Index];
				}
				if(V.ContainsKey("monsters")) {
					//덱정보는 최초 클라이언트가 수신받을때 한번만 필요로 하기때문에 덱안의 몬스터리스트는 초기화해준후 서버에서 수신받은값을 파싱시킴
					Info.ClearDeck();
					
					List<object> monsterList = (List<object>)V ["monsters"];
					for(int j = 0; j < monsterList.Count; ++j)
					{
						Dictionary<string, object> data = monsterList[j] as Dictionary<string, object>;
						Deck deckData = new Deck ();
						if(data.ContainsKey("ref_id")) {
							deckData.id = JsonUtil.GetIntValue(data, "ref_id");
						}
						if(data.ContainsKey("slot")) {
							deckData.Slot = JsonUtil.GetIntValue(data, "slot");
						}
						//실존하는 몬스터인지 검사
						if(false == Singleton<GameManager>.Instance.IsContainHaveMonster(deckData.id))
							continue;
						
						// Ids not found among owned monsters are dropped, so a deck can hold fewer
						// slots than the server listed; a missing ref_id leaves the default id to
						// be checked.
						Info.AddDeck(deckData);
					}
				}
				
				Singleton<GameManager>.Instance.ListBaseDeck.Add(Info);
			}
		}
	}
}
