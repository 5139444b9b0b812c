/*
 * Fills one gene slot from StageData. It clears old star children, hides the mode icon, picks the
 * background sprite from the DnaInfo and places star icons at positions from DataManager. With no
 * DnaInfo the slot is left cleared, with no stars.
 */
using UnityEngine;



public class ReGameSlotScript : MonoBehaviour {


	void Start () {
	
	}
	

	void Update () {
	
	}


	void InitReGameSlot(StageData sData){
		Singleton<DataManager>.Instance.SetChildFont(this.transform);

		DnaInfo bInfo = sData.dInfo;
		GameObject oIcon = this.gameObject;
		GameObject oControl = transform.FindChild("ControlStar").gameObject;
		UISprite uModeIcon = transform.FindChild("ModeIcon").GetComponent<UISprite>();
		uModeIcon.gameObject.SetActive(false);
		
		// Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
		// walks over every old star.
		for (int i = 0; i<oControl.transform.childCount; i++){
			Destroy(oControl.transform.GetChild(i).gameObject);
		}

		if (bInfo == null){
			return;
		}

		UISprite uBg = oIcon.GetComponent<UISprite>();
		// One-star entries use a name prefixed by the star enum's integer value plus one; others
		// get a _SKILL or _GENE suffix depending on whether a skill is set.
		if (bInfo.eStar == STAR.STAR_1){
			uBg.spriteName = ((int)bInfo.eStar +1).ToString()+"_"+bInfo.GetResourceElement()+"_"+bInfo.eDna.ToString();
		}else{
			if (bInfo.Skill != null){
				uBg.spriteName = bInfo.GetResourceElement()+"_"+bInfo.eDna.ToString()+"_SKILL";
			}else{
				uBg.spriteName = bInfo.GetResourceElement()+"_"+bInfo.eDna.ToString()+"_GENE";
			}
		}

		Vector3[] vec = Singleton<DataManager>.Instance.GetStarPos(bInfo.eStar);
		for (int i = 0; i<vec.Length; i++){
			GameObject oStar = GameObject.Instantiate(Singleton<DataManager>.Instance.TEMPSTAR) as GameObject;
			oStar.transform.parent = oControl.transform;
			oStar.transform.localScale = Vector3.one;
			oStar.transform.localPosition = vec[i];
			oStar.GetComponent<UI2DSprite>().depth = 10;
		}
	}
	
	void SetStar(){		
	}
}
