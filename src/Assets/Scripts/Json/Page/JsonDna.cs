/*
 * Turns a DNA list into {"dna":[id,...]} in list order; an empty list yields an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonDna {

	public JsonDna() {
	}

    public string ToJson(List<DnaInfo> ListDna)
	{
        int[] temp = new int[ListDna.Count];
        for (int i = 0; i < ListDna.Count; i++) 
        {
            temp[i] =  ListDna[i].Id;
        }

        JSON parser = new JSON();
        parser["dna"] = temp;

        return parser.serialized;
	}

}
