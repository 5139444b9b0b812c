using UnityEngine;
using UnityEngine.Advertisements;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;
using TapjoyUnity;

// The game's lasting manager (kept across scenes): the user's data and controllers, decks, owned monsters
// and DNA, tutorial progress, scene changes, the loading overlay, and the store, ads and sign-in services.
public class GameManager : Singleton<GameManager>
{
	const int DECKCOUNT = 5;                       // 4 battle decks and the PvP deck
	const int INVENTORYSTEP = 10;                  // slots added by one inventory purchase
	const float SCENECHANGETIME = 0.3f;            // the closing animation before a scene or menu change
	const float MAXCOSTRATE = 1.2f;                // a deck may cost up to 120% of the total cost
	const string ADSGAMEID = "1000000";
	const string ADSREWARD = "rewardedVideo";
	const string ADSVIDEO = "video";
	static readonly string[] DECKNAME = { "ALPHA", "BRAVO", "CHARLIE", "DELTA", string.Empty };

	#region Controllers
	public ControlUserInfo ControlUser = new ControlUserInfo();
	public GameData ControlGame = new GameData();
	public ControlEtc ControlEtc = new ControlEtc();
	public ControlAchievement MgrAchievement = new ControlAchievement();
	public HelperData ManagerHelper = new HelperData();
	public NewData ManagerNew = new NewData();
	public ControlQuestScript ControlQuest;
	public PvpUserInfo PvpUser = new PvpUserInfo();
	public StageReward StageRewardInfo = new StageReward();
	public HelperInfo SelectHelper = null;
	#endregion

	#region Objects
	public GameObject m_oNoti;                     // the quest mark moved onto the quest's button
	public LoadingGae m_sLoadingGage;              // the loading gauge of the Loading scene
	GameObject m_oNetLoading;
	GameObject m_oVersionUpdate;
	bool m_bOpenAnimation = true;
	#endregion

	#region Owned things
	public Dictionary<string, int> DicHaveMachine = new Dictionary<string, int>();
	public List<DnaInfo> ListDna = new List<DnaInfo>();
	public List<MonsterInfo> m_ListHaveMonster = new List<MonsterInfo>();
	public List<DeckInfo> ListBaseDeck = new List<DeckInfo>();
	public List<int> ListLikeMonster = new List<int>();
	List<MonsterInfo> m_ListFakeHaveMonster = null;
	List<DeckInfo> m_ListFakeDeck = null;
	int m_iSelectDeck = 0;

	public int BaseMonsterInventory = 0;
	public int BaseDnaInventory = 0;
	public int PurchaseMonsterInventory = 0;
	public int PurchaseDnaInventory = 0;
	public int HaveBaseProduct = 0;
	#endregion

	#region State
	public bool IsPvp = false;
	public bool IsInGameVictory = false;
	public bool IsAskForReviw = false;
	public bool IsCommonPopup = false;
	public bool isAdsUnity = false;
	public int QuestId = 0;
	public int ReGamePage = 0;
	public int DailyEventCnt = 0;
	public int AdCashCount = 0;
	public long PvpRegenStart = 0;
	public DateTime LoginTime = DateTime.Now;
	public List<object> AdCompleteList = new List<object>();
	public DailyEventState EventState = DailyEventState.Non;
	public MonsterSortState MonsterSortState = MonsterSortState.Grade;
	public DnaSortState DnaSortState = DnaSortState.Grade;
	public GachaCount PullCount = GachaCount.One;
	public Dictionary<int, TutorialState> DicMenuState = new Dictionary<int, TutorialState>();
	bool m_bCompleteLogin = false;
	DateTime m_dServerTime = DateTime.Now;
	float m_fServerTimeAt = -1.0f;
	#endregion

	#region Call backs
	public WWWObject.CompleteCallBack CallBackSceneChange = null;
	public WWWObject.CompleteCallBack AfterCallBack = null;
	public WWWObject.CompleteCallBack PurchaseFail = null;
	public WWWObject.CompleteCallBack PurchaseCancel = null;
	public WWWObject.CompleteReturnCallBack PurchaseCallBack = null;
	public WWWObject.CompleteReturnCallBack CallAdPay = null;
	#endregion

	#region Purchase
	public string PurchaseId = string.Empty;
	public string PurchaseReceipt = string.Empty;
	public string PurchaseDate = string.Empty;
	public string PurchaseRawData = string.Empty;
	public string TransactionId = string.Empty;
	#endregion

	void Awake()
	{
		ControlUser.Init();
		ControlGame.Init();
		MgrAchievement.Init();

		DicHaveMachine["Generator"] = 0;
		DicHaveMachine["MpGenerator"] = 0;

		// Menu tutorials by the stage the user has reached.
		DicMenuState[1] = TutorialState.Menu1;
		DicMenuState[2] = TutorialState.Menu2;
		DicMenuState[5] = TutorialState.Menu5;
		DicMenuState[7] = TutorialState.Menu7;
		DicMenuState[13] = TutorialState.Menu8;
		DicMenuState[24] = TutorialState.Menu24;

		Singleton<WWWManager>.Instance.ID = Id;
		LoadLikeMonster();

		ControlQuest = gameObject.AddComponent<ControlQuestScript>();

		m_oNoti = CreateChild("Common/Noti");
		m_oNoti.SetActive(false);

		m_sLoadingGage = CreateChild("Common/LoadingGage").GetComponent<LoadingGae>();
		m_sLoadingGage.gameObject.SetActive(false);
	}

	GameObject CreateChild(string strPath)
	{
		GameObject oObject = Instantiate(Resources.Load(strPath)) as GameObject;
		oObject.name = strPath.Substring(strPath.LastIndexOf('/') + 1);
		oObject.transform.parent = transform;
		oObject.transform.localPosition = Vector3.zero;
		oObject.transform.localScale = Vector3.one;
		return oObject;
	}

	#region User
	public int Id
	{
		get { return PlayerPrefs.GetInt("UserId", -1); }
		set
		{
			PlayerPrefs.SetInt("UserId", value);
			Singleton<WWWManager>.Instance.ID = value;
		}
	}

	public string Udid
	{
		get { return PlayerPrefs.GetString("Udid", string.Empty); }
		set { PlayerPrefs.SetString("Udid", value); }
	}

	public bool IsNeedNickName
	{
		get { return 1 == PlayerPrefs.GetInt("IsNeedNickName", 0); }
		set { PlayerPrefs.SetInt("IsNeedNickName", value ? 1 : 0); }
	}

	public bool OptionPush
	{
		get { return 1 == PlayerPrefs.GetInt("OptionPush", 1); }
		set { PlayerPrefs.SetInt("OptionPush", value ? 1 : 0); }
	}

	public AssistType SelectAssist
	{
		get { return ConstData.ParseEnum<AssistType>(PlayerPrefs.GetString("SelectAssist", AssistType.A.ToString())); }
		set { PlayerPrefs.SetString("SelectAssist", value.ToString()); }
	}

	// The login is over: the decks it gave are kept.
	public bool CompleteLogin
	{
		get { return m_bCompleteLogin; }
		set
		{
			m_bCompleteLogin = value;
			if (value)
			{
				SaveDeck();
			}
		}
	}

	public bool IsGamecenterLogin { get; private set; }

	public void AuthenticateUser()
	{
		NPBinding.GameServices.LocalUser.Authenticate((bool bSuccess, string strError) =>
		{
			IsGamecenterLogin = bSuccess;
			if (bSuccess)
			{
				ControlUser.Gid = NPBinding.GameServices.LocalUser.Identifier;
			}
			else
			{
				D.log("Authenticate fail : " + strError);
			}
		});
	}
	#endregion

	#region Time
	public void SetServerTime(string strTime)
	{
		m_dServerTime = ParseTime(strTime, DateTime.Now);
		m_fServerTimeAt = Time.realtimeSinceStartup;
	}

	// The server's time now (local time).
	public DateTime NowTime
	{
		get
		{
			if (0.0f > m_fServerTimeAt)
			{
				return DateTime.Now;
			}
			return m_dServerTime.AddSeconds(Time.realtimeSinceStartup - m_fServerTimeAt);
		}
	}

	// A server time: an ISO date (UTC with 'Z') or epoch seconds.
	DateTime ParseTime(string strTime, DateTime dDefault)
	{
		long lSeconds = 0;
		if (long.TryParse(strTime, NumberStyles.Integer, CultureInfo.InvariantCulture, out lSeconds))
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(lSeconds).ToLocalTime();
		}
		DateTime dTime;
		if (DateTime.TryParse(strTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out dTime))
		{
			return dTime;
		}
		return dDefault;
	}

	public DateTime AdGachaTime { get; private set; }
	public DateTime AdDnaTime { get; private set; }
	public DateTime AdCachTime { get; private set; }

	public void SetAdGachaTime(string strTime)
	{
		AdGachaTime = ParseTime(strTime, DateTime.MinValue);
	}

	public void SetAdDnaTime(string strTime)
	{
		AdDnaTime = ParseTime(strTime, DateTime.MinValue);
	}

	public void SetAdCashTime(string strTime)
	{
		AdCachTime = ParseTime(strTime, DateTime.MinValue);
	}
	#endregion

	#region Scene
	// Loads the scene after the closing animation.
	public void NextScene(string strScene)
	{
		StartCoroutine(NextSceneStep(strScene));
	}

	IEnumerator NextSceneStep(string strScene)
	{
		yield return StartCoroutine(WaitChange());
		Application.LoadLevel(strScene);
	}

	// Loads the scene at once.
	public void NextNowScene(string strScene)
	{
		Application.LoadLevel(strScene);
	}

	// A state change of the menu (or the end of a game): after the closing animation, CallBackSceneChange
	// does the change and AfterCallBack follows; bOpen opens the screen again (a change within the scene).
	public void ChangeState()
	{
		ChangeState(false);
	}

	public void ChangeState(bool bOpen)
	{
		StartCoroutine(ChangeStateStep(bOpen));
	}

	IEnumerator ChangeStateStep(bool bOpen)
	{
		m_bOpenAnimation = false;
		yield return StartCoroutine(WaitChange());

		if (null != CallBackSceneChange)
		{
			CallBackSceneChange();
		}
		if (null != AfterCallBack)
		{
			AfterCallBack();
		}
		if (bOpen)
		{
			OpenAnimation(true);
		}
	}

	IEnumerator WaitChange()
	{
		float fTime = 0.0f;
		while (SCENECHANGETIME > fTime)
		{
			fTime += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	// The screen opens (true) or stays closed (false) when the next scene starts.
	public void OpenAnimation(bool bOpen)
	{
		m_bOpenAnimation = bOpen;
	}

	// The loading overlay shown while the server answers.
	public void SetNetLoading(bool bOn)
	{
		if (null == m_oNetLoading)
		{
			if (false == bOn)
			{
				return;
			}
			m_oNetLoading = CreateChild("Common/NetLoading");
		}
		m_oNetLoading.SetActive(bOn);
	}

	public void CreateVersionUpdate(string strText, WWWObject.CompleteCallBack CallBack)
	{
		if (null != m_oVersionUpdate)
		{
			return;
		}
		m_oVersionUpdate = CreateChild("Common/VersionUpdate");
		VersionUpdateScript sUpdate = m_oVersionUpdate.GetComponent<VersionUpdateScript>();
		sUpdate.Init(strText);
		sUpdate.CallBack = CallBack;
	}

	// A reached achievement is shown once.
	public void PlayAchievement(AchievementData aData)
	{
		string strKey = "PlayAchievement" + aData.Index.ToString();
		if (1 == PlayerPrefs.GetInt(strKey, 0))
		{
			return;
		}
		PlayerPrefs.SetInt(strKey, 1);

		GameObject oMessage = CreateChild("Common/AchievementMessage");
		oMessage.transform.GetChildTransform("txtMessage").GetComponent<UILabel>().text = Language.Get(aData.Title, "Achievement");
		Singleton<SoundManager>.Instance.Play(SFXINDEX.COMPLETE, false);
		Destroy(oMessage, 2.0f);
	}
	#endregion

	#region Tutorial
	// -1: the sample battle is not played yet, then the stage whose game tutorials are done.
	public int CompleteTutorialInGame
	{
		get { return PlayerPrefs.GetInt("CompleteTutorialInGame", 0); }
		set { PlayerPrefs.SetInt("CompleteTutorialInGame", value); }
	}

	// 0: the PvP tutorials are not done yet.
	public int CompleteTutorialInGamePvp
	{
		get { return PlayerPrefs.GetInt("CompleteTutorialInGamePvp", 0); }
		set { PlayerPrefs.SetInt("CompleteTutorialInGamePvp", value); }
	}

	// The stage whose menu tutorial was done last.
	public int CompleteTutorialMenu
	{
		get { return PlayerPrefs.GetInt("CompleteTutorialMenu", 0); }
		set { PlayerPrefs.SetInt("CompleteTutorialMenu", value); }
	}

	public bool IsClearSampleStage
	{
		get { return 0 <= CompleteTutorialInGame; }
	}

	bool IsInGame
	{
		get { return "Game" == Application.loadedLevelName; }
	}

	bool IsMenuStageTutorial
	{
		get
		{
			int iStage = ControlGame.ViewStage;
			return IsClearSampleStage && CompleteTutorialMenu < iStage && DicMenuState.ContainsKey(iStage);
		}
	}

	// PvP is open and its tutorials (list, game) are not done; they run while the user is in PvP.
	bool IsPvpTutorial
	{
		get
		{
			return IsClearSampleStage && 0 >= CompleteTutorialInGamePvp
				&& ControlUser.LEVEL >= Singleton<DataManager>.Instance.Config.PvpOpenLevel;
		}
	}

	public bool CanPvpListTutorial
	{
		get { return IsPvpTutorial; }
	}

	public bool IsMenuTutorialStage
	{
		get { return false == IsClearSampleStage || IsMenuStageTutorial; }
	}

	public bool IsGameTutorialStage
	{
		get
		{
			if (false == IsClearSampleStage)
			{
				return true;
			}
			if (IsPvp)
			{
				return 0 >= CompleteTutorialInGamePvp;
			}
			if (StageType.eventStage == ControlGame.GameType)
			{
				return false;
			}
			int iStage = ControlGame.SelectStage;
			return (9 == iStage || 16 == iStage) && CompleteTutorialInGame <= iStage;
		}
	}

	public TutorialState CurTutorialState
	{
		get
		{
			if (false == IsClearSampleStage)
			{
				return IsInGame ? TutorialState.GameSample : TutorialState.MenuSample;
			}
			if (IsInGame)
			{
				if (IsPvp)
				{
					return TutorialState.GamePvp;
				}
				if (9 == ControlGame.SelectStage)
				{
					return TutorialState.Game9;
				}
				if (16 == ControlGame.SelectStage)
				{
					return TutorialState.Game16;
				}
				return TutorialState.End;
			}
			if (IsMenuStageTutorial)
			{
				return DicMenuState[ControlGame.ViewStage];
			}
			if (IsPvp && IsPvpTutorial)
			{
				return TutorialState.PvpList;
			}
			return TutorialState.End;
		}
	}
	#endregion

	#region Quest
	public QuestState QuestProgress
	{
		get { return (QuestState)PlayerPrefs.GetInt("QuestProgress", 0); }
		set { PlayerPrefs.SetInt("QuestProgress", (int)value); }
	}

	public bool IsQuestIng
	{
		get { return QuestState.Ing == QuestProgress; }
	}

	// Quests after the story ones (MAXQUESTCNT 49 of PopupQuestMessageScript) repeat daily.
	public bool IsInfinityQuest
	{
		get { return 49 < QuestId; }
	}

	public int SaveQuestCompleteDay
	{
		get { return PlayerPrefs.GetInt("SaveQuestCompleteDay", -1); }
		set { PlayerPrefs.SetInt("SaveQuestCompleteDay", value); }
	}

	// The event stages cleared today.
	List<int> GetClearEventStage()
	{
		List<int> listStage = new List<int>();
		string[] arrSave = PlayerPrefs.GetString("ClearEventStage", string.Empty).Split('|');
		if (2 != arrSave.Length || NowTime.ToString("yyyyMMdd") != arrSave[0])
		{
			return listStage;
		}
		string[] arrStage = arrSave[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < arrStage.Length; ++i)
		{
			listStage.Add(int.Parse(arrStage[i]));
		}
		return listStage;
	}

	public bool IsClearEventStage(int iStage)
	{
		return GetClearEventStage().Contains(iStage);
	}

	public void AddClearEventStage(int iStage)
	{
		List<int> listStage = GetClearEventStage();
		if (false == listStage.Contains(iStage))
		{
			listStage.Add(iStage);
		}
		PlayerPrefs.SetString("ClearEventStage", NowTime.ToString("yyyyMMdd") + "|" + string.Join(",", listStage));
	}
	#endregion

	#region Deck
	public List<DeckInfo> ListDeck
	{
		get
		{
			if (null != m_ListFakeDeck)
			{
				return m_ListFakeDeck;
			}
			return ListBaseDeck;
		}
	}

	public int SelectDeck
	{
		get { return m_iSelectDeck; }
		set { m_iSelectDeck = value; }
	}

	public DeckInfo GetDeckInfo(int iIndex)
	{
		List<DeckInfo> listDeck = ListDeck;
		while (listDeck.Count <= iIndex)
		{
			listDeck.Add(NewDeck(listDeck.Count));
		}
		return listDeck[iIndex];
	}

	DeckInfo NewDeck(int iIndex)
	{
		DeckInfo dInfo = new DeckInfo();
		dInfo.Index = iIndex;
		dInfo.DeckName = DECKCOUNT > iIndex ? DECKNAME[iIndex] : string.Empty;
		return dInfo;
	}

	// The selected battle deck; in PvP, the PvP deck (the last, Team4 of the team panel).
	public DeckInfo CurrentDeck
	{
		get { return GetDeckInfo(IsPvp ? DECKCOUNT - 1 : SelectDeck); }
	}

	// The decks are kept in PlayerPrefs, in the form the server sends them.
	public void SaveDeck()
	{
		if (null != m_ListFakeDeck)
		{
			return;
		}
		for (int i = 0; i < DECKCOUNT; ++i)
		{
			GetDeckInfo(i);
		}
		PlayerPrefs.SetString("Deck", new JsonDeck().ToJson());
		PlayerPrefs.SetInt("SelectDeck", SelectDeck);
		PlayerPrefs.Save();
	}

	public bool IsDeckProblem { get; private set; }

	public void LoadDeck()
	{
		IsDeckProblem = true;
		Dictionary<string, object> dict = Json.Deserialize(PlayerPrefs.GetString("Deck", string.Empty)) as Dictionary<string, object>;
		if (null == dict)
		{
			return;
		}
		new ParsingUserDeck(dict);
		SelectDeck = PlayerPrefs.GetInt("SelectDeck", 0);
		IsDeckProblem = DECKCOUNT != ListBaseDeck.Count;
	}

	public void InitDeck()
	{
		ListBaseDeck.Clear();
		for (int i = 0; i < DECKCOUNT; ++i)
		{
			ListBaseDeck.Add(NewDeck(i));
		}
		SelectDeck = 0;
		SaveDeck();
	}

	// The tutorial's sample battle and the expected-monster stages play with decks and monsters of their own.
	public void SetFakeDeck(List<DeckInfo> listDeck)
	{
		m_ListFakeDeck = listDeck;
	}

	public void ClearFakeDeck()
	{
		m_ListFakeDeck = null;
	}

	public void SetFakeHaveMonster(List<MonsterInfo> listMonster)
	{
		m_ListFakeHaveMonster = listMonster;
	}

	public void ClearFakeHaveMonster()
	{
		m_ListFakeHaveMonster = null;
	}

	// The server's monsters came: the borrowed ones and their decks go.
	public void InitClearFakeMonster()
	{
		ClearFakeHaveMonster();
		ClearFakeDeck();
	}
	#endregion

	#region Monster, Dna
	public List<MonsterInfo> ListHaveMonster
	{
		get
		{
			if (null != m_ListFakeHaveMonster)
			{
				return m_ListFakeHaveMonster;
			}
			return m_ListHaveMonster;
		}
	}

	public MonsterInfo GetHaveMonster(int iId)
	{
		List<MonsterInfo> listMonster = ListHaveMonster;
		for (int i = 0; i < listMonster.Count; ++i)
		{
			if (listMonster[i].id == iId)
			{
				return listMonster[i];
			}
		}
		return null;
	}

	public bool IsContainHaveMonster(int iId)
	{
		return null != GetHaveMonster(iId);
	}

	// Owned for real (not a borrowed monster).
	public bool ContainHaveAllMonster(int iId)
	{
		for (int i = 0; i < m_ListHaveMonster.Count; ++i)
		{
			if (m_ListHaveMonster[i].id == iId)
			{
				return true;
			}
		}
		return false;
	}

	public MonsterInfo TitleHeroInfo
	{
		get { return GetHaveMonster(CurrentDeck.TitleHero.id); }
	}

	public List<MonsterInfo> GetMonsterGroup(MONSTERGROUP eGroup)
	{
		List<MonsterInfo> listGroup = new List<MonsterInfo>();
		List<MonsterInfo> listMonster = ListHaveMonster;
		for (int i = 0; i < listMonster.Count; ++i)
		{
			MonsterInfo mInfo = listMonster[i];
			if (MONSTERGROUP.ALL == eGroup
				|| (MONSTERGROUP.HERO == eGroup && mInfo.IsHero)
				|| (MONSTERGROUP.MONSTER == eGroup && false == mInfo.IsHero))
			{
				listGroup.Add(mInfo);
			}
		}
		return listGroup;
	}

	public List<MonsterInfo> GetMonsterSort(MonsterSortState eState)
	{
		List<MonsterInfo> listSort = GetMonsterGroup(MONSTERGROUP.ALL);
		SortMonster sSort = new SortMonster();
		sSort.m_eState = eState;
		listSort.Sort(sSort);
		return listSort;
	}

	// DNAGROUP.STARn holds the DNA of STAR n.
	public List<DnaInfo> GetDnaGroup(DNAGROUP eGroup)
	{
		List<DnaInfo> listGroup = new List<DnaInfo>();
		for (int i = 0; i < ListDna.Count; ++i)
		{
			if (DNAGROUP.ALL == eGroup || (int)ListDna[i].eStar == (int)eGroup)
			{
				listGroup.Add(ListDna[i]);
			}
		}
		return listGroup;
	}

	public List<DnaInfo> GetDnaSort(DnaSortState eState)
	{
		return GetDnaSortGroup(eState, DNAGROUP.ALL);
	}

	public List<DnaInfo> GetDnaSortGroup(DnaSortState eState, DNAGROUP eGroup)
	{
		List<DnaInfo> listSort = GetDnaGroup(eGroup);
		SortDna sSort = new SortDna();
		sSort.m_eState = eState;
		listSort.Sort(sSort);
		return listSort;
	}

	// The owned DNA can make the hero strDna of eElement: one DNA for each letter, the first of eElement.
	// bSave puts the chosen DNA in listDna.
	public bool IsCanHeroResearch(string strDna, ELEMENT eElement, List<DnaInfo> listDna, bool bSave)
	{
		List<DnaInfo> listHave = new List<DnaInfo>(ListDna);
		List<DnaInfo> listSelect = new List<DnaInfo>();
		char[] arrDna = strDna.ToCharArray();
		for (int i = 0; i < arrDna.Length; ++i)
		{
			DNA eDna = ConstData.ParseEnum<DNA>(arrDna[i].ToString());
			DnaInfo dFind = FindDna(listHave, eDna, eElement, true);
			if (null == dFind && 0 < i)
			{
				dFind = FindDna(listHave, eDna, eElement, false);
			}
			if (null == dFind)
			{
				return false;
			}
			listHave.Remove(dFind);
			listSelect.Add(dFind);
		}
		if (bSave)
		{
			listDna.Clear();
			listDna.AddRange(listSelect);
		}
		return true;
	}

	DnaInfo FindDna(List<DnaInfo> listDna, DNA eDna, ELEMENT eElement, bool bElement)
	{
		for (int i = 0; i < listDna.Count; ++i)
		{
			if (listDna[i].eDna == eDna && (false == bElement || listDna[i].eElement == eElement))
			{
				return listDna[i];
			}
		}
		return null;
	}

	// Liked (locked) monsters, kept in PlayerPrefs.
	public bool ContainLikeMonster(int iId)
	{
		return ListLikeMonster.Contains(iId);
	}

	public void AddLikeMonster(int iId)
	{
		if (false == ListLikeMonster.Contains(iId))
		{
			ListLikeMonster.Add(iId);
		}
		PlayerPrefs.SetString("LikeMonster", new JsonLikeMonster().ToJson());
	}

	public void DelLikeMonster(int iId)
	{
		ListLikeMonster.Remove(iId);
		PlayerPrefs.SetString("LikeMonster", new JsonLikeMonster().ToJson());
	}

	void LoadLikeMonster()
	{
		ListLikeMonster.Clear();
		Dictionary<string, object> dict = Json.Deserialize(PlayerPrefs.GetString("LikeMonster", string.Empty)) as Dictionary<string, object>;
		if (null != dict)
		{
			new ParsingUserLikeMonster(dict);
		}
	}

	// The monsters seen (the picture book) are kept in PlayerPrefs.
	public void SaveDictData()
	{
		PlayerPrefs.SetString("KnownMonster", new JsonKnownMonster().ToJson());
	}
	#endregion

	#region Inventory
	public int MaxMonsterInventory
	{
		get { return BaseMonsterInventory + PurchaseMonsterInventory * INVENTORYSTEP; }
	}

	public int MaxDnaInventory
	{
		get { return BaseDnaInventory + PurchaseDnaInventory * INVENTORYSTEP; }
	}

	// bFull: a full inventory counts as over (something is about to be added).
	public bool IsInvenMonsterOver(bool bFull)
	{
		int iCount = GetMonsterGroup(MONSTERGROUP.ALL).Count;
		return bFull ? MaxMonsterInventory <= iCount : MaxMonsterInventory < iCount;
	}

	public bool IsInvenDnaOver(bool bFull)
	{
		int iCount = ListDna.Count;
		return bFull ? MaxDnaInventory <= iCount : MaxDnaInventory < iCount;
	}
	#endregion

	#region Machine, Cost
	public bool HaveProduct(int iIndex)
	{
		return DicHaveMachine.ContainsKey("Product" + iIndex.ToString());
	}

	public int HaveProductCnt()
	{
		int iCnt = 0;
		foreach (string strKey in DicHaveMachine.Keys)
		{
			if (strKey.StartsWith("Product"))
			{
				++iCnt;
			}
		}
		return iCnt;
	}

	// The data of the owned machine at its level.
	public ProductData GetProduct(int iIndex)
	{
		int iLv = 0;
		if (false == DicHaveMachine.TryGetValue("Product" + iIndex.ToString(), out iLv))
		{
			return null;
		}
		return Singleton<DataManager>.Instance.GetProductInfo(iLv);
	}

	// The cost a deck may use: the level's, plus what the machines, generators and costume add.
	public int TotalCost
	{
		get
		{
			DataManager sData = Singleton<DataManager>.Instance;
			int iCost = 0;
			LevelData lData = sData.GetLevel(ControlUser.LEVEL);
			if (null != lData)
			{
				iCost += lData.Cost;
			}
			foreach (KeyValuePair<string, int> pair in DicHaveMachine)
			{
				if (pair.Key.StartsWith("Product"))
				{
					ProductData pData = sData.GetProductInfo(pair.Value);
					if (null != pData)
					{
						iCost += pData.iAddCost;
					}
				}
			}
			GeneratorData gData = sData.GetGeneratorInfo(DicHaveMachine["Generator"]);
			if (null != gData)
			{
				iCost += gData.iAddCost;
			}
			MpGeneratorData mData = sData.GetMpGeneratorInfo(DicHaveMachine["MpGenerator"]);
			if (null != mData)
			{
				iCost += mData.iAddCost;
			}
			List<AssistData> listAssist = sData.Config.ListAssistData;
			AssistType eAssist = SelectAssist;
			for (int i = 0; i < listAssist.Count; ++i)
			{
				if (listAssist[i].eType == eAssist)
				{
					iCost += listAssist[i].iAddCost;
				}
			}
			return iCost;
		}
	}

	public int HaveCost
	{
		get { return TotalCost - CurrentDeck.CurrentDeckCost; }
	}

	public int MaxCost
	{
		get { return (int)(TotalCost * MAXCOSTRATE); }
	}

	// The deck's cost against the total cost (0.8, 1.0 and 1.2 are the gauge's steps).
	public float GetCostGage(int iCost)
	{
		return (float)iCost / (float)TotalCost;
	}

	// The generator's chance (%) to break down with the current deck.
	public int GetTroubleRate()
	{
		GeneratorData gData = Singleton<DataManager>.Instance.GetGeneratorInfo(DicHaveMachine["Generator"]);
		if (null == gData)
		{
			return 0;
		}
		float fGage = GetCostGage(CurrentDeck.CurrentDeckCost);
		if (0.8f >= fGage)
		{
			return gData.iDeck80;
		}
		if (1.0f >= fGage)
		{
			return gData.iDeck100;
		}
		return gData.iDeck120;
	}
	#endregion

	#region Battle
	// Fire beats tree, tree beats water, water beats fire.
	bool IsElementWin(ELEMENT eAttack, ELEMENT eDefence)
	{
		return (ELEMENT.F == eAttack && ELEMENT.T == eDefence)
			|| (ELEMENT.T == eAttack && ELEMENT.W == eDefence)
			|| (ELEMENT.W == eAttack && ELEMENT.F == eDefence);
	}

	// A winning element hits harder with each same element in a row (ONE..FOUR).
	public ElementAttackState ElementWin(ELEMENT eAttack, ELEMENT eDefence, int iSame)
	{
		if (false == IsElementWin(eAttack, eDefence))
		{
			return ElementAttackState.NON;
		}
		if (4 <= iSame)
		{
			return ElementAttackState.FOUR;
		}
		if (3 == iSame)
		{
			return ElementAttackState.THREE;
		}
		if (2 == iSame)
		{
			return ElementAttackState.TWO;
		}
		return ElementAttackState.ONE;
	}

	// Damage rate of mAttack on mDefence: DNA type (or portal) rate, attack grade rate and element rate.
	public float AttackRate(MonsterData mAttack, MonsterData mDefence, bool bTower)
	{
		DataManager sData = Singleton<DataManager>.Instance;
		float fRate = 1.0f;
		if (bTower)
		{
			fRate *= sData.GetPortalAttackRate(mAttack.BaseDna);
		}
		else
		{
			fRate *= sData.GetTypeAttackRate(mAttack.BaseDna, mDefence.BaseDna);
		}
		fRate *= sData.GetGradeAttackRate(mAttack.AtkGrade, mDefence.AtkGrade);

		int iSame = Mathf.Clamp(mAttack.GetSameElement(), 1, 4) - 1;
		if (ELEMENT.N == mAttack.BaseElement)
		{
			fRate *= ConstData.NonElementAttack[iSame];
		}
		else if (IsElementWin(mAttack.BaseElement, mDefence.BaseElement))
		{
			fRate *= ConstData.ElementAttack[iSame];
		}
		else if (IsElementWin(mDefence.BaseElement, mAttack.BaseElement))
		{
			fRate *= ConstData.ElementLose;
		}
		else if (mAttack.BaseElement == mDefence.BaseElement)
		{
			fRate *= ConstData.ElementSame;
		}
		return fRate;
	}
	#endregion

	#region Billing
	public void InitBilling()
	{
		Billing.Store.Init();
	}

	// Buys PurchaseId from the store: paid, the receipt goes to PurchaseCallBack; else PurchaseFail.
	public void PurchaseItem()
	{
		Billing.Store.Purchase(PurchaseId, PurchaseComplete, PurchaseError);
	}

	void PurchaseComplete(Billing.Receipt rReceipt)
	{
		PurchaseId = rReceipt.ProductId;
		TransactionId = rReceipt.TransactionId;
		PurchaseDate = rReceipt.PurchaseDate;
		PurchaseReceipt = rReceipt.Receipt;
		PurchaseRawData = rReceipt.RawData;
		if (null != PurchaseCallBack)
		{
			PurchaseCallBack(PurchaseReceipt);
		}
	}

	void PurchaseError(string strError)
	{
		D.log("Purchase fail : " + strError);
		if (null != PurchaseFail)
		{
			PurchaseFail();
		}
	}
	#endregion

	#region Ads
	public void InitAds()
	{
		Advertisement.Initialize(ADSGAMEID);
	}

	// A video between games, once the tutorial battle is over.
	public void PlayGameAds()
	{
		if (IsClearSampleStage && Advertisement.IsReady(ADSVIDEO))
		{
			Advertisement.Show(ADSVIDEO);
		}
	}

	public void ViewPlacement(string strPlacement)
	{
		Tapjoy.TrackEvent("Placement", strPlacement, 1);
	}

	// A rewarded video; the result goes to CallAdPay ("FINISH" when watched to the end).
	// Only Unity Ads is linked: the other network's requests (bUnityAds false) play through it too.
	public void requestMBEOffers(bool bUnityAds)
	{
		isAdsUnity = true;
		SetNetLoading(true);
		if (false == Advertisement.IsReady(ADSREWARD))
		{
			AdResult(ShowResult.Failed);
			return;
		}
		ShowOptions sOptions = new ShowOptions();
		sOptions.resultCallback = AdResult;
		Advertisement.Show(ADSREWARD, sOptions);
	}

	void AdResult(ShowResult eResult)
	{
		string strResult = ShowResult.Finished == eResult ? "FINISH" : eResult.ToString().ToUpper();
		if (null != CallAdPay)
		{
			CallAdPay(strResult);
		}
		else
		{
			SetNetLoading(false);
		}
	}

#if UNITY_ANDROID
	// Opens the game's page of the store for a review.
	public void AskForReviewNow()
	{
		Application.OpenURL("market://details?id=com.obsato.mb");
	}
#endif
	#endregion
}
