/*
 * Appends monsters from "KnownMonster" to DataManager.ListDicMonster without clearing the list.
 * Each row becomes a DicData with a hero flag, a DNA type and an element. A row is added only when
 * DataManager does not already report the matching hero MonsterData as known.
 */
using System.Collections.Generic;

public class ParsingUserKnownMonster
{
    public ParsingUserKnownMonster(Dictionary<string, object> dict)
    {
        // 아는 몬스터 기록.

        if(dict.ContainsKey("KnownMonster"))
        {
            List<object> list = (List<object>)dict["KnownMonster"];

            for(int i = 0;i < list.Count;i++)
            {
                Dictionary<string, object> row = list[i] as Dictionary<string, object>;
                DicData info = new DicData();
                if(row.ContainsKey("Hero"))
                {
                    // Only the presence of "Hero" matters; its value is never read, so "Hero":
                    // false still marks the entry as a hero.
                    info.IsHero = true;
                }

                // ElementType stays empty when the row has no "Element" key and is passed to
                // GetHeroMonster as it is.
                string ElementType = string.Empty;

                if(row.ContainsKey("Dna"))
                {
                    info.DnaType = JsonUtil.GetStringValue(row, "Dna");
                }

                if(row.ContainsKey("Element"))
                {
                    ElementType = JsonUtil.GetStringValue(row, "Element");
                    info.ElenemtType = ConstData.ParseEnum<ELEMENT>(ElementType);
                }

                // The duplicate check always looks up the hero monster, whatever the row's hero
                // flag.
                MonsterData mData = Singleton<DataManager>.Instance.GetHeroMonster(info.DnaType, ElementType);

                if(!Singleton<DataManager>.Instance.ContainKnownData(mData))
                {
                    // The list only grows here; entries judged already known are skipped, not
                    // replaced.
                    Singleton<DataManager>.Instance.ListDicMonster.Add(info);
                }
            }
        }
    }
}
