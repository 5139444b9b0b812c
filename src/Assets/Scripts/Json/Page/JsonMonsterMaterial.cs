/*
 * Collects the id of each Deck passed in and serializes them in list order as
 * {"material":[id,...]}; duplicates are kept as given.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonMonsterMaterial {

	public JsonMonsterMaterial() {
	}

    public string ToJson(List<Deck> ListMonsterMaterial)
    {
        JSON parser = new JSON();
        int[] temp = new int[ListMonsterMaterial.Count];
        for (int i = 0; i < ListMonsterMaterial.Count; i ++)
        {
            temp[i] = ListMonsterMaterial[i].id;
        }

        parser["material"] = temp;

		return parser.serialized;
    }
}
