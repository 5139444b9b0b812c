/*
 * Plain data for a hero purchase package popup. Each BonusHeroData looks its hero up in
 * DataManager by type and element on every call, so MonsterName and ElementName each do their own
 * lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewPurchaseHeroPopupData {
	public int iId;
	public string strPackageName;
	public int Gold;
	public int Dna23Gacha;
	public int ViewStage;
	public int PurchaseDiamond;
    public List<BonusHeroData> listHeros = new List<BonusHeroData>();
}
public class BonusHeroData {
    public string strType;
    public string strElement;
    public int Lv;
    public MonsterData GetHeroData() {
        return Singleton<DataManager>.Instance.GetHeroMonster(strType, strElement);
    }
    public string MonsterName() {
        return GetHeroData().GetName;
    }
    public string ElementName() {
        // The element's resource name is used as a key into the Ui language table.
        return Language.Get(GetHeroData().GetResourceElement(), "Ui");
    }
}
