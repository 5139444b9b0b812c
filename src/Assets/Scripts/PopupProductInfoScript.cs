/*
 * Shows read-only information for the machine selected in MenuData.SelectInGameObject. Values 0 to
 * 5 are monster production machines, Generator is the generator, and any other value is treated as
 * the mana generator. InitProduct blanks the buy button and failure-rate widgets, then fills
 * level, name, guide, one stat and a model prefab for the chosen branch; only the generator branch
 * refills the failure rates. Back, BtnMain or Escape return to the main state, and BtnBuy stores
 * the selection and sets the network state to buyMachine.
 */
using UnityEngine;

using Spine;

public class PopupProductInfoScript : PopupBaseScript 
{
	/// <summary>
	/// Set per branch in InitProduct: 4 for production and mana machines, 9 for the generator.
	/// </summary>
	int m_iMaxLv;
	int m_iLv;
	

	// Use this for initialization
	void Start () {
		
	}
	
	//데이터를 바인딩합니다.
	//버튼을 바인드합니다.
	public override void OnInit()
	{
		InitProduct();
	}
	
	public void InitProduct()
	{
		this.transform.localPosition = new Vector3(0, -60, 0);
		
		GameObject oControlStat = this.transform.FindChild("ControlStat").gameObject;
		GameObject oControlMachine = this.transform.FindChild("ControlMachine").gameObject;
		
		GameObject oBtnBuy = this.transform.FindChild("BtnBuy").gameObject;
		GameObject oTrouble = this.transform.FindChild("Trouble").gameObject;
		GameObject oCost = oTrouble.transform.FindChild("txtCost").gameObject;
		GameObject oPercent = oTrouble.transform.FindChild("Percent").gameObject;
		
		ConstData.SetBtn(this.gameObject, "BackBtn", "Press", this);
		
		UILabel txtLv = this.transform.FindChild("txtLv").GetComponent<UILabel>();
		UILabel txtName = this.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel txtGuide = this.transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel txtSpeed = oControlStat.transform.FindChild("txtSpeed").GetComponent<UILabel>();
		UILabel txtSpeedN = oControlStat.transform.FindChild("txtSpeedNum").GetComponent<UILabel>();
		
		// Defaults first: buy hidden and the failure section hidden and blank, so the
		// non-generator branches show none of it.
		oBtnBuy.SetActive(false);
		oTrouble.transform.FindChild("Back").gameObject.SetActive(false);
		oCost.GetComponent<UILabel>().text = string.Empty;
		oCost.transform.FindChild("txtCost1").GetComponent<UILabel>().text = string.Empty;
		oCost.transform.FindChild("txtCost2").GetComponent<UILabel>().text = string.Empty;
		oPercent.GetComponent<UILabel>().text = string.Empty;
		oPercent.transform.FindChild("Percent1").GetComponent<UILabel>().text = string.Empty;
		oPercent.transform.FindChild("Percent2").GetComponent<UILabel>().text = string.Empty;
		
		int iType = (int)MenuData.SelectInGameObject;
		
		int iIndex = 0;
		
		//0~ 5까지는 괴수 생산기.
		GameObject oMachine = null;
		// Production machines take the asset and level from the product's Id, e.g. Id 2 loads
		// Machine2 and shows level 3.
		if(iType <= 5)
		{
			m_iMaxLv = 4;
			
			ProductData sData = Singleton<GameManager>.Instance.GetProduct(iType);
			
			oMachine = (GameObject)Instantiate(Resources.Load("Common/ProductMachine/Machine"+ sData.Id.ToString()));
			
			int iLevelText = sData.Id +1;
			m_iLv = sData.Id;
			txtLv.text = iLevelText.ToString();
			txtGuide.text = Language.Get("ProductInfoContent", "Ui");
			txtSpeed.text = Language.Get("MonsterProductSpeed", "Ui");
			// Shown as ProductTime + 100 percent with N0 formatting, e.g. ProductTime 15 shows
			// 115%.
			txtSpeedN.text = string.Format("{0:N0}%", sData.ProductTime + 100); //괴수 소환 속도.
			
			// The name uses the 1-based slot, e.g. type 0 gives No.1 followed by the localized
			// Creaturegate label.
			string strSet = "No."+(iType+1).ToString()+" "+Language.Get("Creaturegate", "Ui");
			txtName.text = strSet;
			
			//뉴 마크 삭제.
			if(Singleton<GameManager>.Instance.HaveProduct(iType))
			{
				MenuData.ManagerNew.DelMachine(iType);
			}
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
		{
			m_iMaxLv = 9;
			// The owned generator index comes from DicHaveMachine; integer division makes two
			// levels share a model, e.g. Lv 4 and 5 both load Generator02.
			iIndex = Singleton<GameManager>.Instance.DicHaveMachine["Generator"];
			GeneratorData sData = Singleton<DataManager>.Instance.GetGeneratorInfo(iIndex);
			
			string strHave = string.Format("Common/Generator/Generator0{0}", sData.Lv/2);
			
			oMachine = (GameObject)Instantiate(Resources.Load(strHave));
			
			m_iLv = sData.Lv;
			txtLv.text = (sData.iIndex +1).ToString();
			txtName.text = Language.Get("Generator", "Ui");
			txtGuide.text = Language.Get("GeneratorInfoGuide", "Ui");
			txtSpeed.text = Language.Get("MonsterLimit", "Ui");
			txtSpeedN.text = string.Format("{0:N0}", sData.iMaxUser);
			
			oTrouble.transform.FindChild("Back").gameObject.SetActive(true);
			oCost.GetComponent<UILabel>().text = Language.Get("ProbabilityOfFailure", "Ui");
			// Fixed 100% and 120% headers pair with the data's iDeck100 and iDeck120 rates below.
			oCost.transform.FindChild("txtCost1").GetComponent<UILabel>().text = string.Format("{0}%", 100);
			oCost.transform.FindChild("txtCost2").GetComponent<UILabel>().text = string.Format("{0}%", 120);
			oPercent.GetComponent<UILabel>().text = string.Empty;
			oPercent.transform.FindChild("Percent1").GetComponent<UILabel>().text = string.Format("{0}%", sData.iDeck100);
			oPercent.transform.FindChild("Percent2").GetComponent<UILabel>().text = string.Format("{0}%", sData.iDeck120);
		}
		else
		{
			m_iMaxLv = 4;
			// Fallback for every other selection: the mana generator, with the model and level
			// taken from its Id.
			iIndex = Singleton<GameManager>.Instance.DicHaveMachine["MpGenerator"];
			MpGeneratorData sData = Singleton<DataManager>.Instance.GetMpGeneratorInfo(iIndex);
			oMachine = (GameObject)Instantiate(Resources.Load("Common/MpGenerator/MpGenerator0"+ sData.Id.ToString()));
			
			m_iLv = sData.Id;
			txtLv.text = (sData.Id +1).ToString();
			txtName.text = Language.Get("Manasupply", "Ui");
			txtGuide.text = Language.Get("ManaMachineGuide", "Ui");
			txtSpeed.text = Language.Get("ManaMachineContent", "Ui");
			
			txtSpeedN.text = string.Format("{0:N0}%", sData.ProductTime + 100);
		}
		
		// Every branch assigns oMachine, so it can be parented to ControlMachine, scaled to 1 and
		// placed at z -1000.
		oMachine.transform.parent = oControlMachine.transform;
		oMachine.transform.localScale = Vector3.one;
		oMachine.transform.localPosition = new Vector3(0, 0, -1000);
	}
	
	//버튼을 누르면, 해당 버튼을 누릅스니다.
	public override void OnPress(GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		if(oBtn.name == "BtnMain" || oBtn.name == "BackBtn")
		{
			Destroy(this.gameObject);
			m_sManager.SetState(STATE.Main);
		}
		else if(oBtn.name == "BtnBuy")
		{
			Destroy(this.gameObject);
			//게임 매니저에 있는 업데이트의 정보를 입력해, 구매 시도.
			MenuData.PurchaseProduct = (int)MenuData.SelectInGameObject;
			NetData.SetNetState(NetState.buyMachine);
		}
	}
	
	//ESC 버튼을 사용합니다.
	void Update()
	{
		//Popup창이 떠있지 않을 때만.
		InputBack();
	}
	
	void InputBack()
	{
		// Escape returns to the main state like BackBtn, except during the menu tutorial or while
		// m_bTouch is false.
		if(Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			if(m_bTouch)
			{
				Destroy(this.gameObject);
				m_sManager.SetState(STATE.Main);
			}
		}
	}
	
	void DeleteNew()
	{
		if(5 >= (int)MenuData.SelectInGameObject)
		{
			int iType = (int)MenuData.SelectInGameObject;
			
			if(Singleton<GameManager>.Instance.HaveProduct(iType))
			{
			}
		}
		else if(MenuData.SelectInGameObject == INGAMEOBJECT.Generator)
		{
			
		}
	}
}
