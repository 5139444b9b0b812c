/*
 * Builds the menu's inventory panel, which shows the player's monsters or DNA in a five-column
 * grid of slots, chosen by the current MenuData state. OnInit localizes and wires the tab, sort,
 * sell and add buttons, then builds the grid through CrateMonsterInventory or CreateDnaInventory
 * from GameManager's sorted lists. OnPress and LongPressInven read the pressed slot's component,
 * store the selection in MenuData, shrink the panel to zero scale and hand control to the scene
 * manager's popup or state. OnExit destroys the slots recorded in m_arrSlot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PanelInventoryScript : PanelBaseScript {

	/*
	 * LocalVariable
	 */
	//Unity
	GameObject EMPTYSLOT;
	GameObject NEWMARK;


	/// <summary>
	/// Slot objects created by the grid builders; OnExit destroys these and the builders clear it
	/// before refilling.
	/// </summary>
	public ArrayList m_arrSlot = new ArrayList();

	/*
	 *ProtectedMethod 
	 */


	void Awake()
	{
		EMPTYSLOT = (GameObject)Resources.Load("MainUi/EmptySlot");
		NEWMARK = (GameObject)Resources.Load("Common/New");
	}

	/*
	 * OverRide ProtectedMethod
	 */
	public override void OnInit(){
		// Clears the monster selection kept for deck upgrade each time this panel opens.
		MenuData.DeckUpgradeMonster = null;

		gameObject.SetActive(true);
		// Restores full scale, because OnPress and LongPressInven shrink the panel to zero before
		// opening a popup.
		transform.localScale = Vector3.one;

		//SceneManager
		m_sManager.SideFadeIn();
		m_sManager.SetMonsterCategoryOn(MenuData.State);
		m_sManager.SetBtnEvent("Press",this);

		//now scene
		GameObject Back = transform.FindChild("Back").gameObject;
		GameObject Mask = transform.FindChild("Mask").gameObject;
		GameObject Control = Mask.transform.FindChild("Control").gameObject;
		GameObject BottomAnchor = transform.FindChild("BottomAnchor").gameObject;
		GameObject BtnMonster = transform.FindChild("BtnMonster").gameObject;
		GameObject BtnDna = transform.FindChild("BtnDna").gameObject;
		GameObject BtnSort = BottomAnchor.transform.FindChild("BtnSort").gameObject;

		//BottomBtn
		ConstData.SetBtn(BottomAnchor.transform.FindChild("BtnSell").gameObject,"BtnSell","Press",this);
		ConstData.SetBtn(transform.FindChild("BtnMonster").gameObject,"BtnMonster","Press",this);
		ConstData.SetBtn(transform.FindChild("BtnDna").gameObject,"BtnDna","Press",this);
		ConstData.SetBtn(BottomAnchor.transform.FindChild("BtnSort").gameObject,"BtnSort","Press",this);
		transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this,"OnScrollChange",null);
		
		UISprite BtnSell = BottomAnchor.transform.FindChild("BtnSell").GetComponent<UISprite>();
		UILabel BtnMonsterTab = BtnMonster.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel BtnDnaTab = BtnDna.transform.FindChild("Label").GetComponent<UILabel>();
		BtnMonsterTab.text = Language.Get("BtnTabMonsterLabel","Ui_Btn");
		BtnDnaTab.text = Language.Get("BtnTabDnaLabel","Ui_Btn");
		BtnSell.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnSellLabel","Ui_Btn");
		// Both tabs are reset to the off sprite first, so only the tab matching the current state
		// ends up highlighted.
		BtnMonster.GetComponent<UISprite>().spriteName = "BtnOffTab";
		BtnDna.GetComponent<UISprite>().spriteName = "BtnOffTab";
		if(MenuData.IsState(STATE.MonsterInventory))
			BtnMonster.GetComponent<UISprite>().spriteName = "BtnOnTab";
		else if(MenuData.IsState(STATE.DnaInventory))
			BtnDna.GetComponent<UISprite>().spriteName = "BtnOnTab";
		
		// New-item badges go on a tab only when its new count is positive, offset 100 units left
		// of the tab.
		if(MenuData.ManagerNew.CntMonster>0)
			m_sManager.CreateNewMark(MenuData.ManagerNew.CntMonster,BtnMonster,new Vector3(-100f,0f,0f));
		if(MenuData.ManagerNew.CntDna>0)
			m_sManager.CreateNewMark(MenuData.ManagerNew.CntDna,BtnDna,new Vector3(-100f,0f,0f));
		
		ConstData.SetBtn(gameObject,"BtnAdd","Press",this);		
		
		Exit();
		//CreateSlot
		if(MenuData.IsState(STATE.MonsterInventory))
		{
			// The sort label text is looked up by the sort state's enum name in the "Ui" table.
			string sSort = Language.Get(Singleton<GameManager>.Instance.MonsterSortState.ToString(),"Ui");
			BtnSort.transform.FindChild("Label").GetComponent<UILabel>().text = sSort;
			CrateMonsterInventory();
		}
		//Dna Inventory
		else{
			string sSort = Language.Get(Singleton<GameManager>.Instance.DnaSortState.ToString(),"Ui");
			BtnSort.transform.FindChild("Label").GetComponent<UILabel>().text = sSort;
			CreateDnaInventory();
		}
	}

	public override void OnExit(){
		for(int i = 0;i<m_arrSlot.Count;i++)
		{
			GameObject obj = (GameObject)m_arrSlot[i];
			Destroy(obj);
		}
		
		m_arrSlot.Clear();
	}


	/*
	 * PrivateMethod
	 */

	private void CrateMonsterInventory()
	{
		GameObject Mask = transform.FindChild("Mask").gameObject;
		GameObject Control = Mask.transform.FindChild("Control").gameObject;
		UILabel txtMax = ConstData.GetChildTransform(transform,"txtMax").GetComponent<UILabel>();
		txtMax.color = Color.grey;

		// Clears any children still under the scroll content before the grid is rebuilt.
		for(int n = 0;n<Control.transform.childCount;n++){
			Destroy(Control.transform.GetChild(n).gameObject);
		}
		
		int WIDTHMAX = 5;
		float xPos = -280f;
		float yPos =120f;	
		
		int i = 0;
		
		List<MonsterInfo> ListMonsterInfos = Singleton<GameManager>.Instance.GetMonsterSort(Singleton<GameManager>.Instance.MonsterSortState);
		
		int maxSlot = Singleton<GameManager>.Instance.MaxMonsterInventory;
		// When items exceed capacity the grid grows to hold them all and the count label turns
		// red; for example capacity 30 with 32 monsters gives 32 slots and "32/30" in red.
		if(maxSlot < ListMonsterInfos.Count){
			txtMax.color = Color.red;
			maxSlot = ListMonsterInfos.Count;
		}
		
		m_arrSlot.Clear();
		
		for(int j = 0;j<maxSlot;j++)
		{
			// Slot j sits at column j % 5 and row j / 5, so j = 7 gives column 2, row 1 and local
			// position (-20, -50).
			int WSTATE = j % WIDTHMAX;
			int HSTATE = j / WIDTHMAX;
			
			// Because i and j both rise by one every pass, this compares the slot index with the
			// item count: filled slots first, then empty ones up to capacity.
			if(ListMonsterInfos.Count > i){
				MonsterInfo info = ListMonsterInfos[i];
				GameObject EquiipSlot = (GameObject)Instantiate(Singleton<DataManager>.Instance.MONSTERINFOSLOT);
				MonsterInfoSlotScript scp= EquiipSlot.GetComponent<MonsterInfoSlotScript>();
				EquiipSlot.name =  "Slot";
				EquiipSlot.transform.parent = Control.transform;
				EquiipSlot.transform.localPosition = new Vector3(xPos+WSTATE*130f,yPos-HSTATE*170f,0f);
				EquiipSlot.transform.localScale = Vector3.one;
				EquiipSlot.SendMessage("SetMonsterInfo",info);
				
				EquiipSlot.SendMessage("ViewMaterialDeckSelect");
				EquiipSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this,"Press",EquiipSlot);
				// A long press goes to LongPressInven, which sends the slot to the monster info
				// screen instead of the popup opened by a click.
				EquiipSlot.GetComponent<LongTouch>().CallBackParam = new WWWObject.CompleteCallBackParam(LongPressInven);
				if(info.IsNew()){
					GameObject pnew = (GameObject)Instantiate(NEWMARK);
					pnew.transform.parent = EquiipSlot.transform;
					pnew.transform.localPosition = new Vector3(-30f,30f,0f);
					pnew.transform.localRotation = Quaternion.Euler(new Vector3(0,0,30));
					pnew.transform.localScale = Vector3.one;
					pnew.name = "NewMark";
				}
				// Items at indexes past capacity get a grey icon, marking the overflow slots such
				// as indexes 30 and 31 in the 32/30 case.
				if( Singleton<GameManager>.Instance.MaxMonsterInventory <=  i )
				{
					EquiipSlot.transform.FindChild("Icon").GetComponent<UI2DSprite>().color = Color.grey;

				}
				
				m_arrSlot.Add(EquiipSlot);
			}
			else{
				GameObject EquiipSlot = (GameObject)Instantiate(EMPTYSLOT);
				EquiipSlot.name =  "Slot";
				EquiipSlot.transform.parent = Control.transform;
				EquiipSlot.transform.localPosition = new Vector3(xPos+WSTATE*130f,yPos-HSTATE*170f,0f);
				EquiipSlot.transform.localScale = Vector3.one;
				m_arrSlot.Add(EquiipSlot);
			}
			
			i++;
			// The count label shows total items over capacity, not the number of slots drawn.
			txtMax.text = string.Format("{0}/{1}",ListMonsterInfos.Count,Singleton<GameManager>.Instance.MaxMonsterInventory);
		}
	}

	public void OnScrollChange(GameObject oBtn){
		
		// The scroll sound plays only while the base flag m_bTouch is set.
		if(m_bTouch)
			Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
	}

	/// <summary>
	/// Builds the DNA grid with the same layout, overflow and new-mark rules as the monster grid,
	/// using DNAOBJECT slots.
	/// </summary>
	private void CreateDnaInventory()
	{
		GameObject Mask = transform.FindChild("Mask").gameObject;
		GameObject Control = Mask.transform.FindChild("Control").gameObject;
		UILabel txtMax = ConstData.GetChildTransform(transform,"txtMax").GetComponent<UILabel>();
		txtMax.color = Color.grey;

		for(int n = 0;n<Control.transform.childCount;n++){
			Destroy(Control.transform.GetChild(n).gameObject);
		}
		
		int WIDTHMAX = 5;
		float xPos = -280f;
		float yPos =120f;	
		
		int i = 0;
		
		List<DnaInfo> lstDna = Singleton<GameManager>.Instance.GetDnaSort(Singleton<GameManager>.Instance.DnaSortState);
		
		int maxSlot = Singleton<GameManager>.Instance.MaxDnaInventory;
		if(maxSlot < lstDna.Count){
			txtMax.color = Color.red;
			maxSlot = lstDna.Count;
		}
		
		m_arrSlot.Clear();
		
		for(int j = 0;j<maxSlot;j++)
		{
			int WSTATE = j % WIDTHMAX;
			int HSTATE = j / WIDTHMAX;
			
			if(lstDna.Count > i){
				DnaInfo info = lstDna[i];

				GameObject dnaObj = (GameObject)Instantiate(m_sManager.DNAOBJECT);
				// Named "DnaSlot" so OnPress can tell DNA slots from monster slots.
				dnaObj.name = "DnaSlot";
				dnaObj.transform.parent = Control.transform;
				dnaObj.transform.localPosition = new Vector3(xPos+WSTATE*130f,yPos-HSTATE*170f,0f);
				dnaObj.transform.localScale = Vector3.one;
				dnaObj.SendMessage("SetDnaInfo",info);
				dnaObj.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this,"Press",dnaObj);
				
				dnaObj.GetComponent<LongTouch>().CallBackParam = new WWWObject.CompleteCallBackParam(LongPressInven);

				if(info.IsNew()){
					GameObject pnew = (GameObject)Instantiate(NEWMARK);
					pnew.transform.parent = dnaObj.transform;
					pnew.transform.localPosition = new Vector3(-30f,30f,0f);
					pnew.transform.localRotation = Quaternion.Euler(new Vector3(0,0,30));
					pnew.transform.localScale = Vector3.one;
					pnew.name = "NewMark";
				}
				if( Singleton<GameManager>.Instance.MaxDnaInventory <=  i )
				{
					// Overflow DNA items are tinted grey on the slot sprite itself.
					dnaObj.GetComponent<UISprite>().color = Color.gray;
				}
				
				m_arrSlot.Add( dnaObj);
			}
			else{
				GameObject gs = (GameObject)Instantiate(EMPTYSLOT);
				gs.name =  "Slot";
				gs.transform.parent = Control.transform;
				gs.transform.localPosition = new Vector3(xPos+WSTATE*130f,yPos-HSTATE*170f,0f);
				gs.transform.localScale = Vector3.one;
			}
			
			i++;
			txtMax.text = string.Format("{0}/{1}",lstDna.Count,Singleton<GameManager>.Instance.MaxDnaInventory);
		}
	}
	
	
	
	/// <summary>
	/// Dispatches every bound button and slot by the pressed object's name.
	/// </summary>
	public override void OnPress(GameObject oBtn){
		if("BtnMain" == oBtn.name)
		{
			m_sManager.SetState(STATE.Main);
			
			
		}else if("BtnRt0" == oBtn.name)
		{
			m_sManager.SetState(STATE.MonsterUpgrade);
			
		}else if("BtnRt1" == oBtn.name)
		{
			m_sManager.SetState(STATE.MonsterTeam);
			
		}else if(oBtn.name.Contains("DnaSlot"))
		{
			
			// Opening an item removes its new badge from the slot.
			Transform check = ConstData.GetChildTransform(oBtn.transform,"NewMark");
			if(null != check){
				Destroy(check.gameObject);
			}
			
			DnaInfo dState = oBtn.GetComponent<DnaScript>().GetDnaInfo;
			// Hides the panel by scale while the popup is shown; OnInit restores it.
			transform.localScale = Vector3.zero;
			
			MenuData.SelectDna = dState;
			m_sManager.SetPopupState(PopupState.DnaInfo);

		}else if(oBtn.name.Contains("Slot"))
		{
			Transform check = ConstData.GetChildTransform(oBtn.transform,"NewMark");
			if(null != check){
				Destroy(check.gameObject);
			}
			
			MonsterData mState = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;
			MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
			MenuData.InfoMonsterData = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;
			transform.localScale = Vector3.zero;
			m_sManager.SetBtnHome(false);
			
			// Hero monsters open the hero picture-book popup; every other type opens the monster
			// one.
			if(mState.ViewType == MONSTERTYPE.HERO)
			{
				m_sManager.SetPopupState(PopupState.PictureBookHero);
			}
			else{
				MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
				m_sManager.SetPopupState(PopupState.PictureBookMonster);
			}
		}else if("BtnSort" == oBtn.name ){
			m_sManager.AddPopup(gameObject,AddPopup.Sort);
		}else if("BtnMonster" == oBtn.name  && ! m_sManager.MenuData.IsState(STATE.MonsterInventory)){
			
			InitScroll();
			m_sManager.SetState(STATE.MonsterInventory);
			
		}else if("BtnDna" == oBtn.name  && ! m_sManager.MenuData.IsState(STATE.DnaInventory)){
			InitScroll();
			m_sManager.SetState(STATE.DnaInventory);
		}else if("BtnSell" == oBtn.name)
		{
			if(MenuData.IsState(STATE.MonsterInventory)){
				m_sManager.SetState(STATE.MonsterSell);
			}else if(MenuData.IsState(STATE.DnaInventory)){
				m_sManager.SetState(STATE.DnaSell);
			}
		}else if("BtnAdd" == oBtn.name){
			if(MenuData.IsState(STATE.MonsterInventory)){
				// Buying more space is offered only while capacity is below 200; at 200 or more a
				// message is shown instead.
				if(200 > Singleton<GameManager>.Instance.MaxMonsterInventory)
				{
					MenuData.SelectInventory = InventoryState.Monster;
					m_sManager.SetPopupState(PopupState.InventoryPurchase);
				}
				else{
					// Turns literal backslash-n sequences in the localized text into real line
					// breaks.
					string sMsg = Language.Get("MoreNotPurchaseInventory","Ui").Replace("\\n","\n");
					m_sManager.CreatePopupMessage(gameObject, sMsg);
				}
			}else if(MenuData.IsState(STATE.DnaInventory)){
				if(200 > Singleton<GameManager>.Instance.MaxDnaInventory)
				{
					MenuData.SelectInventory = InventoryState.Dna;
					m_sManager.SetPopupState(PopupState.InventoryPurchase);
				}
				else{
					string sMsg = Language.Get("MoreNotPurchaseInventory","Ui").Replace("\\n","\n");
					m_sManager.CreatePopupMessage(gameObject, sMsg);
				}
			}
		}
	}
	
	private void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		// Escape returns to the main menu only outside the menu tutorial stage and while m_bTouch
		// is set.
		if(Input.GetKeyDown(KeyCode.Escape) && ! Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch)
		{
			m_sManager.SetState(STATE.Main);
		}
	}
	
	/// <summary>
	/// Long-press handler bound to every item slot; it picks the monster or DNA path from the
	/// current state, not from the slot type.
	/// </summary>
	private void LongPressInven(GameObject oBtn)
	{
		transform.localScale = Vector3.zero;
		if(MenuData.IsState(STATE.MonsterInventory))
		{
			MonsterData gcp = oBtn.GetComponent<MonsterInfoSlotScript>().GetMonsterData;
			// ConfirmMonster is updated only when the slot holds info, so otherwise the earlier
			// value is left in place.
			if(oBtn.GetComponent<MonsterInfoSlotScript>().Info != null)
			{
				MenuData.ConfirmMonster = oBtn.GetComponent<MonsterInfoSlotScript>().Info;
			}

			m_sManager.GoMonsterInfo(gcp);
		}else if(MenuData.IsState(STATE.DnaInventory)){
			DnaInfo dState = oBtn.GetComponent<DnaScript>().GetDnaInfo;
			MenuData.SelectDna = dState;
			m_sManager.SetPopupState(PopupState.DnaInfo);
		}
		
	}

	public void InitScroll()
	{
		GameObject Mask = transform.FindChild("Mask").gameObject;
		GameObject Control = Mask.transform.FindChild("Control").gameObject;
		// Scrolls the grid content back to its start position.
		Control.GetComponent<UIScrollView>().ResetPosition();
	}
}
