using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 연구 참가 화면.
/// </summary>
public class PanelResearchJoinScript : PanelBaseScript
{
	/// <summary>
	/// 다른 연구 정보.
	/// </summary>
	public class OnResearchData
	{
		/// <summary>
		/// 연구 정보.
		/// </summary>
		public ResearchInfo rInfo;
		
		/// <summary>
		/// 연구 오브젝트.
		/// </summary>
		public GameObject objResearch;
		
		/// <summary>
		/// 남은 시간.
		/// </summary>
		public UILabel txtTime;
	
		/// <summary>
		/// 게이지.
		/// </summary>
		public UISprite sGage;
		
		/// <summary>
		/// 남은 시간을 표시.
		/// </summary>
		/// <param name="Config">환경설정.</param>
		public void OnTime( ConfigData Config )
		{
			TimeSpan sTime = rInfo.CompleteDateTime - GameManager.Instance.NowTime;
				
			// Runs once a second from UpdateResearch; txtTime and sGage must already point at the
			// slot's TimeBack children set in OnInit.
			txtTime.text = rInfo.ViewTime;
			sGage.fillAmount = rInfo.PercentComplete( Config );
		}
	}

	/// <summary>
	/// 연구 슬롯 오브젝트
	/// </summary>
	private GameObject FRIENDRESEARCHSLOT;
	
	/// <summary>
	/// 타겟 연구 정보.
	/// </summary>
	private List<OnResearchData> ListOnResearch = new List<OnResearchData>();
	
	/// <summary>
	/// 연구 컨트롤러.
	/// </summary>
	private GameObject m_oControlResearch;
	
	/// <summary>
	/// 타임텀.
	/// </summary>
	private float m_fTime;

	/// <summary>
	/// 연구 오브젝트 로드.
	/// </summary>
	private void Awake()
	{
		// Loaded once; OnInit makes one copy of this prefab for each research it shows.
		FRIENDRESEARCHSLOT = (GameObject)Resources.Load( "MainUi/FriendResearchSlot" );
	}
	
	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnInit()
	{
		gameObject.SetActive( true );
		m_sManager.SideFadeIn();
		transform.localScale = Vector3.one;
		
		//옆탭 이미지.
		m_sManager.SetFriendCategoryOn( MenuData.State );
		
		m_sManager.SetBtnEvent( "Press", this );
		
		GameObject oMask = transform.FindChild( "Mask" ).gameObject;
		m_oControlResearch = oMask.transform.FindChild( "Control" ).gameObject;
		
		UILabel tNum = ConstData.GetChildTransform( transform, "txtMax" ).GetComponent<UILabel>();
		UILabel tContent = ConstData.GetChildTransform( transform, "txtContent" ).GetComponent<UILabel>();
		GameObject oGuide = transform.FindChild( "txtGuide" ).gameObject;
		oGuide.SetActive( true );
		oGuide.GetComponent<UILabel>().text = Language.Get( "ResearchJoinGuide", "Ui" );
		
		tContent.text = string.Empty;
		
		//삭제.
		for ( int i = 0; i < m_oControlResearch.transform.childCount; ++i )
		{
			// Destroy only takes effect after the current frame, so childCount stays fixed and
			// indexing by i reaches every old slot. The old slots still exist while the new ones
			// are added.
			Destroy ( m_oControlResearch.transform.GetChild( i ).gameObject );
		}
		
		// Joined researches come first, so they always take the leftmost positions.
		List<ResearchInfo> ListResearch = new List<ResearchInfo>();
		ListResearch.AddRange( m_sUserInfo.ListJoinResearch );
		ListResearch.AddRange( m_sUserInfo.ListCanJoinResearch );
		
		//생성.
		float fStart = 100f;
		float fRow = -50f;
		ListOnResearch.Clear();
		int iCnt = 0;
		for ( int i = 0; i < ListResearch.Count; ++i )
		{
			OnResearchData pInfo = new OnResearchData();
			pInfo.rInfo = ListResearch[i];
			
			//참가하지 않은 연구가 3시간 미만 남았으면 제외.
			TimeSpan sTime = pInfo.rInfo.CompleteDateTime - GameManager.Instance.NowTime;
			// Joined researches are always shown. Others are dropped when under three hours
			// remain; with 2.5 hours left there is no slot.
			if ( false == pInfo.rInfo.IsJoinResearch && 3 > sTime.TotalHours )
			{
				continue;
			}
			
			
			pInfo.objResearch = Instantiate( FRIENDRESEARCHSLOT ) as GameObject;
			pInfo.objResearch.transform.parent = m_oControlResearch.transform;
			pInfo.objResearch.transform.localScale = Vector3.one;
			// Only created slots advance iCnt, so skipped entries leave no gap: the third shown
			// slot sits at x = 100 + 350 * 2 = 800.
			pInfo.objResearch.transform.localPosition = new Vector3( fStart + ( 350f * iCnt ), fRow, 0 );
			// The suffix is the index in ListResearch, not the position, so names may skip
			// numbers.
			pInfo.objResearch.name = "ResearchSlot" + i.ToString();
			
			pInfo.objResearch.SendMessage( "SetManager", m_sManager );
			pInfo.objResearch.SendMessage( "SetResearchInfo", pInfo.rInfo );
			
			ConstData.SetBtn( pInfo.objResearch, "BtnJoin", "Press", this );
			
			GameObject oTimeBack = pInfo.objResearch.transform.FindChild( "TimeBack" ).gameObject;
			pInfo.txtTime = oTimeBack.transform.FindChild( "txtTime" ).GetComponent<UILabel>();
			pInfo.sGage = oTimeBack.transform.FindChild( "TimeFront" ).GetComponent<UISprite>();
			
			ListOnResearch.Add( pInfo );
			++iCnt;
		}
		
		if ( 0 < ListResearch.Count )
		{
			oGuide.SetActive( false );
		}
		
		// Two is the same join limit that OnPress checks.
		tNum.text = string.Format( "{0}/{1}", m_sUserInfo.ListJoinResearch.Count, 2 );		
	}
	
	/// <summary>
	/// 연구 타임 업데이트.
	/// </summary>
	private void UpdateResearch()
	{
		m_fTime += Time.deltaTime;
		//1초 마다
		if ( 1f <= m_fTime )
		{
			// Reset to zero rather than reduced by one, so the leftover fraction is dropped and
			// refreshes are at least one second apart.
			m_fTime  = 0f;
			if ( MenuData.IsState( STATE.ResearchJoin ) )
			{
				for ( int i = 0; i < ListOnResearch.Count; ++i )
				{
					ListOnResearch[i].OnTime( Config );
				}
			}
		}
	}
	
	/// <summary>
	/// 버튼 클릭.
	/// </summary>
	/// <param name="oBtn">버튼 오브젝트.</param>
	public override void OnPress( GameObject oBtn )
	{
		SoundManager.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );

		//메인 메뉴
		if ( "BtnMain" == oBtn.name )
		{
			m_sManager.SetState( STATE.Main );
		}
		//연구 검색.
		else if ( "BtnRt0" == oBtn.name )
		{
			m_sManager.SetState( STATE.FriendSearch );
		}
		//친구 리스트.
		else if ( "BtnRt1" == oBtn.name )
		{
			m_sManager.SetState( STATE.FriendList );
			
			m_sManager.GetPanelBase( STATE.FriendList ).GetComponent<PanelFriendListScript>().InitScroll();
		}
		//연구 참가.
		else if ( "BtnJoin" == oBtn.name )
		{
			// The slot root is the button's grandparent, so the prefab must keep BtnJoin two
			// levels below the object carrying ResearchJoinSlotScript.
			GameObject oRoot = oBtn.transform.parent.transform.parent.gameObject;
			ResearchJoinSlotScript sInfo = oRoot.GetComponent<ResearchJoinSlotScript>();
			//정보가 있으면.
			if ( null != sInfo.Info )
			{
				//진행중인 연구가 끝난 상태면.
				if ( sInfo.IsResearchState( ResearchJoinState.End ) )
				{
					//연구 정보를 셋팅하고.
					MenuData.ResearchJoinInfo = sInfo.Info;
					
					//서버에 바로 신청.
					NetData.SetNetState( NetState.ResearchJoinComplete );
					// This End check runs before the joined check below, so a joined research that
					// has finished still completes.
					return;
				}

				//내가 참가 중이면 패스.
				if ( sInfo.Info.IsJoinResearch )
				{
					// A joined research that has not ended ignores the press.
					return;
				}
				
				//정보 셋팅.
				MenuData.ResearchJoinInfo = sInfo.Info;
				
				//바로 가능할 때.
				if ( sInfo.IsResearchState( ResearchJoinState.Ready ) )
				{
					//참가 중인 연구가 1개 이하라면.
					if ( 2 > m_sUserInfo.ListJoinResearch.Count )
					{
						//연구 참여가 가능하면..			
						if ( 1 < sInfo.Info.ListDna.Count )
						{
							//DNA 체크.
							m_sManager.SetPopupState( PopupState.ResearchJoinAgree );
						}
					}
					//최대 치를 넘으면.
					else
					{
						// Ready but already at two joined researches: only a message, no popup.
						m_sManager.CreatePopupMessage( gameObject, Language.Get( "ResearchJoinLimit", "Ui" ) );
					}
				}
				//진행중인 경우.
				else if ( sInfo.IsResearchState( ResearchJoinState.Ing ) )
				{
					// A research in progress opens the agree popup without the two-join limit or
					// the DNA count check.
					m_sManager.SetPopupState( PopupState.ResearchJoinAgree );
				}
			}
		}
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		UpdateResearch();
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
			// Escape only leaves while not in the menu tutorial and while m_bTouch is set.
			m_sManager.SetState( STATE.Main );
		}
	}
	
	/// <summary>
	/// 연구 큐에서 찾기.
	/// </summary>
	public void FindResearchSlot() 
	{
		GameObject oMask = transform.FindChild( "Mask" ).gameObject;
		GameObject oControlResearch = oMask.transform.FindChild( "Control" ).gameObject;
		for ( int i = 0; i < oControlResearch.transform.childCount; ++i )
		{
			GameObject oSlot = oControlResearch.transform.GetChild( i ).gameObject;
			ResearchJoinSlotScript sInfo = oSlot.GetComponent<ResearchJoinSlotScript>();
			if ( true == sInfo.IsResearchState( ResearchJoinState.Ready ) )
			{
				// Keeps the first slot in hierarchy order whose state is Ready; m_tBtn ends null
				// when there is none.
				m_tBtn = ConstData.GetChildTransform( oSlot.transform, "BtnJoin" );
				return;
			}
		}
		
		m_tBtn = null;
	}
}
