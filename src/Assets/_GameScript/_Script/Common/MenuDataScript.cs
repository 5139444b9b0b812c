using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using String = System.String;
using System;

public class MenuDataScript
{
	public string m_sNetworkData = string.Empty;	//NETWORK 통신으로 전달할 데이터

	public ControlUserInfo m_sUserInfo = null;		//사용자 정보
	
	#region #. 스테이지에서 선택 진행할 맵
	public QUESTAREA					SelectMap;				//스테이지에서 선택 진행할 맵
	public INGAMEOBJECT					SelectInGameObject;		//스테이지에서 선택 진행할 맵오브젝트
	#endregion
	
	#region #. 보유한 몬스터 컬렉션에서 선택 HERO 위치로 전달할 정보
	public int							DeckIndex;				//DECK 인덱스
	#endregion

	#region #. 중복강화에 사용할 몬스터 정보
	public List<DnaInfo>			ListDnaSell = new List<DnaInfo>();			//스킬보옥 판매시 판매할 정보 

	public List<Deck>				ListMonsterSell = new List<Deck>();			//몬스터 판매시 판매할 정보 
	public List<Deck>				ListMonsterMaterial = new List<Deck>();		//강화재료

	public int							UpgradePreLv;				//강화 선행 레벨
	public int							UpgradeNextLv;				//강화 후행 레벨
	public int							UpgradeGold;				//강화 비용

	public Deck							DeckSelectMonster;			//판매및 강화시 선택한 몬스터 정보 
	public Deck							DeckUpgradeMonster;			//중첩강화시 선택한 몬스터 정보 
	//강화, 판매 단계의 아이템 DATA
	public MonsterInfo					UpgradeMonster;				//강화시 실질적으로 보여주는 몬스터 정보
	public MonsterInfo					ConfirmMonster;				//강화완료후 보여주는 몬스터 정보

	public GameObject					SelectBtn;					//몬스터 클릭
	public GameObject					SelectPopup;				//강화, 판매 등의 팝업

	public MonsterData					InfoMonsterData;				//정보창에 들어가는 정보
	#endregion

	#region #. 몬스터 골렘에서 선택을 했을 경우 부족한 레벨의 몬스터의 각 상세 정보
	public MonsterSelectState			SelectMonsterState;			//팝업창 상태
	public MONSTERGROUP					MonsterSelectGroup;				//골렘 팝업에서 선택된 몬스터 속성
	#endregion

	#region #. 뽑기에서 전달할 결과물
	public bool							ReturnGacha;			//GACHA CONFIRM 버튼을 활용한 뒤로가기

	public List<MonsterData>			ListGachaMonster = new List<MonsterData>();
	public List<DnaInfo>				ListGachaDna = new List<DnaInfo>();
	public int							PurchaseDp;					//해당 상품을 구매하기 위해서 필요한 DP
	public int							ConsumeDp;
	public int							PurchaseInvenDp;
	public int							ProductUpgradeDp;
	public int							ProductUpgradeGold;
	public int							GiftUsb;
	#endregion

	#region #. 연구원 팀선택,연구소 업 관련 DATA
	public int							m_iResearchSlot = -1;
	public int							ResearchCompleteDp;
	#endregion
	
	#region #. 보옥 컬렉션에서 전달할 결과물
	public bool							IsResearchHurry;
	#endregion

	public NoticeData					SelectNotice;				//알림 데이터

	public List<DnaInfo>				ListResearchDna = new List<DnaInfo>();			//스크롤
	public bool							ProductEffect;					//강화 확정을 했을 경우 이펙트 띠우기

	#region #. STATE, PopupState
	/**@brief 이전 State, 현재 State, 팝업 State 를 갖고 다님.
	 * @param m_ePreState : 이전 State
	 * @param m_eState : 현재 State.
	 */
	STATE						m_ePreState;
	PopupState					m_ePopupState;
	PopupState					m_ePrePopupState;
	public PopupState PrePopupState
	{
		set{this.m_ePrePopupState = value;}
		get{return this.m_ePrePopupState;}
	}
	public PopupState CurPopupState
	{
		set{this.m_ePopupState = value;}
		get{return this.m_ePopupState;}
	}
	
	STATE						m_eState = STATE.Main;	
	public bool IsState( STATE eState ){	return (m_eState == eState);}
	public bool IsPreState( STATE eState ){	return (m_ePreState == eState);}

	/**@brief STATE가 다를 시 현재 State를 PreState에 적재 한 후 새 State를 대입.
	*/
	public void SetState( STATE eState )
	{
        if (m_eState == eState) return;
		
		if( m_ePreState != m_eState )
			m_ePreState = m_eState;
		
		m_eState = eState;
	}
	public STATE State{
		set{m_eState = value;
		}
		get{
			return m_eState;
		}
	}
	public STATE PreState{
		get{
			return m_ePreState;
		}
	}
	#endregion

	public DNAGROUP						DnaGroupState = DNAGROUP.ALL;								//진화속성그룹
	public ShopCategory					ShopCategory;							//상품 화면 상점 종류
	public InventoryState				SelectInventory;			//인벤 - 이용권
	public DnaInfo						SelectDna;					//강화재료(DNA) 선택 변수
	public int							SelectPay;					//선택한 금액
	public PopupWarning					WarningState;				//현재 상태 (알림 POPUP 종류)
	public bool							IsSelectResearchHero;		//도우미 선택
	public List<RewardInfo>				TotalReward = new List<RewardInfo>();				//일괄 미션 보상 증정

	public int							GetGold;				//얻을 수 있는 자금

	public NewData						ManagerNew;		//어드벤쳐에서 진행하는 상태 정보
	public ConfigData					Config;					//설정 DATA

	public int							PvpDif = 0;			// 매칭된 친구 결투 선택(화면 보여주기 전에 결정됨)
	public List<UserInfo>				ListPvpList = new List<UserInfo>();			//결투가능한 친구 목록정보

	public AssistType					AssistType;

	public string						PurchaseProductType = string.Empty;	//. 처리하고자 하는 Product의 유형
	public int							PurchaseProduct;		//. 처리하고자 하는 Product

	public GACHA						GachaState = GACHA.TWOTHREEDNA;				//몬스터 뽑기 상태
		
	public bool							TenGacha;				//PLUS.. 10번 뽑기..

	public int							MachineIdx;

	public int							AchievementIdx;			//업적 인덱스

	public int							UpgradeMonterId = -1;			//강화에서 진행할 몬스터 아이디

	public string						MachineName = string.Empty;		//지원자 nickname	
	public string						NickName = string.Empty;
	public string						PurchaseIdx = string.Empty;		//VERIFY
	
	public int GiftId 				= -1;			///< 선물 하기 또는 상대로부터 받음. 선물받기 했을시 해당 정보를 서버에 던짐. 
	public int DelFriendId = -1;					///< 친구 신청 함 + 친구 삭제 종합.

	public int PvpUserId = -1;						///< PVP에서 매치된 상대방을 선택한 정보. 이후 Deck 정보 받음.
	public facebooktype NetFacebookBonus;	// 페이스북 상태...

	public bool							CompleteSearchFriend;

	public float						iIncreaseThunder;
	public float						iIncreaseGold;
	public float						iIncreaseDp;
	public float						iIncreaseHeart;

	public TutorialBaseScript			TutorialPopup;

	#region #. 보상옵션..
	/**@brief Bonus UI 상태에 따라 다른 행위.(광고, 잠깐 고용 등..)
	 */
	public AdBonus NetAdBonus		= AdBonus.Gacha;		// 광고 시청 방식..
	#endregion

	public HelperInfo sHelperInfo = new HelperInfo();					//연구소 팀 선택 HELPER

	public ResearchInfo				ResearchJoinInfo = new ResearchInfo();				//연구원 팀 선택

	public List<GameObject>		AllCreateObject = new List<GameObject>();			//최초 로딩시 사용할 오브젝트..

	public MonsterSkill					PictureSkill = MonsterSkill.BERSERK;				//도감에서 선택된 스킬

	public NoticeType					NoticeCategory = NoticeType.Total;			//NOTICE 창에서 확인하는 유형별 구분...
	
	public GrowthUpData				GrowthUp = new GrowthUpData();				//연구원, 상점

	public MonsterData					ResearchMonsterData = new MonsterData();	//연구중인 ITEM

	/**@brief arrContain 에 dInfo 와 같은 Deck 이 있는지 확인.
	 */
	public bool IsContainSelectDeck(Deck dInfo, List<Deck> arrContain)
	{
		for( int i = 0; i < arrContain.Count; i++ ){
			Deck dContain = arrContain[i];
			if( dContain.IsSame(dInfo) )
				return true;
		}
		return false;
	}

	/**@brief 연구 DNA 리스트의 속성을 이어붙인 문자열.
	 */
	public string GetElementType()
	{
		string sResult = string.Empty;
		for( int i = 0; i < ListResearchDna.Count; i++ ){
			DnaInfo sDna = ListResearchDna[i];
			sResult += sDna.eElement.ToString();
		}
		return sResult;
	}

	/**@brief 연구 DNA 리스트의 DNA 종류를 이어붙인 문자열.
	 */
	public string GetDnaType()
	{
		string sResult = string.Empty;
		for( int i = 0; i < ListResearchDna.Count; i++ ){
			DnaInfo sDna = ListResearchDna[i];
			sResult += sDna.eDna.ToString();
		}
		return sResult;
	}

	/**@brief arrContain 에서 dInfo 와 같은 첫번째 Deck 을 제거.
	 */
	public void RemoveContainSelectDeck(Deck dInfo, List<Deck> arrContain)
	{
		for( int i = 0; i < arrContain.Count; i++ ){
			Deck dContain = arrContain[i];
			if( dContain.IsSame(dInfo) ){
				arrContain.RemoveAt(i);
				return;
			}
		}
	}

	public void InitPvpList()
	{
		ListPvpList.Clear();
		AddList(m_sUserInfo.LEVEL - 10);
		AddList(m_sUserInfo.LEVEL);
		AddList(m_sUserInfo.LEVEL + 10);

		SortUser siSort = new SortUser();
		siSort.iUserLv = 0;

		ListPvpList.Sort(siSort);
	}

	/**@brief 기준 Lv 근처의 유저를 무작위로 한명 추가, 없으면 MyLevelNearUser 로 가장 가까운 유저를 추가.
	 * @param iLv : 기준 Lv (10 ~ 199)
	 */
	void AddList(int iLv)
	{
		List<UserInfo>		arrDatas = new List<UserInfo>();
		List<UserInfo>		arrUsers = Singleton<DataManager>.Instance.ListUsers;

		int				iNearValue = 5;

		int				iCalcLevel = iLv;
		if( iCalcLevel < 10 ) iCalcLevel = 10;
		if( iCalcLevel > 199 ) iCalcLevel = 199;

		for( int i = 0; i < arrUsers.Count; i++ ){
			if( 9 < arrUsers[i].iLv && 
				arrUsers[i].iLv < iCalcLevel + iNearValue && 
				arrUsers[i].iLv > iCalcLevel - iNearValue )
			{
				arrDatas.Add(arrUsers[i]);
			}
		}

		if( 0 < arrDatas.Count ){
			ListPvpList.Add(arrDatas[UnityEngine.Random.Range(0,arrDatas.Count)]);
		}
		else{
			MyLevelNearUser(iCalcLevel);
		}
	}

	/**@brief 기준 Lv 과 가장 가까운 유저를 추가.
	 * @param iBaseLv 기준 Lv
	 */
	void MyLevelNearUser(int iBaseLv)
	{
		List<UserInfo>		arrUsers = Singleton<DataManager>.Instance.ListUsers;

		int		iNearIndex = 0;
		int		iNearValue = 1000;

		for( int i = 0; i < arrUsers.Count; i++ ){
			int		iValue = Math.Abs(iBaseLv - arrUsers[i].iLv);
			if( iNearValue > iValue ){
				iNearValue = iValue;
				iNearIndex = i;
			}
		}

		ListPvpList.Add(arrUsers[iNearIndex]);
	}
	/**@brief 스테이지 모드에 따른 아이콘 이름.
	 * @return Normal, 모드명 또는 모드명_조건
	 */
	public string GameModeIcon
	{
		get{
			
			string		sResult = "Normal";
			if( 0 < ListGameMode.Count ){
				if( ListGameMode.Contains(STAGEMODE.TimeDefense) ) {
					if( ListGameMode.Contains(STAGEMODE.Expect) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.Expect);
					else if( ListGameMode.Contains(STAGEMODE.LimitHero) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.LimitHero);
					else if( ListGameMode.Contains(STAGEMODE.LimitNormal) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeDefense, STAGEMODE.LimitNormal);
					else
						sResult = STAGEMODE.TimeDefense.ToString();
				}
				else if( ListGameMode.Contains(STAGEMODE.TimeAttack) ) {
					if( ListGameMode.Contains(STAGEMODE.Expect) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.Expect);
					else if( ListGameMode.Contains(STAGEMODE.LimitHero) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.LimitHero);
					else if( ListGameMode.Contains(STAGEMODE.LimitNormal) )
						sResult = string.Format("{0}_{1}", STAGEMODE.TimeAttack, STAGEMODE.LimitNormal);
					else
						sResult = STAGEMODE.TimeAttack.ToString();
				}
				else
					sResult = ListGameMode[0].ToString();
			}
			else
				sResult = STAGEMODE.Normal.ToString();

			return sResult;
		}
	}

	public string					AchievementKey = string.Empty;		//선택된 업적의 종류

	public List<STAGEMODE>		ListGameMode = new List<STAGEMODE>();			//스테이지 모드 종류

	public int						EnterInGameThunder = 3;

	public string GetGift = string.Empty;			///< 선물함에서 받은 정보
	
	/**@brief GameManager, DataManager 에서 사용자 정보와 설정을 받아오고 PVP 리스트를 초기화.
	 */
	public void Init()

	{
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
		ManagerNew = Singleton<GameManager>.Instance.ManagerNew;
		Config = Singleton<DataManager>.Instance.Config;

		InitPvpList();		//pvp 리스트 초기화
	}

	/**@brief 연구 DNA 리스트 초기화.
	 */
	public void InitData()
	{
		ListResearchDna.Clear();
	} 
}

public class SortUser : IComparer,IComparer<UserInfo>
{
	public int iUserLv;		//사용자 레벨

	public int Compare( UserInfo x, UserInfo y )
	{
		int iVs = Math.Abs(iUserLv - x.iLv);
		int iVr = Math.Abs(iUserLv - y.iLv);

		return iVs.CompareTo(iVr);
	}
	public int Compare( object x, object y )
	{
		return Compare((UserInfo)x,(UserInfo)y);
	}
}
