/*
 * Builds and runs a world-map panel. OnInit clears the "World" container and spawns one slot per
 * stage returned for the viewed stage, plus an optional event slot, wiring every slot's click to
 * OnPress. Each frame, Update runs ZoomIn, which shrinks the map from scale 1 down to 0.4. After
 * that it sets m_bInitMap and hands control to the pinch and arrow-key handler in UpdateTemp,
 * while OnDrag pans the map. m_fMapScale and m_oWorld are shared by the zoom, scale and
 * scroll-clamp methods, so OnInit must run before Update touches m_oWorld.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public class PanelMapScript : PanelBaseScript
{

	#region Variables
	/// <summary>
	/// Animation names on the quest icon skeleton; SetQeustAssist picks one from the tutorial flag
	/// and the quest progress.
	/// </summary>
	private const string m_strQuestReadyAni = "A";
	private const string m_strQuestIngAni = "B";
	private const string m_strQuestCompleteAni = "C";
	private const string m_strQuestNoneAni = "00";

	private bool m_bClearAni = false;
	/// <summary>
	/// Set once this panel has asked GameManager to change state, so a repeated BtnMain press does
	/// not call ChangeState again; OnInit clears it.
	/// </summary>
	private bool m_bBack = false;
	/// <summary>
	/// Current world scale, written by ZoomIn and UpdateMapScale, which keep it at or above 0.4
	/// (UpdateMapScale also caps it at 1).
	/// </summary>
	private float m_fMapScale = 1;

	/// <summary>
	/// Local position of each area's slot under World. OnInit indexes this with each stage's Area,
	/// so every area a listed stage can have needs an entry, since the Dictionary indexer throws
	/// KeyNotFoundException on a missing key.
	/// </summary>
	private Dictionary<QUESTAREA, Vector3> DicAreaPos = new Dictionary<QUESTAREA, Vector3>() 
        { 
            { QUESTAREA.SEOUL, new Vector3(990, 92.6f, 0) },	
            { QUESTAREA.TOKYO, new Vector3(1094, 107.1f, 0) },
            { QUESTAREA.PARIS, new Vector3(54, 196.9f, 0) },
            { QUESTAREA.CAIRO, new Vector3(253.1f, 23, 0) },
            { QUESTAREA.NEVADA, new Vector3(-992.4f, 88.3f, 0) }, 
            { QUESTAREA.ROME, new Vector3(261.4f, 12.4f, 0) },
            { QUESTAREA.BEIJING, new Vector3(895.5f, 107.1f, 0) },
            { QUESTAREA.WC, new Vector3(-817.7f, 52.4f, 0) },
            { QUESTAREA.NEWYORK, new Vector3(-731.3f, 142.9f, 0) },
            { QUESTAREA.LA, new Vector3(-1054.3f, 82, 0) },

            { QUESTAREA.CITY, new Vector3(-1102, 331, 0) }, 
            { QUESTAREA.CONIFER, new Vector3(-659, -464, 0) }, 
            { QUESTAREA.JUNGLE, new Vector3(-610.7f, -210.8f, 0) }, 
            { QUESTAREA.NORTH, new Vector3(752.8f, 491.2f, 0) }, 
            { QUESTAREA.FACTORY, new Vector3(1014.7f, 408.3f, 0) }, 
            { QUESTAREA.TOWN, new Vector3(-895.7f, 153, 0) }, 
            { QUESTAREA.SF, new Vector3(-1076, 160.6f, 0) }, 
            { QUESTAREA.SYDNEY, new Vector3(1180.8f, -442.4f, 0) }, 
            { QUESTAREA.LONDON, new Vector3(13, 246, 0) }
        };
	#endregion

	#region Objects
	/// <summary>
	/// Prefabs loaded in Awake and instantiated per slot in OnInit.
	/// </summary>
	private GameObject SelectMap;
	private GameObject MapAni;
	private GameObject m_oMainMap;

	private GameObject m_oWorld;
	/// <summary>
	/// False until the intro zoom reaches 0.4; it gates both dragging and the user scale handler.
	/// </summary>
	public bool m_bInitMap;

	/// <summary>
	/// Per-frame scale handler that ZoomIn calls once the intro zoom ends; OnInit assigns it only
	/// outside the menu tutorial stage.
	/// </summary>
	WWWObject.CompleteCallBack UpdateTemp;
	private AudioSource m_aMapRader;

	private SkeletonAnimation m_sQuestIcon;
	#endregion

	#region Test
    /// <summary>
    /// Counts finished stage downloads in TestReset; ComplteTestReset re-enables touch once it
    /// reaches 5.
    /// </summary>
    int TestResetCnt = 0;
    float m_fTestTime = 0;
	#endregion


	#region Unity
	public void Awake()
	{
		MapAni = (GameObject)Resources.Load("MainUi/MapAnimation");
		SelectMap = (GameObject)Resources.Load("MainUi/SelectMap");
		m_aMapRader = GetComponent<AudioSource>();
	}
	#endregion

	#region Init
	public override void OnInit()
	{
        m_bBack = false;
        m_bInitMap = false;

        m_sManager.m_oCommonBg.SetActive(true);

        MenuData.EnterInGameThunder = 3;

        m_sManager.m_oCommonBg.transform.FindChild("BackEffect").GetComponent<SkeletonAnimation>().enabled = false;
        gameObject.SetActive(true);
        m_sManager.BtFadeIn();

        if (Singleton<GameManager>.Instance.IsClearSampleStage == false)
            m_sManager.FadeUpBar(true);

		// Right after a clear, if DataManager wants the hero purchase popup for this stage, the
		// panel switches to that popup and returns before any slot is built.
		if( m_sGameData.StageClear && Singleton<DataManager>.Instance.IsPurchaseHeroPopup(m_sGameData.ViewStage) )
		{
            m_bOut = true;
            m_sManager.SetPopupState(PopupState.PurchaseHero);
            return;
        }

        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnHomeEvent("Press", this);

		Singleton<GameManager>.Instance.SelectHelper = null;
        m_sGameData.GameType = StageType.stage;
        GameObject oReGame = ConstData.GetChildTransform(transform, "BtnReGame").gameObject;
        GameObject oUi = transform.FindChild("Ui").gameObject;
        oUi.SetActive(true);
		oReGame.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnRecordLabel", "Ui_Btn");

        GameObject oWorld = transform.FindChild("World").gameObject;
        // This 0.4 does not last: m_fMapScale is set to 1 further down, and ZoomIn overwrites
        // localScale next frame. The intro therefore starts near 1 and shrinks at 1.2 per second,
        // reaching 0.4 in about 0.5 s.
        oWorld.transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);

        // Destroy takes effect at the end of the frame, so childCount stays stable during this
        // loop and every old slot is removed.
        for (int iTemp = 0; iTemp < oWorld.transform.childCount; iTemp++)
        {
            Destroy(oWorld.transform.GetChild(iTemp).gameObject);
        }

        SkeletonAnimation sLine = transform.FindChild("Line").GetComponent<SkeletonAnimation>();
        sLine.state.Event += (Spine.AnimationState state, int trackIndex, Spine.Event e) =>
        {
        };

		// stage
        StageData aStageTemp = null;
		// A view stage beyond Config.LastStage is clamped for the stage query only; if it was also
		// just cleared, the last-stage message is shown and StageClear reset so it does not show
		// again. The slot match below still compares against the unclamped ViewStage.
		int iViewStage = m_sGameData.ViewStage;
		if( iViewStage > Config.LastStage )
		{
			iViewStage = Config.LastStage;
			if( m_sGameData.StageClear == true )
			{
				CreatePopupMessage( gameObject, "LastStageMessage" );
				m_sGameData.StageClear = false;
			}
		}
		List<StageData> list = Singleton<DataManager>.Instance.GetAllStage(iViewStage);
        for (int iTemp = 0; iTemp < list.Count; iTemp++)
        {
            StageData aTemp = list[iTemp];
            if (null == aTemp)
            {
                D.log("StageNull :" + iTemp.ToString());
                continue;
            }

            aStageTemp = aTemp;

            GameObject oControl = null;

			oControl = GameObject.Instantiate(SelectMap) as GameObject;
			// The slot for the viewed stage, which OnQuestInit uses as the quest button target.
			if( aTemp.iStageId == m_sGameData.ViewStage )
				m_oMainMap = oControl;
			// Both the slot and its "Animation" child take the area name; the click handler finds
			// the child by that name, and OnPress reaches the slot through the clicked object's
			// parent.
			oControl.name = aTemp.Area.ToString();
			oControl.transform.parent = oWorld.transform;
			oControl.transform.localScale = Vector3.one;
			oControl.transform.localPosition = DicAreaPos[ aTemp.Area ];

			ConstData.GetChildTransform(oControl.transform, "Label").GetComponent<UILabel>().text = aTemp.iStageId.ToString();
			ConstData.GetChildTransform(oControl.transform, "ModeIcon").GetComponent<UISprite>().spriteName = aTemp.GameModeIcon;
			oControl.transform.FindChild("Animation").gameObject.name = oControl.name;

            MapSlotScript AddComp = oControl.GetComponent<MapSlotScript>();

            AddComp.SetLineObject(sLine.transform);
			
            AddComp.SetStage(aTemp);
			oControl.transform.FindChild(oControl.name).GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oControl.transform.FindChild(oControl.name).gameObject);
		}

        //event
		if( 3 < m_sUserInfo.LEVEL )
		{
			GameObject oControl = GameObject.Instantiate(SelectMap) as GameObject;
			oControl.name = "EVENT";
			oControl.transform.parent = oWorld.transform;
			oControl.transform.localScale = Vector3.one;
			oControl.transform.localPosition = new Vector3(-100, -420, 0);

            oControl.SendMessage("SetSkin", "event");
            oControl.SendMessage("SetLineObject", sLine.transform);
            oControl.transform.FindChild("Animation").GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", oControl.transform.FindChild("Animation").gameObject);

			ConstData.GetChildTransform(oControl.transform, "Label").GetComponent<UILabel>().text = string.Empty;
			ConstData.GetChildTransform(oControl.transform, "ModeIcon").gameObject.SetActive(false);
		}
		
		m_oWorld = transform.FindChild("World").gameObject;
		m_fMapScale = 1.0f;
		m_oWorld.transform.localPosition = Vector3.zero;

		// With UpdateTemp left unset, ZoomIn does nothing after the intro, so the tutorial map
		// cannot be pinched or arrow-scaled.
		if( false == Singleton<GameManager>.Instance.IsMenuTutorialStage )
			UpdateTemp = UpdateMapScale;

		
		m_sQuestIcon = ConstData.GetChildTransform(transform, "QuestIcon").GetComponent<SkeletonAnimation>();

        ConstData.SetBtn(gameObject, "AssistFace", "Press", this);
		// The Tip button is shown only when ViewStage is below 18 and above TipDiaStage. For
		// example, ViewStage 5 with TipDiaStage 5 hides it, and ViewStage 6 shows it.
		int iMaxStage = 18;
		if( m_sGameData.ViewStage < iMaxStage )
		{
			if( m_sGameData.ViewStage <= m_sUserInfo.TipDiaStage )
			{
				transform.FindChild("Tip").gameObject.SetActive(false);
			}
			else
			{
				ConstData.SetBtn(gameObject, "Tip", "Press", this);
			}
		}
		else
		{
			transform.FindChild("Tip").gameObject.SetActive(false);
		}

        SetQeustAssist();
	}

    /// <summary>
    /// Points m_tBtn at the viewed-stage slot only when the quest id is below 50, m_tBtn is not yet
    /// set and that slot exists.
    /// </summary>
    override public void OnQuestInit()
    {
        if (50 > Singleton<GameManager>.Instance.QuestId
            && null == m_tBtn
            && null != m_oMainMap)
        {
            m_tBtn = m_oMainMap.transform;
        }
    }

    /// <summary>
    /// The message is parented beside oControl, its text is looked up by strKey in the "Ui"
    /// language table, and oControl is handed to the popup script.
    /// </summary>
    void CreatePopupMessage(GameObject oControl, string strKey = "")
    {
        GameObject oMessage = (GameObject)Object.Instantiate(Resources.Load("MainUi/AddPopup/Message"));
        oMessage.transform.parent = oControl.transform.parent;
        oMessage.transform.localPosition = Vector3.one * 99999.0f;
        oMessage.transform.localScale = Vector3.one;

        PopupMessageScript comp = oMessage.GetComponent<PopupMessageScript>();
        string strClose = Language.Get(strKey, "Ui");
        comp.InitMessage(strClose);
        comp.SetControl(oControl);
    }

	/// <summary>
	/// The tutorial flag wins over quest progress, and a raw progress value of 0 is tested before
	/// the named states. Any progress matching none of these branches leaves the icon's current
	/// animation playing.
	/// </summary>
	void SetQeustAssist()
	{
		if( Singleton<GameManager>.Instance.IsMenuTutorialStage )
		{
			m_sQuestIcon.state.SetAnimation( 0, m_strQuestNoneAni, true);
		}
		else if( 0 == (int)Singleton<GameManager>.Instance.QuestProgress )
		{
			m_sQuestIcon.state.SetAnimation( 0, m_strQuestReadyAni, true);
		}
		else if( Singleton<GameManager>.Instance.QuestProgress == QuestState.Ing )
		{
			m_sQuestIcon.state.SetAnimation( 0, m_strQuestIngAni, true);
		}
		else if( Singleton<GameManager>.Instance.QuestProgress == QuestState.Complete )
		{
			m_sQuestIcon.state.SetAnimation( 0, m_strQuestCompleteAni, true);
		}
		else if( Singleton<GameManager>.Instance.QuestProgress == QuestState.None )
		{
			m_sQuestIcon.state.SetAnimation( 0, m_strQuestNoneAni, true);
		}
	}
	#endregion

	#region Press
	/// <summary>
	/// The first name checks open popups or change state, and then the inventory checks always run.
	/// A full monster or DNA inventory shows a warning instead of handling the click, except for
	/// AssistFace and BtnMain.
	/// </summary>
	public override void OnPress( GameObject oBtn )
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		if( "AssistFace" == oBtn.name )
		{
			m_sManager.SetPopupState(PopupState.QuestMessage);
		}
        else if ("FirstPurchase" == oBtn.name)
        {
            MenuData.ShopCategory = ShopCategory.Dp;
            m_sManager.SetState(STATE.Shop);
        }
        else if ("Tip" == oBtn.name)
        {
            m_sManager.SetPopupState(PopupState.Tip);
        }

        if (Singleton<GameManager>.Instance.IsInvenMonsterOver(true) == true &&
             "AssistFace" != oBtn.name &&
             "BtnMain" != oBtn.name)
        {
            MenuData.WarningState = PopupWarning.MonsterInventory;
            m_sManager.AddPopup( gameObject, AddPopup.Warning );
        }
        else if (Singleton<GameManager>.Instance.IsInvenDnaOver(true) == true &&
             "AssistFace" != oBtn.name &&
             "BtnMain" != oBtn.name)
        {
            MenuData.WarningState = PopupWarning.DnaInventory;
            m_sManager.AddPopup( gameObject, AddPopup.Warning);
        }
		else
		{
			// Stage clicks arrive on the renamed Animation child, so its parent is the slot; a
			// slot whose parent is World counts as a stage slot.
			Transform tTemp = oBtn.transform.parent;
			
			if( "EVENT" == tTemp.name )
			{
				m_sManager.SetState(STATE.QuestEvent);
			}
			else if( "World" == tTemp.parent.name )
			{
				string strName = tTemp.name;
				
				MapSlotScript comp = tTemp.GetComponent<MapSlotScript>();
				var data = comp.GetStage();
				// A stage whose CanPlay is false is ignored silently, before any MenuData is
				// written.
				if( data.CanPlay() == false )
					return;
				MenuData.SelectMap = data.Area;
				MenuData.ListGameMode = data.ListGameMode;

				m_sGameData.SelectStage = data.iStageId;			
				// With ValanceTestNetLoad on, the mode guide opens for any stage. Otherwise it
				// opens only for stages up to DataManager.iLastStage, and later ones get the
				// last-stage message.
				if(PlatformConfig.ValanceTestNetLoad == true)
					m_sManager.AddPopup( gameObject, AddPopup.StageModeGuide );
				else
				{
					if( Singleton<DataManager>.Instance.iLastStage >= m_sGameData.SelectStage )
					{
						m_sManager.AddPopup( gameObject, AddPopup.StageModeGuide );
					}
					else
					{
						m_sManager.CreatePopupMessage( gameObject, Language.Get("LastStageMessage", "Ui") );
					}
				}
			}
			else if( "BtnMain" == oBtn.name )
			{
                if( m_bBack == false )
                {
                    Singleton<GameManager>.Instance.ChangeState( true );
                    m_bBack = true;
                }
			}
			else if( "BtnReGame" == oBtn.name )
			{
				// BtnReGame acts only while the menu state is QuestMap.
				if( MenuData.IsState(STATE.QuestMap) )
					m_sManager.SetState(STATE.StageSelect);
			}
		}
	}
	#endregion
	#region Map Scale
	/// <summary>
	/// Pinch zoom compares the current finger separation with the separation before this frame's
	/// deltas, and adds the pixel difference times deltaTime to the scale. For example, spreading
	/// 20 px in a 0.02 s frame adds 0.4. Arrow keys change the scale by 2 per second. After
	/// clamping to 0.4–1, the position is re-clamped so a zoomed-out map cannot stay far
	/// off-centre. ZoomIn applies the resulting scale after this returns.
	/// </summary>
	void UpdateMapScale()
	{
		if( 2 == Input.touchCount )
		{
			if( Input.GetTouch(0).phase == TouchPhase.Moved )
			{
				if( Input.GetTouch(1).phase == TouchPhase.Moved )
				{
					var curDistance = Input.GetTouch(0).position - Input.GetTouch(1).position;
					var prevDistance = ( Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition ) - ( Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition );
					var deltaMagnitudeDiff = curDistance.magnitude - prevDistance.magnitude;
					m_fMapScale += deltaMagnitudeDiff * Time.deltaTime;
				}
			}
		}

		if( Input.GetKey(KeyCode.UpArrow) )
			m_fMapScale += Time.deltaTime * 2;
		if( Input.GetKey(KeyCode.DownArrow) )
			m_fMapScale -= Time.deltaTime * 2;

		if( 1 < m_fMapScale )		m_fMapScale = 1;
		if( 0.4 > m_fMapScale )		m_fMapScale = 0.4f;
		Vector3 vPos = m_oWorld.transform.localPosition;
		
		m_oWorld.transform.localPosition = UpdateMapScroll(vPos, m_fMapScale);
	}
	/// <summary>
	/// Before m_bInitMap is set, this shrinks the scale each frame and ignores user input.
	/// Afterwards it defers to UpdateTemp. Either way it writes localScale from m_fMapScale every
	/// frame.
	/// </summary>
	void ZoomIn()
	{
		if( m_bInitMap == false )
		{
			float fSpeed = 1.2f;
			m_fMapScale -= fSpeed * Time.deltaTime;
			if( m_fMapScale < 0.4f )
			{
				m_fMapScale = 0.4f;
				m_bInitMap = true;
			}
		}
		else
		{
			if( UpdateTemp != null )
				UpdateTemp();
		}

		m_oWorld.transform.localScale = Vector3.one * m_fMapScale;
	}

	void Update()
	{
		ZoomIn();
		InputBack();
	}
	#endregion

	#region
	/// <summary>
	/// Clears the stage list, shows the loading state, and queues five stage documents, each parsed
	/// by CompleStage and counted by ComplteTestReset. Any failure restarts the whole reset,
	/// zeroing the counter, and touch stays off until all five complete.
	/// </summary>
	void TestReset()
	{
        TestResetCnt = 0;
        m_fTestTime = 0.0f;
        m_bTouch = false;
        Singleton<DataManager>.Instance.ListStage.Clear();
        Singleton<GameManager>.Instance.SetNetLoading(true);

        for (int iTemp = 1; iTemp < 6; iTemp++)
        {
            string strPath = "https://stage-data.example/devdata/Stage/Stage" + iTemp.ToString() + ".txt";
            WWWDocumentData DocTest = new WWWDocumentData();
            DocTest.strPath = strPath;
            DocTest.CallBack = ComplteTestReset;
			DocTest.CallReturnBack = CompleStage;
            DocTest.CallBackFail = FailTestReset;
            Singleton<WWWManager>.Instance.AddQueue( DocTest );
        }

        WWWTestData Test = new WWWTestData();
        Singleton<WWWManager>.Instance.AddQueue( Test );
	}
	void FailTestReset( WWWObject oNet )
	{
		TestReset();
	}
	void CompleStage( string strTest )
	{
		new ParsingStage(strTest );
	}

    void ComplteTestReset()
    {
        TestResetCnt++;

        // 5 matches the documents queued by the loop over 1 to 5 in TestReset.
        if (TestResetCnt >= 5)
        {
            m_bTouch = true;
            Singleton<GameManager>.Instance.SetNetLoading(false);
        }
    }

    /// <summary>
    /// Escape goes back only outside the tutorial, while touch is enabled and the state is
    /// QuestMap; unlike BtnMain, it does not check m_bBack first.
    /// </summary>
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && 
            false == Singleton<GameManager>.Instance.IsMenuTutorialStage &&
            true == m_bTouch &&
            MenuData.IsState(STATE.QuestMap) == true )
        {
            Singleton<GameManager>.Instance.ChangeState(true);
            m_bBack = true;
        }
    }
    #endregion

	#region Drag
	static Spine.AnimationState.EventDelegate ri;
	/// <summary>
	/// The drag delta is added without limits here; UpdateMapScale clamps the position on the next
	/// frame when UpdateTemp is set.
	/// </summary>
	public void OnDrag(Vector2 vPos)
	{
		if( m_bInitMap == false )
			return;

		if( true == Singleton<GameManager>.Instance.IsMenuTutorialStage )
			return;

		Vector3 vWorld = m_oWorld.transform.localPosition;
		vWorld.x += vPos.x;
		vWorld.y += vPos.y;
		m_oWorld.transform.localPosition = vWorld;
	}
	/// <summary>
	/// The pan bounds grow linearly with scale. At scale 1, fWidth is 0.62 × 1.6667 ≈ 1.033,
	/// allowing x within ±826.7 and y within ±516.7. At 0.4, fWidth ≈ 0.0333, allowing only ±26.7
	/// and ±16.7.
	/// </summary>
	Vector3 UpdateMapScroll(Vector3 vPos, float fMapScale)
	{
		float fWidth = (fMapScale - 0.38f) * 1.6666666f;
		
		float fValueX = 800 * fWidth;
		float fValueY = 500 * fWidth;
		
		if( fValueX < vPos.x )
		{
			vPos.x = fValueX;
		}
		if( -fValueX > vPos.x )
		{
			vPos.x = -fValueX;
		}
		
		if(  fValueY < vPos.y )
		{
			vPos.y = fValueY;
		}
		if( -fValueY > vPos.y )
		{
			vPos.y = -fValueY;
		}
		
		return vPos;
	}
	#endregion
}
