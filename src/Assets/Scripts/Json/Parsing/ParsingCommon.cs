/*
 * Loads shared combat multipliers from one JSON object at construction: element rates go into
 * ConstData's static fields, and three DataManager tables receive DNA-versus-DNA rates, per-DNA
 * portal rates and grade-versus-grade attack rates. Each table is first reset to 1.0 for every
 * pair and then overwritten only where the JSON supplies a value, so an absent section or key
 * means a multiplier of 1.0.
 */
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Common 파일 파싱
/// </summary>
public class ParsingCommon {

	public ParsingCommon(string strContent) 
	{
        // These are the live DataManager dictionaries; the code writes into them in place rather
        // than building new ones.
        Dictionary<DNA, Dictionary<DNA, float>> typeRate = Singleton<DataManager>.Instance.DicTypeRate;
        Dictionary<DNA, float> typePortalRate = Singleton<DataManager>.Instance.DicTypePortalRate;
        Dictionary<int, Dictionary<int, float>> attackRate = Singleton<DataManager>.Instance.DicAttackRate;
	
        Dictionary<string, object> body = Json.Deserialize(strContent) as Dictionary<string, object>;

        // Unlike the tables below, these static fields are not reset first, so a key missing here
        // keeps whatever value ConstData already held.
        if (body.ContainsKey("ElementRate"))
        {
            Dictionary<string, object> elementRate = body["ElementRate"] as Dictionary<string, object>;

            if (elementRate.ContainsKey("Winx1"))
            {
                // Winx1 to Winx4 fill ElementAttack indices 0 to 3, and NonElementx1 to
                // NonElementx4 fill NonElementAttack indices 0 to 3 the same way.
                ConstData.ElementAttack[0] = JsonUtil.GetFloatValue(elementRate, "Winx1");
            }

            if (elementRate.ContainsKey("Winx2"))
            {
                ConstData.ElementAttack[1] = JsonUtil.GetFloatValue(elementRate, "Winx2");
            }

            if (elementRate.ContainsKey("Winx3"))
            {
                ConstData.ElementAttack[2] = JsonUtil.GetFloatValue(elementRate, "Winx3");
            }

            if (elementRate.ContainsKey("Winx4"))
            {
                ConstData.ElementAttack[3] = JsonUtil.GetFloatValue(elementRate, "Winx4");
            }

            if (elementRate.ContainsKey("Draw"))
            {
                ConstData.ElementSame = JsonUtil.GetFloatValue(elementRate, "Draw");
            }

            if (elementRate.ContainsKey("NonElementx1"))
            {
                ConstData.NonElementAttack[0] = JsonUtil.GetFloatValue(elementRate, "NonElementx1");
            }

            if (elementRate.ContainsKey("NonElementx2"))
            {
                ConstData.NonElementAttack[1] = JsonUtil.GetFloatValue(elementRate, "NonElementx2");
            }

            if (elementRate.ContainsKey("NonElementx3"))
            {
                ConstData.NonElementAttack[2] = JsonUtil.GetFloatValue(elementRate, "NonElementx3");
            }

            if (elementRate.ContainsKey("NonElementx4"))
            {
                ConstData.NonElementAttack[3] = JsonUtil.GetFloatValue(elementRate, "NonElementx4");
            }
            
            if (elementRate.ContainsKey("Lose"))
            {
                ConstData.ElementLose = JsonUtil.GetFloatValue(elementRate, "Lose");
            }

        }

        // Walks DNA values from DNA.A while the numeric value stays below 5, giving every attacker
        // a fresh inner dictionary with 1.0 against each defender.
        for (DNA attackType = DNA.A; (int)attackType < 5; attackType ++)
        {
            Dictionary<DNA, float> defenceRate = new Dictionary<DNA,float>();
            for(DNA DefenceType = DNA.A; (int)DefenceType < 5; DefenceType ++)
            {
                defenceRate[DefenceType] = 1.0f;
            }

            typeRate[attackType] = defenceRate;            
        }

        // TypeRate is nested by enum name, attacker then defender; for example {"A":{"B":1.5}}
        // sets typeRate[DNA.A][DNA.B] to 1.5 and leaves A's other pairs at 1.0. Names must match
        // DNA's ToString exactly, and an attacker with no key keeps its row of 1.0.
        if (body.ContainsKey("TypeRate"))
        {
            Dictionary<string, object> temp = body["TypeRate"] as Dictionary<string, object>;

            for (DNA attackType = DNA.A; (int)attackType < 5; attackType ++)
            {
                Dictionary<DNA, float> defenceRate = typeRate[attackType];

                if (temp.ContainsKey(attackType.ToString()))
                {
                    Dictionary<string, object> temp2 = temp[attackType.ToString()] as Dictionary<string, object>;

                    for(DNA DefenceType = DNA.A; (int)DefenceType < 5; DefenceType ++)
                    {
                        if (temp2.ContainsKey(DefenceType.ToString()))
                        {
                            defenceRate[DefenceType] = JsonUtil.GetFloatValue(temp2, DefenceType.ToString());
                        }
                    }
                }
            }
        }

        // Portal rates are one value per DNA, reset to 1.0 before reading TypePortalRate, whose
        // keys are DNA names mapped straight to floats.
        for (DNA defenceType = DNA.A; (int)defenceType < 5; defenceType ++)
        {
            typePortalRate[defenceType] = 1.0f;
        }

        if (body.ContainsKey("TypePortalRate"))
        {
            Dictionary<string, object> temp = body["TypePortalRate"] as Dictionary<string, object>;

            for (DNA attackType = DNA.A; (int)attackType < 5; attackType ++)
            {
                Dictionary<DNA, float> defenceRate = typeRate[attackType];

                if (temp.ContainsKey(attackType.ToString()))
                {
                    typePortalRate[attackType] = JsonUtil.GetFloatValue(temp, attackType.ToString());
                }
            }
        }

        // Grades 1 through 10 each get a fresh row of 1.0 against grades 1 through 10.
        for (int grage = 1; grage <= 10; grage ++)
        {
            Dictionary<int, float> rate = new Dictionary<int, float>();
            for (int otherGrade = 1; otherGrade <= 10; otherGrade++)
            {
                rate[otherGrade] = 1.0f;
            }

            attackRate[grage] = rate;
        }

        if (body.ContainsKey("AttackGradeRate"))
        {
            Dictionary<string, object> temp = body["AttackGradeRate"] as Dictionary<string, object>;

            for (int grage = 1; grage <= 10; grage++)
            {
                if (temp.ContainsKey(grage.ToString()))
                {
                    Dictionary<int, float> attackRates = attackRate[grage];

                    // Each grade key holds a list whose position i sets the rate against grade i +
                    // 1; for example "3":[1.2,1.1] sets attackRate[3][1] to 1.2 and
                    // attackRate[3][2] to 1.1, leaving grades 3 to 10 in that row at 1.0. A list
                    // longer than ten adds entries beyond grade 10.
                    List<object> rates = JsonUtil.GetListValue(temp, grage.ToString());
                    for (int i = 0; i < rates.Count; i++)
                    {
                        float t = float.Parse(rates[i].ToString());

                        int x = i + 1;
                        attackRates[x] = t;
                    }
                }

            }
        }

	}
}
