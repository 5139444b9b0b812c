using UnityEngine;
using System.Collections;

/// <summary>
/// 스테이지 선택창.
/// </summary>
public class PanelStageSelectScript : PanelBaseScript
{
	/// <summary>
	/// 이동 방향.
	/// </summary>
	public enum PageDir : int
	{
		/// <summary>
		/// Ct means no movement; SetMoveDir ignores it.
		/// </summary>
		Lt,
        Ct,
        Rt,
	}

	/// <summary>
	/// 맥스 페이지.
	/// </summary>
	private const int MaxPage = 3;
	
	/// <summary>
	/// 최대 슬롯.
	/// </summary>
	private const int MaxSlot = 15;
	
	/// <summary>
	/// 최대 로드.
	/// </summary>
	private const int MaxLoadStage = 45;
	
	/// <summary>
	/// 페이지간 이동 거리.
	/// </summary>
	private const float PAGE_WIDTH = 900.0f;
	
	/// <summary>
	/// 이동 속력.
	/// </summary>
	private const float MoveSpeed = 5000f;
	
	/// <summary>
	/// 스테이지 슬롯.
	/// </summary>
	private GameObject StageSlot;
	
	/// <summary>
	/// 락.
	/// </summary>
	private GameObject Lock;
	
	/// <summary>
	/// 페이지 배경.
	/// </summary>
	private GameObject PageBack;
	
	/// <summary>
	/// 컨트롤러.
	/// </summary>
	private GameObject m_oControl;
	
	/// <summary>
	/// 컨트롤러.
	/// </summary>
	private GameObject m_oControlBackUp;
	
	/// <summary>
	/// 방향 표시.
	/// </summary>
	private GameObject m_oDirLT;
	
	/// <summary>
	/// 방향 표시.
	/// </summary>
	private GameObject m_oDirRT;
	
	/// <summary>
	/// 방향 표시.
	/// </summary>
	private GameObject m_oDirFirstLT;
	
	/// <summary>
	/// 방향 표시.
	/// </summary>
	private GameObject m_oDirFirstRT;
	
	/// <summary>
	/// 현재 페이지.
	/// </summary>
	private UILabel m_tPage;
	
	/// <summary>
	/// 이동 하고 있는지.
	/// </summary>
	public bool m_bMove = false;
	
	
#region "최대 페이지 관련 함수.".
	/// <summary>
	/// 시작시 최대 페이지 설정.
	/// </summary>
	private int m_iMaxPage;
		
#endregion


#region "스테이지 슬롯 관련 함수.".
	/// <summary>
	/// 현재 보는 페이지.
	/// 0이 왼쪽, 1이 나타나는 중앙, 2가 오른쪽.
	/// </summary>
	private GameObject[] AllPage = new GameObject[MaxPage];

	/// <summary>
	/// 락 리스트.
	/// </summary>
	private ArrayList m_arrAllLock = new ArrayList();
#endregion

	/// <summary>
	/// 이동 방향.
	/// </summary>
	private PageDir m_eMoveDir = PageDir.Ct;
	
	/// <summary>
	/// 오브젝트 초기화.
	/// </summary>
	void Awake()
	{
		//프리팹 로드. - 스테이지 슬롯.
		PageBack = (GameObject)Resources.Load( "MainUi/StageSelectBack" );
		StageSlot = (GameObject)Resources.Load( "MainUi/StageSlot" );
		Lock = (GameObject)Resources.Load( "MainUi/Lock" );
		
		m_oControl = transform.FindChild( "Control" ).gameObject;
		m_oControlBackUp = transform.FindChild( "ControlBackUp" ).gameObject;
		
		// Awake builds the pools, so the three panels and the lock pool are in place before
		// OnInit.
		CreateObject();
	}
	
	/// <summary>
	/// 오브젝트 생성.
	/// </summary>
	void CreateObject()
	{
		// Three panels are recycled as left, center and right. Each gets its MaxSlot slots before
		// any lock is parented to it, so child indexes 0 to 14 are always slots.
		for ( int i = 0; i < MaxPage; ++i )
		{
			//화면 구성 하는 판넬.
			GameObject objTemp = Instantiate( PageBack ) as GameObject;
			objTemp.transform.parent = m_oControl.transform;
			objTemp.transform.localScale = Vector3.one;
			this.AllPage[i] = objTemp;
			
			//판넬 TO 슬롯.
			for ( int j = 0; j < MaxSlot; ++j )
			{
				GameObject objSlot = Instantiate( StageSlot ) as GameObject;
				objSlot.transform.parent = this.AllPage[i].transform;
				objSlot.SetActive( false );
			}
		}
			
		//락 셋.
		for ( int i = 0; i < MaxSlot * MaxPage; ++i )
		{
			// One lock per slot across all pages (15 * 3 = 45), so every slot on the three panels
			// can show a lock. Idle locks wait under ControlBackUp.
			GameObject objLock = Instantiate( Lock ) as GameObject;
			objLock.transform.parent = m_oControlBackUp.transform;
			objLock.transform.localScale = Vector3.one;
			objLock.SetActive( false );
			m_arrAllLock.Add( objLock );
		}
	}
	
	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnInit()
	{
		gameObject.SetActive( true );
		transform.localScale = Vector3.one;
		
		m_sGameData.GameType = StageType.stage;
		
		m_sManager.BtFadeIn();
		m_sManager.FadeUpBar( false );
		
		m_sManager.SetBtnHome( false );
		m_sManager.SetBtnHomeEvent( "Press", this );
		
		m_oDirLT = transform.FindChild( "LtDir" ).gameObject;
		m_oDirRT = transform.FindChild( "RtDir" ).gameObject;
		
		m_oDirFirstLT = transform.FindChild( "FirstPageDir" ).gameObject;
		m_oDirFirstRT = transform.FindChild( "LastPageDir" ).gameObject;
	
		m_oDirLT.SetActive( true );
		m_oDirRT.SetActive( true );
		m_oDirFirstLT.SetActive( true );
		m_oDirFirstRT.SetActive( true );
			
		ConstData.SetBtn( gameObject, this.m_oDirLT.name, "Press", this );
		ConstData.SetBtn( gameObject, this.m_oDirRT.name, "Press", this );
		
		ConstData.SetBtn( gameObject, this.m_oDirFirstLT.name, "Press", this );
		ConstData.SetBtn( gameObject, this.m_oDirFirstRT.name, "Press", this );
		
		// All locks go back to the pool before the three panels are rebuilt.
		InitLock();
		
		// Integer division gives the last page index: ViewStage 31 gives 2, so pages 0 to 2 exist
		// and the label reads x/3.
		m_iMaxPage = m_sGameData.ViewStage / MaxSlot;
		
		m_tPage = transform.FindChild( "txtPage" ).GetComponent<UILabel>();
		
		// Left, center and right get the previous, current and next page. A page outside
		// 0..m_iMaxPage hides its panel and turns off the arrows on that side.
		this.ChangePage( AllPage[0], Singleton<GameManager>.Instance.ReGamePage - 1 );
		
		this.ChangePage( AllPage[1], Singleton<GameManager>.Instance.ReGamePage );
		
		this.ChangePage( AllPage[2], Singleton<GameManager>.Instance.ReGamePage + 1 );
		
		// SetDir inside only turns arrows on, so arrows that ChangePage turned off for a missing
		// page stay off.
		this.SetCurPageIndex();
	}

	/// <summary>
	/// 방향 표시.
	/// </summary>
	private void SetDir()
	{
		//뒤쪽으로 갈 수 있을 때.
		if ( 0 < Singleton<GameManager>.Instance.ReGamePage )
		{
			//버튼 활성화.
			if ( false == m_oDirLT.activeInHierarchy )
			{
				m_oDirLT.SetActive( true );
			}

			if ( false == m_oDirFirstLT.activeInHierarchy )
			{
				m_oDirFirstLT.SetActive( true );
			}
		}
		//앞쪽으로 갈 수 있을 때.
		if ( m_iMaxPage > Singleton<GameManager>.Instance.ReGamePage )
		{
			//버튼 활성화.
			if ( false == m_oDirRT.activeInHierarchy )
			{
				m_oDirRT.SetActive( true );
			}
			
			if ( false == m_oDirFirstRT.activeInHierarchy )
			{
				m_oDirFirstRT.SetActive( true );
			}
		}		
	}
	
	/// <summary>
	/// 페이지 변경.
	/// </summary>
	/// <param name="oPage">관련 페이지.</param>
	/// <param name="iStageIdx">스테이지 인덱스.</param>
	private void ChangePage( GameObject oPage, int iStageIdx )
	{
		//최소 페이지.
		if ( 0 > iStageIdx )
		{
			//앞 버튼 비활성화.
			this.m_oDirLT.SetActive(false);
			this.m_oDirFirstLT.SetActive( false );
			
			// iStageIdx is a page index. Below zero or above m_iMaxPage there is no page to show.
			oPage.SetActive( false );
			return;
		}
		//최대 페이지.
		else if ( m_iMaxPage < iStageIdx )
		{
			//뒷 버튼 비활성화.
			this.m_oDirRT.SetActive(false);
			this.m_oDirFirstRT.SetActive( false );
			
			oPage.SetActive( false );
			return;
		}
		
		if ( false == oPage.activeInHierarchy )
		{
			oPage.SetActive( true );
		}
		
		int iIndex = 0;
		
		// Five columns 130 apart run from x = -260 to 260, and three rows sit at y = 170, 0 and
		// -170.
		float fLeft = -(130 * 2);
		float fTop = 170f;
		
		// Stage numbers are 1-based: page 1, slot 0 is stage 16.
		int iStageStart = ( iStageIdx * MaxSlot );
		
		// Only locks parented to this panel return to the pool; other panels keep theirs.
		this.InitLock( oPage );

		for ( int i = 0; i < MaxSlot; ++i )
		{
			//스테이지 넘버.
			int iStageNum = iStageStart + i + 1;

			//쥐고 있음...
			StageData sData = Singleton<DataManager>.Instance.GetStageInfo( iStageNum );
		
			
			// Locks are appended after the slots, so child i is still slot i.
			GameObject oSlot = oPage.transform.GetChild( i ).gameObject;
			
			oSlot.SetActive( true );
			
			
			int iX = i % 5;
			int iY = i / 5;
			
			//이름 변경.
			oSlot.name = "Stage" + iStageNum.ToString();
			
			oSlot.SendMessage( "InitReGameSlot", sData );
			
			//언락 되지 않은 스테이지는 락을 활성.
			if ( iStageNum > m_sGameData.ViewStage - 1 )
			{
				// A stage at or above ViewStage is locked. The slot is hidden and the next lock
				// still under ControlBackUp takes its place. iIndex carries across iterations, so
				// each search resumes past locks already taken.
				oSlot.SetActive( false );
				while ( ((GameObject)this.m_arrAllLock[iIndex]).transform.parent != m_oControlBackUp.transform )
				{
					iIndex++;
				}
				oSlot = (GameObject)this.m_arrAllLock[iIndex];
				oSlot.SetActive( true );

				// The Lock prefix sends presses to the lock popup branch in OnPress, not the stage
				// branch.
				oSlot.name = "Lock" + iStageNum.ToString();
				
				iIndex++;
				
				oSlot.transform.parent = oPage.transform;
			}
			
			oSlot.transform.FindChild( "StageNum" ).GetComponent<UILabel>().text = iStageNum.ToString();

			//각각 위치 설정.
			oSlot.transform.localScale = Vector3.one;
            oSlot.transform.localPosition = new Vector3(fLeft + iX * 130, fTop - iY * 170f, 0f);
			
			ConstData.SetBtn( gameObject, oSlot.name, "Press", this );
		}
	}
	
	/// <summary>
	/// 페이지 설정.
	/// </summary>
	private void SetCurPageIndex()
	{
		// Shown 1-based: ReGamePage 0 with m_iMaxPage 2 reads 1/3.
		int iIndex = (Singleton<GameManager>.Instance.ReGamePage + 1);
		int iMax = ( m_iMaxPage + 1 );
		
		m_tPage.text = iIndex.ToString() + "/" + iMax.ToString();
		

		
		//재설정.
		AllPage[0].transform.localPosition = new Vector3( -PAGE_WIDTH, 0, 0 );
		// Snaps the panels back to -900, 0 and 900 after CompleteMove reorders AllPage, dropping
		// any slide overshoot.
		AllPage[1].transform.localPosition = new Vector3 ( 0, 0, 0 );
		AllPage[2].transform.localPosition = new Vector3 ( PAGE_WIDTH, 0, 0 );

		SetDir();
	}
	
	/// <summary>
	/// 락 초기화.
	/// </summary>
	private void InitLock( GameObject oPage = null )
	{
		for ( int i = 0; i < this.m_arrAllLock.Count; ++i )
		{
			GameObject oBtn = (GameObject)this.m_arrAllLock[i];
			// With a panel given, only its locks are returned; with null, every lock is.
			if ( null != oPage && oBtn.transform.parent != oPage.transform )
				continue;
			oBtn.transform.parent = m_oControlBackUp.transform;
			oBtn.transform.localScale = Vector3.one;
			
			oBtn.SetActive( false );
		}
	}
	
	/// <summary>
	/// 화면 나갈때. - 락 초기화.
	/// </summary>
	public override void OnExit()
	{
		InitLock();
	}

	/// <summary>
	/// 이동 방향 설정.
	/// </summary>
	/// <param name="eDir">방향.</param>
	private void SetMoveDir( PageDir eDir )
	{
		//이동 중일 때 패스.
		if ( m_bMove )
		{
			// A second arrow press during a slide is dropped.
			return;
		}
		
		//이동이 없을 때 패스.
		if ( PageDir.Ct == eDir )
		{
			return;
		}
		
		if ( PageDir.Lt == eDir )
		{
			//첫번째 페이지에서는 패스.
			if ( 0 >= Singleton<GameManager>.Instance.ReGamePage )
			{
				return;
			}		
		}
		else
		{
			//마지막 페이지에서는 패스.
			if ( m_iMaxPage <= Singleton<GameManager>.Instance.ReGamePage )
			{
				return;
			}
		}
		
		m_eMoveDir = eDir;
		m_bMove = true;
	}
		
	/// <summary>
	/// 버튼 클릭.
	/// </summary>
	/// <param name="oBtn">버튼 오브젝트.</param>
	public override void OnPress( GameObject oBtn )
	{
		//메인.
		if ( "BtnMain" == oBtn.name )
		{
            m_sManager.SetState( STATE.QuestMap );
			return;
		}
		//뒤쪽 이동.
		else if ( "RtDir" == oBtn.name )
		{
			SetMoveDir( PageDir.Rt );
			return;
		}
		//앞쪽 이동.
		else if ( "LtDir" == oBtn.name )
		{
			SetMoveDir( PageDir.Lt );
			return;
		}
		//처음 페이지로.
		else if ( "FirstPageDir" == oBtn.name )
		{
			m_eMoveDir = PageDir.Lt;
			
			// Jumps skip the slide: the page is set directly and all three panels are rebuilt.
			Singleton<GameManager>.Instance.ReGamePage = 0;
			
			CompleteSetStage( false );
			
			return;
		}
		//마지막 페이지로.
		else if ( "LastPageDir" == oBtn.name )
		{
			m_eMoveDir = PageDir.Rt;
			
			Singleton<GameManager>.Instance.ReGamePage = m_iMaxPage;
			
			CompleteSetStage( false );
			
			return;
		}
		
		//스테이지 버튼을 눌렀을 때.
		if ( oBtn.name.Contains( "Stage" ) )
		{			
			// Slot names are Stage plus the number, as set in ChangePage; lock names never contain
			// Stage.
			int iStage = int.Parse( oBtn.name.Replace( "Stage", string.Empty ) );
			
			//언락 되지 않은 스테이지면 무시.
			if ( iStage >= m_sGameData.ViewStage )
			{
				// Same threshold as the lock in ChangePage: stages from ViewStage up are locked.
				return;
			}
			
			StageData sData = Singleton<DataManager>.Instance.GetStageInfo( iStage );

			MenuData.SelectMap = sData.Area;

			MenuData.ListGameMode = sData.ListGameMode;
			
			//스테이지 index.
			m_sGameData.SelectStage = sData.iStageId;
			
			//스테이지 설명 팝업 호출.
			m_sManager.AddPopup( gameObject, AddPopup.StageModeGuide );
			
			return;			
		}
		//락 되어 있는 스테이지 일 때 팝업.
		else if ( oBtn.name.Contains( "Lock" ) )
		{
			string szMsg = Language.Get( "NotSelect", "Ui" ).Replace( "\\n", "\n" );
			m_sManager.CreatePopupMessage( gameObject, szMsg );
		}
	}
	
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	void Start()
	{
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		if ( m_bMove )
		{
			int iDir = 1;
			//앞쪽으로 슬라이드 할 때.
			if ( PageDir.Rt == m_eMoveDir )
			{
				// Moving right slides the panels left. At 5000 units per second, a 900-wide slide
				// takes about 0.18 seconds.
				iDir = -1;
			}
			
			//슬라이드.
			for ( int i = 0; i < this.AllPage.Length; ++i )
			{
				GameObject oTemp = this.AllPage[i];
				Vector3 vPos = oTemp.transform.localPosition;
				
				vPos.x += (Time.deltaTime * iDir) * MoveSpeed;
				
				oTemp.transform.localPosition = vPos;
			}

			//3번째 판넬이 끝에 왔을 때.
			if ( PageDir.Rt == m_eMoveDir )
			{
				GameObject oTemp = AllPage[2];
				Vector3 vPos = oTemp.transform.localPosition;
				// The right panel starts at 900 and has reached the center once x drops below
				// zero.
				if ( 0 > vPos.x )
				{
					this.CompleteMove();
				}
			}
			//첫번째 판넬이 끝에 왔을 때.
			else if ( PageDir.Lt == m_eMoveDir )
			{
				GameObject oTemp = AllPage[0];
				Vector3 vPos = oTemp.transform.localPosition;
				// The left panel starts at -900 and has reached the center once x passes zero.
				if ( 0 < vPos.x )
				{
					this.CompleteMove();
				}
			}
		}
		
		InputBack();
	}
	
	/// <summary>
	/// 키 입력.
	/// </summary>
	private void InputBack()
	{
		//키 입력.
		if ( Input.GetKeyDown( KeyCode.Escape ) &&
			false == GameManager.Instance.IsMenuTutorialStage && m_bTouch )
		{
			m_sManager.SetState( STATE.QuestMap );
		}
	}
	
	/// <summary>
	/// 이동 완료.
	/// </summary>
	private void CompleteMove()
	{
		m_bMove = false;
		
		if ( PageDir.Rt == m_eMoveDir )
		{
			// Old center goes left, old right becomes center, and the old left panel is reused as
			// the new right, which CompleteSetStage reloads.
			GameObject objPage = AllPage[1];
			GameObject objPageLt = AllPage[0];
			GameObject objPageRt = AllPage[2];
			
			//페이지 순서 변경.
			AllPage[0] = objPage;			
			AllPage[1] = objPageRt;
			AllPage[2] = objPageLt;
			
			
			// The page changes before CompleteSetStage, so the reload uses the new ReGamePage + 1.
			Singleton<GameManager>.Instance.ReGamePage++;
		}
		else if ( PageDir.Lt == m_eMoveDir )
		{
			// Mirror of the right move: the old right panel is reused on the left and reloaded
			// with ReGamePage - 1.
			GameObject objPage = AllPage[1];
			GameObject objPageLt = AllPage[0];
			GameObject objPageRt = AllPage[2];
			
			//페이지 순서 변경.
			AllPage[0] = objPageRt;			
			AllPage[2] = objPage;
			AllPage[1] = objPageLt;

			Singleton<GameManager>.Instance.ReGamePage--;
		}
		
		this.CompleteSetStage( true );

		this.QuestInit();
	}
	
	/// <summary>
	/// 완료 시점 셋팅.
	/// </summary>
	/// <param name="bMove">이동 완료인지.</param>
	private void CompleteSetStage( bool bMove )
	{
		// Runs first because it snaps positions and SetDir only enables arrows; ChangePage
		// afterwards can still turn off the arrow for a missing page.
		SetCurPageIndex();
	
		if ( true == bMove )
		{
			if ( PageDir.Rt == m_eMoveDir )
			{
				// After a slide only the reused panel needs new content; the other two already
				// show the right pages.
				this.ChangePage( AllPage[2], Singleton<GameManager>.Instance.ReGamePage + 1 );	
			}		
			else if ( PageDir.Lt == m_eMoveDir )
			{
				this.ChangePage( AllPage[0], Singleton<GameManager>.Instance.ReGamePage - 1 );				
			}
		}
		else
		{
			// A jump rebuilds all three panels, since none may hold a page next to the new one.
			this.ChangePage( AllPage[2], Singleton<GameManager>.Instance.ReGamePage + 1 );
			
			this.ChangePage( AllPage[1], Singleton<GameManager>.Instance.ReGamePage );
			
			this.ChangePage( AllPage[0], Singleton<GameManager>.Instance.ReGamePage - 1 );
		}
	}
	
	/// <summary>
	/// 스킬 슬롯 찾기.
	/// </summary>
	/// <returns> 트랜스폼. </returns>
	private Transform GetSkillSlot()
	{	
		//시작 스테이지.
		int iSt = Singleton<GameManager>.Instance.ReGamePage - 1;
		
		bool bCheck = false;
		int iCheckStage = -1;
		// Scans the previous, current and next page, 45 stage numbers in all.
		for ( int i = 0; i < MaxPage; ++i )
		{
			//현재 스테이지 검토.
			int iPage = ( iSt + i );
			int iSlotMaxAll = ( iPage * MaxSlot );
			for ( int j = 0; j < MaxSlot; ++j )
			{
				//스테이지 넘버.
				int iStageNum = iSlotMaxAll + j + 1;
						
				//쥐고 있음...
				StageData sData = Singleton<DataManager>.Instance.GetStageInfo( iStageNum );
			
				// Stage numbers with no data are skipped.
				if ( null == sData )
				{
					continue;
				}
				
				//스킬이 있는 곳.
				if ( null != sData.dInfo.Skill )
				{
					bCheck = true;
					iCheckStage = iStageNum;
					break;
				}
			}
		}
		
		if ( true == bCheck )
		{
			string szBtn = "Stage" + iCheckStage.ToString();
			
			// Finds the button by the Stage name set in ChangePage.
			m_tBtn = ConstData.GetChildTransform( transform, szBtn );
		}
		
		return null;
	}
}
