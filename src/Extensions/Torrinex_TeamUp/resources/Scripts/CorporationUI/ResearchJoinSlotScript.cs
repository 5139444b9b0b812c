/*
 * Shows one joinable research entry: the owner's nickname, level and hero icon, a row of gene
 * slots, the count of joined players and a remaining-time label. SetManager has to run before
 * SetResearchInfo, because the slot prefab comes from the manager. After setup, Update refreshes
 * the time text each frame and switches the button to a completed look once the research finishes,
 * then stops.
 */
using UnityEngine;

public class ResearchJoinSlotScript : MonoBehaviour {
	MainMenuManagerScript m_sManager;
	ResearchInfo m_sInfo;
	public ResearchInfo Info{ get{ return m_sInfo; } }
	/// <summary>
	/// Goes to Ing when the player has already joined and to End once the research completes;
	/// Update stops refreshing at End.
	/// </summary>
	public ResearchJoinState m_eState;
	UILabel m_tTime;
	UISprite m_sGage;
	void SetManager(MainMenuManagerScript manager){
		m_sManager = manager;
	}

	void SetResearchInfo(ResearchInfo rInfo){
		m_sInfo = rInfo;
		InitResearchJoin();
	}
	
	public bool IsResearchState(ResearchJoinState eState){
		return (m_eState == eState);
	}
	
	void InitResearchJoin(){
		Singleton<DataManager>.Instance.SetChildFont(this.transform);
		
		GameObject oBack = transform.FindChild("Back").gameObject;
		GameObject oFriend = transform.FindChild("FriendBack").gameObject;
		GameObject oTime = transform.FindChild("TimeBack").gameObject;
		
		GameObject oControl = oBack.transform.FindChild("Control").gameObject;
		GameObject oBtnJoin = oBack.transform.FindChild ("BtnJoin").gameObject;
		GameObject oJoinCount = oBack.transform.FindChild ("JoinCount").gameObject;
		
		UILabel uNickName = oFriend.transform.FindChild("txtGameid").GetComponent<UILabel>();
		UILabel uLvNum = oFriend.transform.FindChild("txtLvNum").GetComponent<UILabel>();
		m_tTime = oTime.transform.FindChild("txtTime").GetComponent<UILabel>();
		UILabel uJoinPerson = oBack.transform.FindChild("txtJoinPerson").GetComponent<UILabel>();
		UISprite uBtnJoin = oBtnJoin.GetComponent<UISprite>();
		
		oBtnJoin.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnJoinOkLabel","Ui_Btn");
		
		m_sGage = oTime.transform.FindChild("TimeFront").GetComponent<UISprite>();
		
		uNickName.text = m_sInfo.NickName;
		// Lv is shown plus one, so a stored 4 reads as 5.
		uLvNum.text = string.Format("{0}", m_sInfo.Lv+1);
		m_tTime.text = m_sInfo.ViewTime;
		
		m_sGage.fillAmount = 0.0f;
		
		uJoinPerson.text = Language.Get("JoinPerson","Ui");
		
		float iTerm = 70;
		
		float iStart = -120;
		float iheight = 100;
		// Slots sit at x = -120 + 70 * i and y = 100, scaled to 0.6, so slot 2 lands at x = 20.
		// Their colliders are turned off, so they are display only.
		for (int i = 0; i<m_sInfo.ListDna.Count; i++){
			DnaInfo bInfo = m_sInfo.ListDna[i];
			
			GameObject oSlot = GameObject.Instantiate(m_sManager.DNAOBJECT) as GameObject;
			oSlot.name = string.Format("Slot{0}", i);
			oSlot.transform.parent = oControl.transform;
			oSlot.transform.localPosition = new Vector3(iStart + i * iTerm,iheight, 0);
			oSlot.transform.localScale =  Vector3.one *0.6f;
			oSlot.SendMessage ("SetDnaInfo",bInfo);
			oSlot.GetComponent<BoxCollider>().enabled = false;
		}
		
		MonsterData pMonster = Singleton<DataManager>.Instance.GetHeroMonster(m_sInfo.strDnaType, m_sInfo.strElement);
		UI2DSprite uPlayer = oFriend.transform.FindChild("Texture").GetComponent<UI2DSprite>();
		uPlayer.sprite2D = Singleton<DataManager>.Instance.GetHeroMonsterIcon(pMonster);
		
		// Lights children Join0 up to Join(JoinCount-1); a count of 2 turns on Join0 and Join1.
		for (int i = 0; i<m_sInfo.JoinCount; i++){
			UISprite uJoin = oJoinCount.transform.FindChild("Join"+ i).GetComponent<UISprite>();
			uJoin.spriteName = "JoinOn";
		}
		
		// With three genes the whole row shifts 50 units right.
		if ( m_sInfo.ListDna.Count == 3){
			oControl.transform.localPosition = new Vector3(50,0,0);
		}
		
		// An already joined entry shows the researching label and marks the info as in research.
		if (m_sInfo.IsJoinResearch){
			uBtnJoin.spriteName = "BtnOffTab";
			oBtnJoin.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnResearchingLabel","Ui_Btn");
			m_eState = ResearchJoinState.Ing;
			m_sInfo.IsResearch = true;
		}
	}
	
	public void PressReseachJoin( GameObject oBtn ){
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (m_eState != ResearchJoinState.End){
			m_tTime.text = m_sInfo.ViewTime;
			// Once complete, the button turns to the on sprite with the completed label, and
			// setting End skips this block on later frames.
			if (m_sInfo.IsComplete()){
				GameObject oBack = transform.FindChild("Back").gameObject;
				GameObject oBtnJoin = oBack.transform.FindChild ("BtnJoin").gameObject;
				UISprite uBtnJoin = oBtnJoin.GetComponent<UISprite>();
				
				uBtnJoin.spriteName = "BtnOnTab";
				
				oBtnJoin.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnCompletedLabel","Ui_Btn");
				m_eState = ResearchJoinState.End;
			}
		}
	}
}
