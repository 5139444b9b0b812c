/*
 * Parses a JSON array of hero purchase offers into DataManager's ListPurchaseHero, one
 * ViewPurchaseHeroPopupData per element with its package name, bonus heroes, gold, gacha count,
 * view stage and diamond price. The list is cleared before parsing, so each Parse call replaces
 * the previous offers.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;


public class ParsingViewPurchase : ParsingBase {
	public ParsingViewPurchase() {
	}

	public override void Parse(string strContent) {
		List<ViewPurchaseHeroPopupData> pData = Singleton<DataManager>.Instance.ListPurchaseHero;
		pData.Clear ();
		// The content must be a top-level JSON array; anything else makes jObj null and the loop
		// throws NullReferenceException.
		List<object> jObj = Json.Deserialize(strContent) as List<object>;
		for(int i = 0 ; i < jObj.Count; i++) {
			ViewPurchaseHeroPopupData cData = new ViewPurchaseHeroPopupData ();
			Dictionary<string, object> V = jObj[i] as Dictionary<string, object>;
			if(V.ContainsKey("id")) {
				cData.iId = JsonUtil.GetIntValue(V, "id");
			}
			if(V.ContainsKey("package")) {
				cData.strPackageName = JsonUtil.GetStringValue(V, "package");
			}
			if(V.ContainsKey("heros")) {
				cData.listHeros.Clear ();
				List<object> heros = JsonUtil.GetListValue(V,"heros");
				for(int j =0 ; j < heros.Count; j ++){

					Dictionary<string, object> hData = heros[j] as Dictionary<string, object>;
					BonusHeroData bData = new BonusHeroData ();
					if(hData.ContainsKey("type")){
						bData.strType = JsonUtil.GetStringValue (hData,"type");
					}
					// Hero keys are case-sensitive: "Element" and "Lv" are capitalised here while
					// "type" is not.
					if(hData.ContainsKey("Element")){
						bData.strElement = JsonUtil.GetStringValue (hData,"Element");
					}
					if(hData.ContainsKey("Lv")){
						bData.Lv = JsonUtil.GetIntValue (hData,"Lv");
					}
					cData.listHeros.Add(bData);
				}
				
			}
			if(V.ContainsKey("gold")) {
				cData.Gold = JsonUtil.GetIntValue(V, "gold");
			}
			if(V.ContainsKey("dna23gacha")) {
				cData.Dna23Gacha = JsonUtil.GetIntValue(V, "dna23gacha");
			}
			if(V.ContainsKey("viewstage")) {
				cData.ViewStage = JsonUtil.GetIntValue(V, "viewstage");
			}
			if(V.ContainsKey("diamond")) {
				cData.PurchaseDiamond = JsonUtil.GetIntValue(V, "diamond");
			}
			pData.Add (cData);
		}
	
	}

}
