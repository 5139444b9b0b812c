/*
 * Serializes all five saved decks from GameManager into one JSON string shaped as
 * {"deck":[{"index":n,"monsters":[{"ref_id":id,"slot":s},...]},...]}.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonDeck {

	public JsonDeck() {
	}

    public  string ToJson()
	{
        int selectDeck = Singleton<GameManager>.Instance.SelectDeck;

        JSON parser = new JSON();
        List<JSON> deckList = new List<JSON>();

        // Deck slots 0 to 4 are always written, whatever their contents, so the deck array always
        // has exactly five entries.
        for (int i = 0 ; i < 5 ; i ++)
        {
            DeckInfo deckInfo = Singleton<GameManager>.Instance.GetDeckInfo(i);
            JSON deckInfoJSON = new JSON();
            deckInfoJSON["index"] = deckInfo.Index;

            List<JSON> monsterJsonList = new List<JSON>();

            // A deck whose MonsterDeckCnt is zero still appears, with an empty monsters array.
            for(int j = 0 ; j < deckInfo.MonsterDeckCnt ; j++)
            {
                JSON monsterInfoJSON = new JSON();
                Deck deck = deckInfo.GetMonsterDeck(j);

                monsterInfoJSON["ref_id"] = deck.id;
                monsterInfoJSON["slot"] = deck.Slot;

                monsterJsonList.Add(monsterInfoJSON);
            }

            deckInfoJSON["monsters"] = monsterJsonList;

            deckList.Add(deckInfoJSON);
        }

        parser["deck"] = deckList;

        return parser.serialized;
	}


}
