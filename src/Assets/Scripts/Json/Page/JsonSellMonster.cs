/*
 * Serializes the ids of the monsters to sell as {"monster":[id,...]}, in the order of the given
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonSellMonster
{
    public JsonSellMonster()
    {
    }

    public string ToJson(List<Deck> ListMonsterSell)
    {
        int[] temp = new int[ListMonsterSell.Count];
        for (int i = 0; i < temp.Length; i++)
        {
            temp[i] = ListMonsterSell[i].id;
        }

        JSON parser = new JSON();
        parser["monster"] = temp;

        return parser.serialized;
    }
}
