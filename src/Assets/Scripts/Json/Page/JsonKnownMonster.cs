/*
 * Serializes DataManager's monster dictionary list as {"KnownMonster":[...]}, one object per entry
 * with its DNA and element in string form.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonKnownMonster {

	public JsonKnownMonster() {
	}

    public string ToJson()
    {
        JSON parser = new JSON();

        List<DicData> dicKnownMonsters = Singleton<DataManager>.Instance.ListDicMonster;

        List<JSON> known_monsters = new List<JSON>();

        for (int i = 0; i < dicKnownMonsters.Count; i++ )
        {
            JSON known_monster = new JSON();

            DicData data = dicKnownMonsters[i];

            // Hero is written only for heroes, so its value is always "True" and a non-hero entry
            // has no Hero key at all.
            if (data.IsHero)
            {
                known_monster["Hero"] = data.IsHero.ToString();
            }

            known_monster["Dna"] = data.DnaType.ToString();
            known_monster["Element"] = data.ElenemtType.ToString();

            known_monsters.Add(known_monster);
        }

        parser["KnownMonster"] = known_monsters;

        return parser.serialized;
    }
}
