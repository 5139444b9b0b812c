/*
 * Holds one generator level's table values: name, image, level, required level, upgrade costs, the
 * three deck values, the user limit and the added cost. CopyData returns a new instance with each
 * field copied. All fields are ints and strings, so changing the copy never affects the original.
 */
using UnityEngine;

public class GeneratorData {
    public int iIndex = 0;
    public string strName = string.Empty;
    public string strImage = string.Empty;
    public int Lv = 0;
    public int iRequireLv = 0;
    public int iUpgradeDp = 0;
    public int iUpgradeGold = 0;
    public int iDeck80 = 0;
    public int iDeck100 = 0;
    public int iDeck120 = 0;
    public int iMaxUser = 0;
    public int iAddCost = 0;

    public GeneratorData CopyData()
    {
        GeneratorData pData = new GeneratorData();
        pData.iIndex = iIndex;
        pData.strName = strName;
        pData.strImage = strImage;
        pData.Lv = Lv;
        pData.iRequireLv = iRequireLv;
        pData.iUpgradeDp = iUpgradeDp;
        pData.iUpgradeGold = iUpgradeGold;
        pData.iDeck80 = iDeck80;
        pData.iDeck100 = iDeck100;
        pData.iDeck120 = iDeck120;
        pData.iMaxUser = iMaxUser;
        pData.iAddCost = iAddCost;
        return pData;
    }
}
