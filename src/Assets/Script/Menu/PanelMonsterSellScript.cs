/*
 * Shows the player's monsters as a grid of slots, lets the player pick up to eight of them for
 * sale, and keeps a running gold total. OnInit clears the counters, builds one slot per monster
 * and routes every button and slot click to Press. OnPress dispatches on the clicked object's
 * name: slot clicks add or remove entries in MenuData.ListMonsterSell, and each change calls
 * SetMosnterSell to redraw all slots and recompute the gold. Confirming a sale through the popup
 * calls CallBackOk, which sets the network state; leaving through the DNA tab, BtnMain or the back
 * key clears the shared sell list first.
 */
using System.Collections.Generic;
using UnityEngine;



/*!
 * @brief 몬스터 판매 패널
 */
public class PanelMonsterSellScript : PanelBaseScript  {

  /// <summary>
  /// Sum of SellGold over the current sell list; it is rebuilt from scratch in SetMosnterSell and
  /// copied into MenuData.GetGold when BtnSell is pressed.
  /// </summary>
  int m_iSellGold;              //!< 판매 골드

  //! 초기화
  public override void OnInit() {

    m_sManager.BtFadeIn();
    gameObject.SetActive(true);

    //홈버튼 설정
    m_sManager.SetBtnHome( false );
    // Home button presses are routed to this panel's Press handler like the other buttons.
    m_sManager.SetBtnHomeEvent( "Press", this );

    //탭 버튼을 가진다.
    GameObject oMonsterBtn = transform.FindChild("BtnMonster").gameObject;
    GameObject oDnaBtn     = transform.FindChild("BtnDna").gameObject;

    // These buttons all call Press, and OnPress tells them apart only by GameObject name, so
    // renaming a button in the scene breaks its branch.
    ConstData.SetBtn( oMonsterBtn.gameObject, "BtnMonster", "Press", this );
    ConstData.SetBtn( oDnaBtn.gameObject, "BtnDna", "Press", this );
    ConstData.SetBtn( gameObject, "BtnSell", "Press", this );
    ConstData.SetBtn( gameObject, "BtnAllDeselect", "Press", this );    

    transform.FindChild("BtnSell").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnSellLabel","Ui_Btn");
    transform.FindChild("BtnAllDeselect").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnClearAllLabel", "Ui_Btn");

    GameObject oMask  = transform.FindChild("Mask").gameObject;
    GameObject oCont  = oMask.transform.FindChild("Control").gameObject;
    UILabel oMaxLabel = ConstData.GetChildTransform(transform, "txtMax").GetComponent<UILabel>(); 
    UILabel oTxtLabel = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
    oTxtLabel.text = Language.Get("MonsterSellContent","Ui");

    //몬스터 탭은 on이 된다.
    oMonsterBtn.GetComponent<UISprite>().spriteName = "BtnOnTab";
    oDnaBtn.GetComponent<UISprite>().spriteName = "BtnOffTab";

    oMonsterBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabMonsterLabel","Ui_Btn");
    oDnaBtn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabDnaLabel","Ui_Btn");

    //기존 오브젝트가 있다면 삭제한다.
    for( int i = 0; i < oCont.transform.childCount; i ++ ) {

      // Destroy is deferred until the end of the frame, so childCount and the child indices stay
      // stable while this loop runs.
      Destroy(oCont.transform.GetChild(i).gameObject);
    }

    // The grid is built from the sorted list of monsters in every group, using the sort order
    // currently stored in GameManager.
    MenuData.MonsterSelectGroup = MONSTERGROUP.ALL;
    List<MonsterInfo> oList = Singleton<GameManager>.Instance.GetMonsterSort( Singleton<GameManager>.Instance.MonsterSortState );
   
    UILabel oSellGold = transform.FindChild("SellBack").transform.FindChild("txtSellGold").GetComponent<UILabel>();
    UILabel oCheck = transform.FindChild("SellBack").transform.FindChild("txtCheck").GetComponent<UILabel>();

    // The labels and the gold total start at zero and are refreshed by SetMosnterSell on the first
    // selection.
    oSellGold.text  = "0";
    oCheck.text     = "0";
    m_iSellGold     = 0;

    // Slots fill five columns, 130 units apart, with rows 170 units apart; for example, i = 7
    // gives column 2 and row 1, so x = -50 + 260 = 210 and y = 150 - 170 = -20.
    const int iXCount = 5;
    const float XStart = -50.0f;
    const float YStart = 150.0f;

    int iHaveCost = Singleton<GameManager>.Instance.HaveCost;
    MenuData.AllCreateObject.Clear();
    for( int i = 0 ; i < oList.Count; i++ ) {
      int iXIndex = i % iXCount;
      int iYIndex = i / iXCount;

      MonsterInfo oInfo = oList[i];

      GameObject oSlot = (GameObject)Instantiate(Singleton<DataManager>.Instance.MONSTERINFOSLOT);

      // OnPress recognises slot clicks by the name containing "Slot", so this name must stay.
      oSlot.name = "Slot";
      oSlot.transform.parent = oCont.transform;
      oSlot.transform.localPosition = new Vector3(XStart + (iXIndex * 130.0f),YStart - iYIndex * 170.0f, 0.0f);
      oSlot.transform.localScale    =  Vector3.one;

      // SendMessage calls these methods by name on the slot's components: first the manager and
      // monster data, then the selection views.
      oSlot.SendMessage("SetManager",m_sManager);
      oSlot.SendMessage("SetMonsterInfo",oInfo);
      oSlot.SendMessage("ViewMaterialDeckSelect");
      oSlot.SendMessage("ViewDontSelect");
      // The click delegate passes the slot GameObject itself to Press, so OnPress can read its
      // MonsterInfoSlotScript.
      oSlot.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oSlot);
      MonsterInfoSlotScript oTopSlot = oSlot.GetComponent<MonsterInfoSlotScript>();
      
      // AllCreateObject keeps every slot so that SetMosnterSell can refresh each one's view after
      // a selection change.
      MenuData.AllCreateObject.Add(oSlot);
    }
    transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0.0f;
    oMaxLabel.text = string.Format("{0} / {1}", Singleton<GameManager>.Instance.GetMonsterGroup(MONSTERGROUP.ALL).Count, Singleton<GameManager>.Instance.MaxMonsterInventory);
    oMaxLabel.color = Color.grey;  
  
    //최대 보유 수를 넘은 경우에는
    if (Singleton<GameManager>.Instance.MaxMonsterInventory < oList.Count) {
      oMaxLabel.color = Color.red;  
    }

    transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);

  }

  //! 스크롤바가 체인지 때마다 호출
  public void OnScrollChange(GameObject oBtn) {
    // The sound plays only while touch input is enabled for this panel.
    if (m_bTouch) {
      Singleton<SoundManager>.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
    }
  }

  //! 선택된 몬스터 표지
  void SetMosnterSell() {
    UILabel oSellGold = transform.FindChild("SellBack").transform.FindChild("txtSellGold").GetComponent<UILabel>();
    UILabel oCheck = transform.FindChild("SellBack").transform.FindChild("txtCheck").GetComponent<UILabel>();

    oSellGold.text = "0";
    // txtCheck shows how many monsters are selected; txtSellGold stays "0" unless the list is
    // non-empty.
    oCheck.text = MenuData.ListMonsterSell.Count.ToString();

    

    //소스 reset.
    for( int i = 0; i < MenuData.AllCreateObject.Count; i++ ) {
      
      GameObject oTopSlot = MenuData.AllCreateObject[i];

      // Each slot redraws its state against the whole sell list, so selected slots are marked and
      // the others are cleared.
      oTopSlot.SendMessage("ViewDontSelect");
      oTopSlot.SendMessage("ViewMaterialSelect",MenuData.ListMonsterSell);
      oTopSlot.SendMessage("ViewMaterialDeckSelect");
    }
    
    m_iSellGold = 0;

    //골드를 계산한다.
    for( int i = 0; i < MenuData.ListMonsterSell.Count; i++ ) {

      Deck oDeck = MenuData.ListMonsterSell[i];
      
      // For example, two selected decks worth 100 and 250 give m_iSellGold = 350.
      int iGold = oDeck.SellGold();
      m_iSellGold += iGold;
    }
    //값이 있으면 산출 한다.
    if (0 < MenuData.ListMonsterSell.Count) {
      oSellGold.text = m_iSellGold.ToString();
    }  
  }

  //! 버튼을 눌렀을 때 이벤트
  public override void OnPress(GameObject oBtn) {

    Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
    if (oBtn.name.Contains("Slot")) {

      MonsterInfoSlotScript oSlot = oBtn.GetComponent<MonsterInfoSlotScript>();

      //몬스터 정보를 판단한다.
      MonsterInfo oInfo = oSlot.Info;
      // A fresh Deck is built from the monster id, and membership in the sell list is tested
      // through MenuData's helpers rather than by reference.
      Deck oSelectDeck = new Deck(oSlot.Info.id);

      //이미 선택되어있는 경우 
      if (MenuData.IsContainSelectDeck(oSelectDeck, MenuData.ListMonsterSell) == true) {

        MenuData.RemoveContainSelectDeck(oSelectDeck, MenuData.ListMonsterSell);
        SetMosnterSell();
        return;                 
      }
      
      //만약 선택이 8개 이상인 경우에는
      if (8 <= MenuData.ListMonsterSell.Count) {

        string strMsg = Language.Get("OverSelect","Ui").Replace("\\n", "\n");

        m_sManager.CreatePopupMessage(gameObject, strMsg);
        return;             
      }
      
      //타이틀 몬스터를 은 판매 할 수 없다.
      if (oSelectDeck.IsSame(Singleton<GameManager>.Instance.CurrentDeck.TitleHero)) {

        string strMsg = Language.Get("NotSelect","Ui").Replace("\\n", "\n");

        m_sManager.CreatePopupMessage(gameObject, strMsg);
        return;                      
      }    
      //선택 할 수 없는 몬스터는 판매 할 수 없다.
      if (oSlot.IsSelect()) {
        string strMsg = Language.Get("NotSelect","Ui").Replace("\\n", "\n");

        m_sManager.CreatePopupMessage(gameObject, strMsg);
        return;                      
      }

      //좋아하는 몬스터는 판매 할 수 없다.
      if (oInfo != null && oInfo.IsLike) {
        string strMsg = Language.Get("NotSelect","Ui").Replace("\\n", "\n");

        m_sManager.CreatePopupMessage(gameObject, strMsg);
        return;                           
      }

      MenuData.ListMonsterSell.Add(oSelectDeck);
      MenuData.ManagerNew.DelMonster( oInfo.id );



      //선택 표시를 갱신한다.
      SetMosnterSell();      


    }else if ( "BtnDna" == oBtn.name ) {

      // The sell list is cleared before switching so that the DNA sell panel starts with no
      // selection.
      MenuData.ListMonsterSell.Clear();
      m_sManager.SetState( STATE.DnaSell );
      
    }else if( "BtnAllDeselect" == oBtn.name ) {


      //아무것도 들어 있지않으면 팝업을 띄운다.
      if (0 < MenuData.ListMonsterSell.Count) {
        MenuData.ListMonsterSell.Clear();
        SetMosnterSell();
      }else{
       string strMsg =  Language.Get("ClearMonsterPopUp","Ui").Replace("\\n", "\n");
       m_sManager.CreatePopupMessage(gameObject, strMsg);
      }   
    }else if ("BtnSell" == oBtn.name ) {

      //값이 없는 경우에는 넘어간다.
      if (0 < MenuData.ListMonsterSell.Count) {

        // The total is stored before the popup opens; CallBackOk runs only if the player confirms
        // the popup.
        MenuData.GetGold = m_iSellGold;

        string strMsg = Language.Get("SellMessage","Ui").Replace("\\n", "\n");
        m_sManager.CreatePopupException(gameObject, CallBackOk, OnTouch, strMsg);
      }else{

        string strMsg = Language.Get("SellMonsterPopUp","Ui").Replace("\\n", "\n");
        m_sManager.CreatePopupMessage(gameObject, strMsg);        
      }

        
    }else if ("BtnMain" == oBtn.name ) {

      // Returning to the monster inventory drops the current selection.
      MenuData.ListMonsterSell.Clear();
      m_sManager.SetState( STATE.MonsterInventory );
    }
  }

  //! 업데이트
  void Update() {

    //백키 치는 부분
    InputBack();
  }

  //! 백키 입력받기
  void InputBack() {
    // The back key is ignored during the menu tutorial stage or while touch input is disabled.
    if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {

      MenuData.ListMonsterSell.Clear();
      m_sManager.SetState(STATE.MonsterInventory);
    }    
  }

  //! 콜백 오케이
  void CallBackOk() {

    //호출한다.
    NetData.SetNetState( NetState.MonsterSell );
  }
}
