/*
 * Reads four kill totals from the achievement manager and serializes them under single-letter
 * keys.
 */
using UnityEngine;

public class JsonKillMonster 
{
	public JsonKillMonster() 
	{
	}

    public string ToJson()
    {
        ControlAchievement MgrAchievement = Singleton<GameManager>.Instance.MgrAchievement;

        JSON parser = new JSON();
        // Mapping: human is a, animal is c, dragon is b, giant is d; a type missing from DicAchCnt
        // makes the dictionary indexer throw.
        parser["a"] = MgrAchievement.DicAchCnt[AchievementType.TotalKillHuman];
        parser["c"] = MgrAchievement.DicAchCnt[AchievementType.TotalKillAnimal];
        parser["b"] = MgrAchievement.DicAchCnt[AchievementType.TotalKillDragon];
        parser["d"] = MgrAchievement.DicAchCnt[AchievementType.TotalKillGiant];

        return parser.serialized;
    }
}
