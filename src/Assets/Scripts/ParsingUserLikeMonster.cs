/*
 * Merges monster ids from "LikeMonsters" into GameManager.Instance.ListLikeMonster. The list is
 * never cleared, so ids from earlier responses stay. Rows without an id are skipped, and repeated
 * ids are added only once.
 */
using System.Collections.Generic;

public class ParsingUserLikeMonster
{
    public ParsingUserLikeMonster(Dictionary<string, object> dict)
    {
        // 좋아하는 몬스터 기록.
        if(dict.ContainsKey("LikeMonsters"))
        {
            List<object> list = (List<object>)dict["LikeMonsters"];
            for(int i = 0;i < list.Count;i++)
            {
                Dictionary<string, object> row = list[i] as Dictionary<string, object>;
                // -1 marks a row without an id, so such rows are skipped; an id of -1 sent by the
                // server would be skipped too.
                int iMonsterID = -1;
                if(row.ContainsKey("id"))
                {
                    iMonsterID = JsonUtil.GetIntValue(row, "id");
                }

                if(iMonsterID == -1)
                {
                    continue;
                }

                // The Contains check keeps the list unique, so [4,4,7] adds 4 and 7 once each.
                if(!GameManager.Instance.ListLikeMonster.Contains(iMonsterID))
                {
                    GameManager.Instance.ListLikeMonster.Add(iMonsterID);
                }
            }
        }
    }
}
