/*
 * Fills the enemy monster list held by DataManager from a JSON array of objects, making one
 * MonsterData for each element. The list is cleared first, so each parse replaces the previous
 * contents instead of adding to them. A field is read only when its key is present; otherwise
 * MonsterData keeps its default. The base DNA and the grade come from the TYPE string, and the
 * current attack, defence, HP, attack speed and speed start equal to their base values.
 */
using MiniJSON;

using System.Collections.Generic;
using UnityEngine;

public class ParsingMonsterEnemy
{
    /// <summary>
    /// All parsing happens inside the constructor and the instance keeps no state, so the result is
    /// read from DataManager's ListEnemyMonster, not from this object.
    /// </summary>
    public ParsingMonsterEnemy(string strContent)
    {
        List<MonsterData> list = Singleton<DataManager>.Instance.ListEnemyMonster;
        // Clearing happens before deserialization. If the content is not a JSON array, the cast on
        // the next line yields null and the Count access throws, leaving the shared list empty.
        list.Clear();
        List<object> listMonsterData = Json.Deserialize(strContent) as List<object>;
        for (int i = 0; i < listMonsterData.Count; i++)
        {
            MonsterData monster = new MonsterData();
            // Every monster starts as NORMAL and becomes HERO only when a Hero key is present with
            // a nonzero value.
            monster.ViewType = MONSTERTYPE.NORMAL;
            Dictionary<string, object> pairMonsterData = listMonsterData[i] as Dictionary<string, object>;
            if (pairMonsterData.ContainsKey("idx") == true)
            {
                monster.iIdx = JsonUtil.GetIntValue(pairMonsterData, "idx");
            }
            if (pairMonsterData.ContainsKey("TYPE") == true)
            {
                monster.strDnaType = JsonUtil.GetStringValue(pairMonsterData, "TYPE");
            }

            // The first character of TYPE is parsed as a DNA name, and the string's length minus
            // one becomes the grade. For example, a three-character TYPE gives Grade (STAR)2. A
            // TYPE string that is empty has no first character, so reading it throws.
            char[] arrayDna = monster.strDnaType.ToCharArray();
            monster.BaseDna = ConstData.ParseEnum<DNA>(arrayDna[0].ToString());
            monster.Grade = (STAR)(arrayDna.Length - 1);

            if (pairMonsterData.ContainsKey("Hero") == true)
            {
                if (0 != JsonUtil.GetIntValue(pairMonsterData, "Hero"))
                {
                    monster.ViewType = MONSTERTYPE.HERO;
                }
            }

            if (pairMonsterData.ContainsKey("AtkGrade") == true)
            {
                monster.AtkGrade = JsonUtil.GetIntValue(pairMonsterData, "AtkGrade");
            }
            if (pairMonsterData.ContainsKey("Size") == true)
            {
                monster.Size = JsonUtil.GetFloatValue(pairMonsterData, "Size");
            }
            if (pairMonsterData.ContainsKey("POSITION") == true)
            {
                monster.POS = ConstData.ParseEnum<MONSTERPOSITION>(JsonUtil.GetStringValue(pairMonsterData, "POSITION"));
            }
            if (pairMonsterData.ContainsKey("COST") == true)
            {
                monster.Cost = JsonUtil.GetIntValue(pairMonsterData, "COST");
            }
            if (pairMonsterData.ContainsKey("RANGE") == true)
            {
                monster.AttackRange = JsonUtil.GetFloatValue(pairMonsterData, "RANGE");
            }
            if (pairMonsterData.ContainsKey("ATK") == true)
            {
                monster.BaseAttack = JsonUtil.GetFloatValue(pairMonsterData, "ATK");
            }
            if (pairMonsterData.ContainsKey("ATKADD") == true)
            {
                monster.AddAttack = JsonUtil.GetFloatValue(pairMonsterData, "ATKADD");
            }
            // The current value is copied from the base value here. The ATKADD increment is stored
            // separately and is not applied at load time. The same pattern repeats for the
            // defence, HP, attack speed and speed stats below.
            monster.Attack = monster.BaseAttack;

            if (pairMonsterData.ContainsKey("DEF") == true)
            {
                monster.BaseDefence = JsonUtil.GetFloatValue(pairMonsterData, "DEF");
            }
            if (pairMonsterData.ContainsKey("DEFADD") == true)
            {
                monster.AddDefence = JsonUtil.GetFloatValue(pairMonsterData, "DEFADD");
            }
            monster.Defence = monster.BaseDefence;

            if (pairMonsterData.ContainsKey("HP") == true)
            {
                monster.BaseHp = JsonUtil.GetFloatValue(pairMonsterData, "HP");
            }
            if (pairMonsterData.ContainsKey("HPADD") == true)
            {
                monster.AddHp = JsonUtil.GetFloatValue(pairMonsterData, "HPADD");
            }
            monster.Hp = monster.BaseHp;

            if (pairMonsterData.ContainsKey("ATK_SP") == true)
            {
                monster.BaseAttackSpeed = JsonUtil.GetFloatValue(pairMonsterData, "ATK_SP");
            }
            if (pairMonsterData.ContainsKey("ATK_SPADD") == true)
            {
                monster.AddAttackSpeed = JsonUtil.GetFloatValue(pairMonsterData, "ATK_SPADD");
            }
            monster.AttackSpeed = monster.BaseAttackSpeed;

            if (pairMonsterData.ContainsKey("Speed") == true)
            {
                monster.BaseSpeed = JsonUtil.GetFloatValue(pairMonsterData, "Speed");
            }
            if (pairMonsterData.ContainsKey("SpeedADD") == true)
            {
                monster.AddSpeed = JsonUtil.GetFloatValue(pairMonsterData, "SpeedADD");
            }
            monster.Speed = monster.BaseSpeed;

            // BASEMP is read as an integer, while the combat stats above are read as floats.
            if (pairMonsterData.ContainsKey("BASEMP") == true)
            {
                monster.BaseMp = JsonUtil.GetIntValue(pairMonsterData, "BASEMP");
            }
            if (pairMonsterData.ContainsKey("SKILL") == true)
            {
                string strSkill = JsonUtil.GetStringValue(pairMonsterData, "SKILL");
                // A SKILL key with an empty value leaves HeroActiveSkill at its default instead of
                // trying to parse an empty enum name.
                if (!string.IsNullOrEmpty(strSkill) == true)
                {
                    monster.HeroActiveSkill = ConstData.ParseEnum<HeroSkill>(strSkill);
                }
            }
            if (pairMonsterData.ContainsKey("GOLD") == true)
            {
                monster.Gold = JsonUtil.GetIntValue(pairMonsterData, "GOLD");
            }
            if (pairMonsterData.ContainsKey("UPGRADEGOLD") == true)
            {
                monster.UpgradeGold = JsonUtil.GetIntValue(pairMonsterData, "UPGRADEGOLD");
            }
            if (pairMonsterData.ContainsKey("UpgradeExp") == true)
            {
                monster.UpgradeExp = JsonUtil.GetIntValue(pairMonsterData, "UpgradeExp");
            }
            if (pairMonsterData.ContainsKey("AddUpExp") == true)
            {
                monster.AddUpgradeExp = JsonUtil.GetIntValue(pairMonsterData, "AddUpExp");
            }
            if (pairMonsterData.ContainsKey("MaxLv") == true)
            {
                monster.MaxLv = JsonUtil.GetIntValue(pairMonsterData, "MaxLv");
            }
            if (pairMonsterData.ContainsKey("ELEMENT") == true)
            {
                monster.TotalElement = JsonUtil.GetStringValue(pairMonsterData, "ELEMENT");
            }
            if (pairMonsterData.ContainsKey("HitmarkNo") == true)
            {
                // The integer from HitmarkNo is cast straight to AttackEffectType. A number with
                // no matching member still becomes a value of that enum type.
                monster.AttackType = (AttackEffectType)JsonUtil.GetIntValue(pairMonsterData, "HitmarkNo");
            }
            // Monsters are added in array order, so each position in the list matches the
            // element's position in the JSON array.
            list.Add(monster);
        }
    }
}
