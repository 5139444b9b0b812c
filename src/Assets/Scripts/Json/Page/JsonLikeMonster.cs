/*
 * Serializes the favourite monster ids held by GameManager as {"LikeMonsters":[{"id":n},...]},
 * keeping list order.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class JsonLikeMonster {

	public JsonLikeMonster() {
	}

    /// <summary>
    /// 즐겨찾기 목록을 Json형태로 변환
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        JSON parser = new JSON();

        List<JSON> LikeMonsters = new List<JSON>();

        List<int> likeMonsters = Singleton<GameManager>.Instance.ListLikeMonster;

        for (int i = 0; i < likeMonsters.Count; i++ )
        {
            int idx = likeMonsters[i];

            // Each id is wrapped in its own object rather than written as a bare number, unlike
            // the DNA, material and sell payloads.
            JSON likeMonster = new JSON();

            likeMonster["id"] = idx;

            LikeMonsters.Add(likeMonster);
        }

        parser["LikeMonsters"] = LikeMonsters;

        return parser.serialized;
    }

}
