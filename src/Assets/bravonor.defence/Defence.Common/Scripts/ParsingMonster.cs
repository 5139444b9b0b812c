/*
 * Reads a JSON array of monster reference records into MonsterDataRef objects and appends them, in
 * array order, to the shared DataManager.ListMonsterRef after clearing it. Unlike the two
 * ParsingBase parsers, this class does all its work in the constructor, so creating a
 * ParsingMonster is itself the parse call. Each field is copied only when its key is present; an
 * absent key leaves the field as the new MonsterDataRef starts it.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

//json파일 파싱
public class ParsingMonster
{
    //json 파일 파싱하기
    public ParsingMonster(string strContent)
    {
        List<MonsterDataRef> ListMonsterRef = Singleton<DataManager>.Instance.ListMonsterRef;
        // Clearing the shared list means each new construction replaces the earlier monsters
        // rather than adding to them.
        ListMonsterRef.Clear();
        // The content must be a top-level JSON array of objects; otherwise the as-cast yields null
        // and the Count access throws.
        List<object> Rootlist = MiniJSON.Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < Rootlist.Count; ++i)
        {
            Dictionary<string, object> rootDic = Rootlist[i] as Dictionary<string, object>;
            MonsterDataRef RefData = new MonsterDataRef();
            if (rootDic.ContainsKey("LV"))
            {
                RefData.iLv = JsonUtil.GetIntValue(rootDic, "LV");
            }
            if (rootDic.ContainsKey("AtkGrade"))
            {
                RefData.iAtkGrade = JsonUtil.GetIntValue(rootDic, "AtkGrade");
            }
            if (rootDic.ContainsKey("name"))
            {
                RefData.strName = JsonUtil.GetStringValue(rootDic, "name");
            }
            if (rootDic.ContainsKey("Type"))
            {
                RefData.strType = JsonUtil.GetStringValue(rootDic, "Type");
            }
            //Cost
            if (rootDic.ContainsKey("Cost"))
            {
                RefData.iCost = JsonUtil.GetIntValue(rootDic, "Cost");
            }
            if (rootDic.ContainsKey("Atk"))
            {
                RefData.fAtk = JsonUtil.GetFloatValue(rootDic, "Atk");
            }
            if (rootDic.ContainsKey("Def"))
            {
                RefData.fDef = JsonUtil.GetFloatValue(rootDic, "Def");
            }
            if (rootDic.ContainsKey("HP"))
            {
                RefData.fHp = JsonUtil.GetFloatValue(rootDic, "HP");
            }
            if (rootDic.ContainsKey("Atk_Sp"))
            {
                RefData.fAtkSp = JsonUtil.GetFloatValue(rootDic, "Atk_Sp");
            }
            if (rootDic.ContainsKey("Critical"))
            {
                RefData.iCritical = JsonUtil.GetIntValue(rootDic, "Critical");
            }
            if (rootDic.ContainsKey("Speed"))
            {
                RefData.fSpeed = JsonUtil.GetFloatValue(rootDic, "Speed");
            }
            if (rootDic.ContainsKey("Time"))
            {
                RefData.fTime = JsonUtil.GetFloatValue(rootDic, "Time");
            }
            if (rootDic.ContainsKey("Size"))
            {
                RefData.fSize = JsonUtil.GetFloatValue(rootDic, "Size");
            }
            // This key contains a space and must match "Max Lv" exactly.
            if (rootDic.ContainsKey("Max Lv"))
            {
                RefData.iMaxLv = JsonUtil.GetIntValue(rootDic, "Max Lv");
            }
            if (rootDic.ContainsKey("Gold"))
            {
                RefData.iGold = JsonUtil.GetIntValue(rootDic, "Gold");
            }
            if (rootDic.ContainsKey("UpEXP"))
            {
                RefData.iUpExp = JsonUtil.GetIntValue(rootDic, "UpEXP");
            }
            if (rootDic.ContainsKey("Range"))
            {
                RefData.fRange = JsonUtil.GetFloatValue(rootDic, "Range");
            }
            // The Add values are read as floats, except AddGold and AddUpExp, which are read as
            // integers.
            if (rootDic.ContainsKey("AddATK"))
            {
                RefData.fAddAtk = JsonUtil.GetFloatValue(rootDic, "AddATK");
            }
            if (rootDic.ContainsKey("AddDEF"))
            {
                RefData.fAddDef = JsonUtil.GetFloatValue(rootDic, "AddDEF");
            }
            if (rootDic.ContainsKey("AddHP"))
            {
                RefData.fAddHp = JsonUtil.GetFloatValue(rootDic, "AddHP");
            }
            if (rootDic.ContainsKey("AddASP"))
            {
                RefData.fAddAsp = JsonUtil.GetFloatValue(rootDic, "AddASP");
            }
            if (rootDic.ContainsKey("AddSP"))
            {
                RefData.fAddSp = JsonUtil.GetFloatValue(rootDic, "AddSP");
            }
            //AddCri
            if (rootDic.ContainsKey("AddCri"))
            {
                RefData.fAddCri = JsonUtil.GetFloatValue(rootDic, "AddCri");
            }
            //AddGold
            if (rootDic.ContainsKey("AddGold"))
            {
                RefData.iAddGold = JsonUtil.GetIntValue(rootDic, "AddGold");
            }
            //AddUpExp
            if (rootDic.ContainsKey("AddUpExp"))
            {
                RefData.iAddUpExp = JsonUtil.GetIntValue(rootDic, "AddUpExp");
            }
            //POS
            if (rootDic.ContainsKey("POS"))
            {
                // POS is parsed by name into a MONSTERPOSITION member.
                RefData.POS = ConstData.ParseEnum<MONSTERPOSITION>(JsonUtil.GetStringValue(rootDic, "POS"));
            }
            //AttackType
            if (rootDic.ContainsKey("HitmarkNo"))
            {
                // HitmarkNo is cast straight from its integer, so the number in the data is the
                // AttackEffectType underlying value; for example, 2 gives the member whose value
                // is 2. An enum cast also accepts numbers that have no named member.
                RefData.AttackType = (AttackEffectType)JsonUtil.GetIntValue(rootDic, "HitmarkNo");
            }
            //fHitMakerSize
            if (rootDic.ContainsKey("HitmarkSize"))
            {
                RefData.fHitMakerSize = JsonUtil.GetFloatValue(rootDic, "HitmarkSize");
            }
            if (rootDic.ContainsKey("PopupSize"))
            {
                RefData.PopupSize = JsonUtil.GetFloatValue(rootDic, "PopupSize");
            }
            // One entry per array element, even when every key is missing.
            ListMonsterRef.Add(RefData);
        }
    }
}
