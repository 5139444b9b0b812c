/*
 * Shows one monster in a menu slot. Init caches the optional child widgets once. A setter then
 * loads the monster's MonsterInfo and MonsterData and calls SetImage, which sets the portrait and
 * type icon and then lets SetIcon apply the picture-book tint. When the info label has a
 * TweenAlpha, SetMonsterInfo and SetMonsterData start a loop: EndView flips the fade direction
 * each time the tween finishes and rotates the label through cost, skill and element views. Start
 * alternates the top-left type icon and skill count through ViewLeftTop. The deck and material
 * View methods check GameManager's decks and cost limit to show "in use", "over cost" or
 * "protected" labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterInfoSlotScript : MonoBehaviour
{
	/// <summary>
	/// Read only in ViewMaterialSelect, so SetManager must have run before that call.
	/// </summary>
	MainMenuManagerScript m_sManager = null;
	/// <summary>
	/// Guards Init, which Awake and several setters call, so the child lookups run only once.
	/// </summary>
	private bool		m_bInit		= false; // 생성되었는지 여부.
	/// <summary>
	/// Set by SetUpgradeMonster; makes ViewMaterialDeckSelect show the "Using" label.
	/// </summary>
	private bool		m_bUpgrade	= false; // 강화에 사용되는 몬스터인지 여부.
	private MonsterInfo m_sInfo = null; // 본체데이터.
	private MonsterData m_sData = null; // 몬스터데이터.
	/// <summary>
	/// Starts as an empty Deck so ViewMaterialSelect can write an id into it; SetMonsterDeck and
	/// the MonsterDeck setter replace it.
	/// </summary>
	private Deck		m_dInfo = new Deck(); // Deck데이터.

	private UI2DSprite	m_sImage		= null; // 이미지.
	private UILabel		m_tLv			= null; // 레벨텍스트.
	private UILabel		m_tInfo			= null; // 정보텍스트.
	private UILabel		m_tState		= null; // 상태텍스트.
	private UILabel		m_tSkillCount	= null; // 스킬개수.
	private GameObject	m_oTypeIcon		= null; // 타입아이콘.
	private GameObject	m_oControlSkill	= null; // 스킬컨트롤.
	private GameObject	m_oControlDna	= null; // 이네마컨트롤.

	/// <summary>
	/// Tells ViewLeftTop which top-left element to fade in next; Hero is set for hero monsters, and
	/// ViewLeftTop acts only on Type and Skill.
	/// </summary>
	private enum LeftTypState
	{
		Type,	// 타입일때.
		Skill,	// 스킬일때.
		Hero,
	}
	
	/// <summary>
	/// EndView moves through these in the order ELEMENT, COST, SKILL, then back to ELEMENT.
	/// </summary>
	private enum INFOSTATE
	{
		ELEMENT		= 0, // 속성.
		COST		= 1, //  코스트.
		SKILL		= 2, // 스킬.
	}
	
	/// <summary>
	/// In picture-book mode, SetViewUpgradeMaterial replaces this with the second TweenAlpha on the
	/// same label.
	/// </summary>
	TweenAlpha m_taInfo		= null; // 몬스터정보알파력.
	TweenAlpha[] m_arrTaInf = null; // 여러개 사용시 상태에 따라.
	
	private LeftTypState m_eLeftTop = LeftTypState.Type;
	
	private bool m_bFadeIn = false;
	
	/// <summary>
	/// Holds the last view written by SetViewType; EndView reads it to pick the next view.
	/// </summary>
	private INFOSTATE	m_eViewState = INFOSTATE.COST;
	
	private int			m_iCount = 0; // 몇개째인지.

	private SCENESTATE	m_eSceneState = SCENESTATE.OTHER;

	/// <summary>
	/// True while the state label is hidden, that is, before any "Using", "CostOver", "NotUse" or
	/// "Protecting" text is shown. Needs the txtState child, because m_tState stays null without
	/// it.
	/// </summary>
	public bool IsUseDeck {
		get {
			if(false == m_tState.enabled) {
				return true;
			}

			return false;
		}
	}

	enum SCENESTATE {
		OTHER, // 모두 이곳.
		PICTUREBOOK, // 지도갈때.
	}

	private int m_iTweenIndex = 0;

	/// <summary>
	/// Runs Init here so the widgets are cached before Start or any setter.
	/// </summary>
	void Awake()
	{
		Init();
	}

	public void SetPictureBookState() {
		m_eSceneState = SCENESTATE.PICTUREBOOK;
	}

	/// <summary>
	/// Once this shows the red label, IsUseDeck returns false.
	/// </summary>
	public void SetNotUse() {
		m_tState.enabled = true;
		m_tState.text = Language.Get("NotUse", "Ui");
		m_tState.color = Color.red;
	}

	/// <summary>
	/// SetChildFont runs on every call, but the child lookups run only on the first. The image
	/// falls back to this object's own UI2DSprite when there is no Icon child. Every other widget
	/// stays null if its child is missing.
	/// </summary>
	private void Init()
	{
		DataManager.Instance.SetChildFont(transform);

		if(false == m_bInit) {
			if(null == transform.FindChild("Icon")) {
				m_sImage	= GetComponent<UI2DSprite>(); // 이미지.
			}
			else {
				m_sImage	= transform.FindChild("Icon").GetComponent<UI2DSprite>(); // 이미지.
			}

			if(null != transform.FindChild("txtLv")) {
				m_tLv		= transform.FindChild("txtLv").GetComponent<UILabel>(); // 레벨텍스트.
			}

			if(null != transform.FindChild("txtInfo")) {
				m_tInfo		= transform.FindChild("txtInfo").GetComponent<UILabel>(); // 정보텍스트.
				m_taInfo	= m_tInfo.GetComponent<TweenAlpha>();
			}

			if(null != transform.FindChild("txtState")) {
				m_tState	= transform.FindChild("txtState").GetComponent<UILabel>();
				// Hiding the state label at creation makes IsUseDeck start out true.
				m_tState.enabled = false;
			}

			if(null != transform.FindChild("ControlSkill")) {
				m_oControlSkill = transform.FindChild("ControlSkill").gameObject;
				m_oControlSkill.SetActive(false);
			}

			if(null != transform.FindChild("ControlDna")) {
				m_oControlDna = transform.FindChild("ControlDna").gameObject;
				m_oControlDna.SetActive(false);
			}
			
			m_bInit		= true;
		}
	}
	
	/// <summary>
	/// Reads m_sData, so the top-left icons are filled only if a setter ran before Start.
	/// </summary>
	private void Start()
	{	
		// 왼쪽위치 아이콘정보 나타나기. 좌에서 우.
		Transform isLeftTop = transform.FindChild("LeftTop");
		// A slot named BtnMinus gets an empty level and a hidden type icon instead of monster
		// details.
		if("BtnMinus" == gameObject.name) {
			Transform isLevel	= ConstData.GetChildTransform(transform, "tLv");
			Transform isType	= ConstData.GetChildTransform(transform, "TypeIcon");

			if(null != isLevel) {
				isLevel.GetComponent<UILabel>().text = string.Empty;
			}
			
			if(null != isType) {
				isType.gameObject.SetActive(false);
			}
		}
		else if(null != isLeftTop) {
			// 이제 왼쪽에 타입과 스킬아이콘 두개를 보여준다.
			Transform tSkillTemp	= isLeftTop.FindChild("txtSkillCount");

			// LeftTop must contain a TypeIcon child, or this line throws.
			m_oTypeIcon		= isLeftTop.transform.FindChild("TypeIcon").gameObject;
		
			if(null != m_sData) {
				m_oTypeIcon.GetComponent<UISprite>().spriteName	= string.Format("TypeIcon_{0}", m_sData.BaseDna.ToString());

				if(null != tSkillTemp) {
					m_tSkillCount			= tSkillTemp.GetComponent<UILabel>();

					if(MONSTERTYPE.HERO == m_sData.ViewType) {
						m_tSkillCount.text = string.Empty;
						m_eLeftTop = LeftTypState.Hero;
					}
					else {
						m_eLeftTop = LeftTypState.Type;

						// For example, two skills show "2" and start the fade cycle; with no
						// skills the count stays empty and only the type icon is shown.
						if(0 < m_sData.ContainMonsterSkill.Count) {
							m_tSkillCount.text	= string.Format("{0}", m_sData.ContainMonsterSkill.Count);
							ViewLeftTop();
						}
						else {
							m_tSkillCount.text = string.Empty;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each call hides one element at once by setting its alpha to 0, fades the other from 0 to 1,
	/// and registers itself as that tween's finish callback, so the cycle repeats. From Type, the
	/// count is hidden, the icon fades in and the state becomes Skill; the next call does the
	/// reverse. For heroes or monsters without skills, tWork stays null and the cycle stops.
	/// </summary>
	private void ViewLeftTop()
	{ // 계속해서 호출된다.
		TweenAlpha tWork = null;
		// 스킬이 있으면.
		if(0 < m_sData.ContainMonsterSkill.Count && MONSTERTYPE.NORMAL == m_sData.ViewType) {
			// 아무것도 없을때.
			if(LeftTypState.Type == m_eLeftTop) {
				m_tSkillCount.gameObject.GetComponent<UILabel>().color = new Vector4(1f, 1f, 1f, 0f);
				tWork		= m_oTypeIcon.GetComponent<TweenAlpha>();

				m_eLeftTop = LeftTypState.Skill;
			}
			else if(LeftTypState.Skill == m_eLeftTop) {
				m_oTypeIcon.GetComponent<UISprite>().color	= new Vector4(1f, 1f, 1f, 0f);
				tWork		= m_tSkillCount.gameObject.GetComponent<TweenAlpha>();
				
				m_eLeftTop = LeftTypState.Type;
			}
		}

		if(null != tWork) {
			tWork.from				= 0f;
			tWork.to				= 1f;
			
			tWork.ResetToBeginning();
			tWork.PlayForward();
			
			tWork.SetOnFinished(ViewLeftTop);
		}
	}

	public void SetMosnterIcon(Sprite sTemp)
	{ // 초상화 설정.
		m_sImage.sprite2D = sTemp;
	}

	public void SetMosnterIconColor(Color cTemp)
	{ // 초상화 색상 설정.
		m_sImage.color = cTemp;
	}

	// 사용법을 다른곳에서 지원이 안된다.
	private void SetSkill()
	{
		Transform tTemp = transform.FindChild("ControlSkill");
			
		if ((bool)tTemp) {
			Destroy(tTemp.gameObject);
		}
	}

	private void SetManager(MainMenuManagerScript manager)
	{
		m_sManager = manager;
	}

	// 재료용 몬스터정보, 몬스터본체구조.
	private void SetViewUpgradeMaterial(MonsterInfo sInfo)
	{
		Init();

		m_sInfo			= sInfo; // 정보 갱신.
		m_sData			= sInfo.GetMonsterData();
		m_sData.TotalElement = sInfo.strElement;
		m_sData.ContainMonsterSkill = m_sInfo.ContainSkill;

		// 사용 속성에 따라서 이미지 찾기.
		SetImage();

		if(null != m_tLv) {
			// The level is shown plus one, so a stored 4 displays as "5".
			m_tLv.text = (m_sInfo.Lv + 1).ToString();
		}

		if ((bool)m_taInfo) {
			m_taInfo.enabled 	= false;
		}

		if (m_tInfo) {
			m_tInfo.text		= m_sData.GetUpgradeExp(m_sInfo.Lv).ToString();

			// 위치 조절.
			m_tInfo.transform.localPosition = new Vector3(0f,-75f,0f);
		}

		// 탭조정.
		if(null != transform.FindChild("txtInfo")) {
			// In picture-book mode the label needs at least two TweenAlpha components, because
			// index 1 is used. Otherwise the tween disabled above is turned back on.
			m_arrTaInf 		= m_tInfo.GetComponents<TweenAlpha>();
			if(SCENESTATE.PICTUREBOOK == m_eSceneState) {
				m_iTweenIndex = 1;
				m_taInfo = m_arrTaInf[m_iTweenIndex];
			}
			else {
				m_taInfo.enabled = true;
			}
		}
	}

	// 정보 제거.
	void SetNoInfo()
	{
		m_tInfo.gameObject.SetActive(false);
		m_tState.gameObject.SetActive(false);
		m_oControlDna.SetActive(false);
	}

	/// <summary>
	/// Shows the DNA type text and clears the tLv label under txtLv, so that child path must exist.
	/// </summary>
	void SetViewPictureBookHero(MonsterData sData)
	{
		Init();

		m_sData = sData; // 정보 갱신.

		// 사용 속성에 따라서 이미지 찾기.
		SetImage();

		m_tInfo.text = m_sData.strDnaType;
		transform.FindChild("txtLv").transform.FindChild("tLv").GetComponent<UILabel>().text = string.Empty;

		if(PictureBookState.Lock == m_sData.GetPictureBookState()) {
			// Runs after SetImage, so this darker tint overrides the color SetIcon picked, and the
			// "?" replaces the DNA text.
			m_sImage.color	= new Vector4(0.2f,0.2f,0.2f,1f);
			m_tInfo.text = "?";
		}
	}

	/// <summary>
	/// Does not call Init, so it relies on Awake having cached the widgets.
	/// </summary>
	public void SetViewIcon(MonsterData sData)
	{
		m_sData = sData;

		if(null != m_tLv) {
			m_tLv.enabled = false; // 지도에는 스킵.
		}
		if(null != m_tInfo) {
			m_tInfo.enabled = false; // 지도에는 스킵.
		}

		SetImage();
	}

	public Deck MonsterDeck
	{
		get {
			return m_dInfo;
		}
		set {
			m_dInfo = value;
		}
	}

	public MonsterInfo Info // 몬스터정보
	{
		get {
			return m_sInfo;
		}
	}
	
	public MonsterData GetMonsterData // 몬스터데이터
	{
		get {
			return m_sData;
		}
	}

	public void InitMonsterDeck()
	{
	}

	public void SetMaterialCount(int iCount)
	{
	}

	/// <summary>
	/// The label text changes at once, but the image changes only when the coroutine finishes
	/// loading. Needs m_tLv and m_tInfo.
	/// </summary>
	private void SetMinusBtn()
	{
		StartCoroutine(LoadAsyncTexture("Common/Icon/MinusSlotBtn"));

		// 나머지 데이터 초기화.
		m_tLv.enabled		= false;
		m_tInfo.text = Language.Get("Ignore", "Ui");
		m_tInfo.color 		= Color.red;
	}

	/// <summary>
	/// The later checks overwrite the earlier text, so "Protecting" takes priority over "Using".
	/// m_sInfo must be set.
	/// </summary>
	private void ViewMaterialDeckSelect()
	{
		m_sImage.color			= Color.white;
		
		if(IsSelect() && null != m_tState) {
			m_tState.enabled = true;
			m_tState.text = Language.Get("Using", "Ui");
		}
		
		if(m_bUpgrade) {
			m_tState.enabled = true;
			m_tState.text = Language.Get("Using", "Ui");
		}

		if(m_sInfo.IsLike) {
			m_tState.enabled = true;
			m_tState.text = Language.Get("Protecting", "Ui");
		}
	}

	/// <summary>
	/// Members of the current deck show "Using". Other monsters show "CostOver" only when adding
	/// them would pass the cost limit, after iMinusCost is taken off.
	/// </summary>
	private void ViewSelect(int iMinusCost)
	{
		m_sImage.color			= Color.white; // 보여지는 것만 하얗다.
		if(IsCurDeckSelect()) { // 현재 자신의 덱일때.
			if(null != m_tState) {
				m_tState.enabled = true;
				m_tState.text = Language.Get("Using", "Ui");
			}
		}
		else { // 다른 사람들 사용중.
			if(IsCostOver(iMinusCost) && null != m_tState) {
				m_tState.enabled = true;
				// Turns a literal backslash-n in the localized string into a real line break.
				m_tState.text = Language.Get("CostOver", "Ui").Replace("\\n", "\n");
			}
		}
	}
	
	public void SetUpgradeMonster()
	{ // 강화표시.
		m_bUpgrade = true;
	}

	/// <summary>
	/// Checks only the first five entries of ListDeck, matching by m_sInfo.id, so the list needs at
	/// least five entries.
	/// </summary>
	public bool IsSelect()
	{ // 덱에서 사용중인지 여부.
		for (int i = 0; i < 5; ++i) {
			DeckInfo dInfo = Singleton<GameManager>.Instance.ListDeck[i];
			if(dInfo.ContainDeck(m_sInfo.id)) {
				return true;
			}
		}
		
		return false;
	}

	public bool IsCurDeckSelect()
	{ // 현재 덱에서 사용중인지 여부.
		DeckInfo dInfo = Singleton<GameManager>.Instance.CurrentDeck;
		if(dInfo.ContainDeck(m_sInfo.id)) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Example: a deck cost of 40 minus 10 gives 30; a monster cost of 12 makes 42, which is over a
	/// MaxCost of 40, so this returns true. A total exactly equal to MaxCost returns false.
	/// </summary>
	public bool IsCostOver(int iMinusCost = 0)
	{ // 덱에 몬스터코스트를 뺄셈에서 배틀렉스보다 크면.
		DeckInfo dInfo = Singleton<GameManager>.Instance.CurrentDeck;

		// 제외시켜야 편하다.
		int iCurCost = dInfo.CurrentDeckCost - iMinusCost;

		if(m_sData.Cost + iCurCost > Singleton<GameManager>.Instance.MaxCost) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// First removes any old Count label. If this monster matches an entry in the list, it adds a
	/// label with its 1-based position, so a match at index 2 shows "3". Liked monsters in Material
	/// selection also get an empty Count label. The image is whitened only when the monster was not
	/// found in the list.
	/// </summary>
	private void ViewMaterialSelect(List<Deck> arrMaterialSelect)
	{
		Transform tCount = m_sImage.transform.FindChild("Count");
		if(null != tCount) {
			Destroy(tCount.gameObject); // 카운터 지우기.
		}
		
		// 필요몬스터 생성에서 중복선택인지 확인 후 배치한다.
		m_dInfo.id	= m_sInfo.id; // 내 아이디.
		
		bool bContain = false;
		for(int i = 0; i < arrMaterialSelect.Count; ++i) {
			Deck dInfo = arrMaterialSelect[i];
			if(m_dInfo.IsSame(dInfo)) {
				bContain = true;
				// 여기에 몇번째인지 찍어주자.
				GameObject oCount = (GameObject) Instantiate(Resources.Load("MainUi/txtCount"));
				oCount.name = "Count";
				oCount.transform.parent		= m_sImage.transform;
				oCount.transform.localPosition = Vector3.zero;
				oCount.transform.localScale = Vector3.one;
				oCount.GetComponent<UILabel>().text = string.Format("{0}",i+1);
				break;
			}
		}
		
		// 좋아요해제 몬스터.
		if(m_sManager.MenuData.SelectMonsterState == MonsterSelectState.Material && null != m_sInfo && m_sInfo.IsLike) {
			GameObject oCount = (GameObject) Instantiate(Resources.Load("MainUi/txtCount"));
			oCount.name = "Count";
			oCount.transform.parent		= m_sImage.transform;
			oCount.transform.localPosition = Vector3.zero;
			oCount.transform.localScale = Vector3.one;
			oCount.GetComponent<UILabel>().text = string.Empty;
		}
		
		if(false == bContain) {
			m_sImage.color			= Color.white;
		}
	}
	
	// 몬스터선택에 실패시.
	private void ViewDontSelect()
	{
		// 카운트 삭제.
		Transform tCount = m_sImage.transform.FindChild("Count");
		if(null != tCount) {
			Destroy(tCount.gameObject); // 카운터 지우기.
		}

		// 좋아요해제 몬스터.
		if(null != m_sInfo && m_sInfo.IsLike) {
			GameObject oCount = (GameObject) Instantiate(Resources.Load("MainUi/txtCount"));
			oCount.name = "Count";
			oCount.transform.parent		= m_sImage.transform;
			oCount.transform.localPosition = Vector3.zero;
			oCount.transform.localScale = Vector3.one;
			oCount.GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Takes both info and data from the Deck. GetMonsterInfo must not return null, because its
	/// skill list is copied.
	/// </summary>
	public void SetMonsterDeck(Deck dInfo)
	{
		Init();
		
		m_dInfo			= dInfo;
		m_sInfo			= m_dInfo.GetMonsterInfo();
		m_sData			= m_dInfo.GetMonsterData();
		m_sData.ContainMonsterSkill = m_sInfo.ContainSkill;

		if(null != m_tLv) {
			m_tLv.text = (m_sInfo.Lv + 1).ToString();
		}
		
		// 사용 속성에 따라서 이미지 찾기.
		SetImage();
		
		SetSkill();
	}

	/// <summary>
	/// Hero icons come from the MonsterData; normal icons come from its name and bonus flag.
	/// SetIcon then applies the picture-book coloring. m_sData must be set.
	/// </summary>
	private void SetImage()
	{
		// 이미지 찾기.
		if(MONSTERTYPE.HERO == m_sData.ViewType) {
			m_sImage.sprite2D = DataManager.Instance.GetHeroMonsterIcon(m_sData);
		}
		else {
			m_sImage.sprite2D = DataManager.Instance.GetNormalMonsterIcon(m_sData.MonsterDataName, m_sData.IsBonusMonster());
		}

		// 타입아이콘 설정.
		Transform isLeftTop = transform.FindChild("LeftTop");
		if(null != isLeftTop) {
			Transform tTypeIcon		= isLeftTop.transform.FindChild("TypeIcon");
			
			if(null != tTypeIcon) {
				tTypeIcon.GetComponent<UISprite>().spriteName	= "TypeIcon_" + m_sData.BaseDna.ToString();
			}
		}

		SetIcon();
	}
	
	/// <summary>
	/// Yields once a frame until the load is done. The sprite is null if the asset is missing or is
	/// not a Sprite.
	/// </summary>
	IEnumerator LoadAsyncTexture(string filePath)
	{
		ResourceRequest resReq = Resources.LoadAsync<Sprite>(filePath);
		while(resReq.isDone == false) {
			yield return 0;
		}
		
		m_sImage.sprite2D = resReq.asset as Sprite;

		SetIcon();
	}

	// 도감일때 처리.
	void SetIcon() {
		m_sImage.color = Color.white;

		if(null != m_sData && SCENESTATE.PICTUREBOOK == m_eSceneState) {
			if(PictureBookState.OnColor == m_sData.GetPictureBookState()) {
				// 도감이든 뭐든 발견으로 나타나도록 하자.
			}
			else if(PictureBookState.OnResearch == m_sData.GetPictureBookState() && MONSTERTYPE.HERO == m_sData.ViewType) {
				Transform tObj = transform.FindChild("Back");
				if(null != tObj) {
					m_taInfo.enabled = true;
					transform.FindChild("Back").gameObject.SetActive(true);
				}
			}
			else if(PictureBookState.Lock == m_sData.GetPictureBookState()) {
				m_sImage.color	= Color.gray;
				m_tInfo.text = "?";
			}
		}
	}

	/// <summary>
	/// Starts the fade cycle only when the label has a TweenAlpha. The first view is COST when the
	/// game sorts by cost, otherwise ELEMENT.
	/// </summary>
	private void SetMonsterInfo(MonsterInfo sInfo)
	{
		Init();

		m_sInfo			= sInfo;
		m_sData			= sInfo.GetMonsterData();
		m_sData.ContainMonsterSkill = m_sInfo.ContainSkill;

		// 사용 속성에 따라서 이미지 찾기.
		SetImage();

		// 레벨 출력.
		if(null != m_tLv) {
			m_tLv.text = (m_sInfo.Lv + 1).ToString();
		}

		if ((bool)m_taInfo) {
			m_taInfo.AddOnFinished(EndView);
			m_taInfo.PlayForward();
			m_bFadeIn	= true;

			// 시작을 무엇.
			if(MonsterSortState.Cost == Singleton<GameManager>.Instance.MonsterSortState) {
				SetViewType(INFOSTATE.COST);
			}
			else {
				SetViewType(INFOSTATE.ELEMENT);
			}
		}
	}

	private void InitMonsterInfo()
	{
		m_sInfo			= null;
	}

	/// <summary>
	/// Keeps the current alpha so a color change does not break the running fade. For example, an
	/// alpha of 0.4 stays 0.4 with yellow RGB.
	/// </summary>
	private void SetInfoColor(Color col)
	{
		col.a = m_tInfo.color.a;
		m_tInfo.color = col;
	}

	// 뷰 타입에 따라서 텍스트 내용을 지정한다.
	private void SetViewType(INFOSTATE eState) {
		m_oControlSkill.SetActive(false);
		m_oControlDna.SetActive(false);

		if(INFOSTATE.ELEMENT == eState) {
			m_tInfo.text = string.Empty;
			if(MonsterSortState.Attack == Singleton<GameManager>.Instance.MonsterSortState) {
				// The cast truncates the value, and N0 adds group separators, so 12345.7 shows as
				// "12,345" in an English culture.
				m_tInfo.text	= string.Format("{0:N0}", (int)m_sData.Attack);
			}
			else if(MonsterSortState.Defense == Singleton<GameManager>.Instance.MonsterSortState) {
				m_tInfo.text	= string.Format("{0:N0}", (int)m_sData.Defence);
			}
			else if(MonsterSortState.Hp == Singleton<GameManager>.Instance.MonsterSortState) {
				m_tInfo.text	= string.Format("{0:N0}", (int)m_sData.Hp);
			}
			else if(MonsterSortState.LEVEL == Singleton<GameManager>.Instance.MonsterSortState) {
				m_tInfo.text	= (m_sData.Lv + 1).ToString();
			}
			else if(MonsterSortState.DNA == Singleton<GameManager>.Instance.MonsterSortState) {
				m_oControlDna.SetActive(true);
				m_oControlDna.transform.FindChild("txtDna1").GetComponent<UILabel>().text = (null != m_sInfo) ? m_sInfo.strDnaType : m_sData.strDnaType;
			}
			else {
				m_tInfo.text = Language.Get(((null != m_sInfo) ? m_sInfo.GetMonsterData() : m_sData).GetResourceElement(), "Ui");
			}
		}
		else if(INFOSTATE.COST == eState) {
			m_tInfo.text	= string.Format("{0} {1}", Language.Get("Cost", "Ui"), m_sData.Cost);
			SetInfoColor(Color.yellow);
		}
		else if(INFOSTATE.SKILL == eState) {
			if(MONSTERTYPE.HERO == m_sData.ViewType) {
				m_tInfo.text	= Language.Get("InherentSkill", "Ui");
				SetInfoColor(Color.yellow);
			}
			else if(0 < m_sData.ContainMonsterSkill.Count) {
				m_oControlSkill.SetActive(true);

				List<NormalSkillInfo> arrSkill	= m_sData.ContainMonsterSkill;
				// Only slots Skill0 to Skill2 exist, so skills after the third are not shown.
				for(int i = 0, iMax = 3; i < iMax; ++i) {
					GameObject oSkill	= m_oControlSkill.transform.FindChild(string.Format("Skill{0}",i)).gameObject;

					// 스킬정보가 있을때.
					if(arrSkill.Count > i && MONSTERTYPE.HERO != m_sData.ViewType) {
						oSkill.SetActive(true);

						NormalSkillInfo sInfo	= arrSkill[i];
				 		oSkill.GetComponent<UI2DSprite>().sprite2D = DataManager.Instance.GetNormalSkill(sInfo.Skill.ToString());
					}
					else {
						oSkill.SetActive(false);
					}
				}

				m_tInfo.text = string.Empty;
			}
			else {
				m_tInfo.text = Language.Get("NoneSkill", "Ui");
				SetInfoColor(Color.white);
			}
		}

		m_eViewState = eState;
	}
	
	// TweenAlpha이벤트 종료시 이벤트.
	private void EndView()
	{
		if(true == m_bFadeIn) {
			m_bFadeIn = false;
			m_taInfo.PlayReverse();
		}
		else {
			m_bFadeIn = true;
			m_taInfo.PlayForward();

			if(INFOSTATE.ELEMENT == m_eViewState) {
				SetViewType(INFOSTATE.COST);
			}
			else if(INFOSTATE.COST == m_eViewState) {
				SetViewType(INFOSTATE.SKILL);
			}
			else if(INFOSTATE.SKILL == m_eViewState) {
				SetViewType(INFOSTATE.ELEMENT);
			}
		}
	}
	
	/// <summary>
	/// Like SetMonsterInfo, but for a hero with no MonsterInfo it builds one that holds just the
	/// DNA type and element. An existing m_sInfo is kept.
	/// </summary>
	private void SetMonsterData(MonsterData sData)
	{
		Init();

		m_sData			= sData;
		// 히어로 몬스터인데 인포가 널일때. (지도에 히어로몬스터 나타날때 사용)
		if(MONSTERTYPE.HERO == sData.ViewType && null == m_sInfo) {
			m_sInfo	= new MonsterInfo();
			m_sInfo.strDnaType	= sData.strDnaType;
			m_sInfo.strElement	= sData.TotalElement;
		}

		// 사용 속성에 따라서 이미지 찾기.
		SetImage();

		if ((bool)m_taInfo) {
			m_taInfo.AddOnFinished(EndView);
			m_taInfo.PlayForward();
			m_bFadeIn	= true;

			// 시작을 무엇.
			if(MonsterSortState.Cost == Singleton<GameManager>.Instance.MonsterSortState) {
				SetViewType(INFOSTATE.COST);
			}
			else {
				SetViewType(INFOSTATE.ELEMENT);
			}
		}
	}

	private void ViewLevel(bool bView)
	{
		m_tLv.enabled	= bView; // 레벨표시 설정용.
	}

	/// <summary>
	/// Writes to Check/Label, so that child path must exist.
	/// </summary>
	public void SetCount(int count)
	{
		m_iCount = count;
		transform.FindChild("Check").transform.FindChild("Label").GetComponent<UILabel>().text = m_iCount.ToString();
	}
}
