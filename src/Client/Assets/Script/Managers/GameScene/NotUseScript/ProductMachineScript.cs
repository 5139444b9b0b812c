/*
 * Runs one production slot for a monster deck. The slot shows the monster icon under a dark radial
 * overlay that shrinks as a timer counts toward TotalProductTime, and a highlight that flashes and
 * fades when a unit becomes ready. Other code reads and clears OnSlot to use up the ready unit.
 * Update then restarts the timer, and on completion CompleteCombine sets OnSlot back to true.
 * SetManager and the machine and monster data must be in place before Update runs with a deck,
 * since Update and TotalProductTime read all of them; timers use Time.deltaTime, so they stop
 * while timeScale is 0.
 */
using UnityEngine;

public class ProductMachineScript : MonoBehaviour {

    private const string IDLENAME = "idle";
    private const string COMBINENAME = "ing";
    private const string COMPLETENAME = "standby";

    GameManagerScript m_sManager;
    GameControlUi m_sControlUi;
    ControlBattleScript m_sBattleManager;
    GameObject m_oAnimation;
    SkeletonAnimation m_sAnimation;
    
    UI2DSprite m_sImage;
    UI2DSprite m_sFrontImage;
    UISprite m_sOnSlot;
    
    Deck m_Deck;
    ProductData m_sMachineData;
    MonsterData m_mData;

    float m_fTime;
    bool m_bStartCombine;
    /// <summary>
    /// True means a unit is ready; clearing it through OnSlot starts the next production cycle in
    /// Update.
    /// </summary>
    bool m_bOnMonsterSlot = true;
    /// <summary>
    /// Stays -1 until SetSlotIdx is called.
    /// </summary>
    int m_iSlot = -1;

    void Awake() {
        SetObject();
    }
    void Start() {
        SetSkill();
    }
    public SkeletonAnimation sAni() {
        return m_sAnimation;    
    }
    public ProductData GetProductData() {
        return m_sMachineData;
    }
    void SetObject() {
        m_bStartCombine = false;

        InitImage();
        // Lowers the slot image's local z by one unit relative to its parent.
        Vector3 vPos = m_sImage.transform.localPosition;
        vPos.z--;
        m_sImage.transform.localPosition = vPos;
    }
    void InitImage() {
        m_sImage = transform.FindChild("Slot").GetComponent<UI2DSprite>();
        m_sFrontImage = m_sImage.transform.FindChild("FrontSlot").GetComponent<UI2DSprite>();
        // Half-transparent black overlay filled radially; at fillAmount 0 nothing is drawn, and
        // Update sets it to the share of time still left.
        m_sFrontImage.color = new Color(0, 0, 0, 0.5f);
        m_sFrontImage.fillDirection = UIBasicSprite.FillDirection.Radial360;
        m_sFrontImage.fillAmount = 0;
        m_sOnSlot = transform.FindChild("OnSlot").GetComponent<UISprite>();
        // The highlight stays hidden until StartEffectCombine enables it.
        m_sOnSlot.enabled = false;
    }
    public bool OnSlot {
        get {
            return m_bOnMonsterSlot;
        }
        set {
            m_bOnMonsterSlot = value;
        }
    }
    public Deck DeckData {
        get {
            return m_Deck;
        }
        set {
            m_Deck = value;
        }
    }
    public void SetManager(GameManagerScript sManager) {
        m_sManager = sManager;
        m_sBattleManager = m_sManager.m_sControlBattle;
        m_sControlUi = m_sManager.m_sControlUi;
    }
    public void SetSlotIdx(int iIdx) {
        m_iSlot = iIdx;
    }
    /// <summary>
    /// Loads the machine prefab as a child 70 units below this slot, with sorting order -1 so it
    /// draws behind renderers at order 0. It starts track 0 at a random point between 0 and 1 so
    /// machines loaded together do not animate in step; bNon switches to the idle_off animation.
    /// </summary>
    void SetLoad(string filePath, bool bNon) {
        m_oAnimation = (GameObject)Instantiate(Resources.Load(filePath));
        m_sAnimation = m_oAnimation.GetComponent<SkeletonAnimation>();
        m_oAnimation.transform.parent = transform;
        m_oAnimation.transform.localScale = Vector3.one;
        m_oAnimation.transform.localPosition = new Vector3(0, -70, 0);
        m_sAnimation.state.GetCurrent(0).time = Random.Range(0f, 1f);
        m_sAnimation.GetComponent<MeshRenderer>().sortingOrder = -1;
        if (bNon) {
            m_sAnimation.AnimationName = "idle_off";
        }
    }
    void SetProductInfo(ProductData cData) {
        m_sMachineData = cData;
        // The prefab path comes from the machine id, e.g. Id 3 gives
        // "Common/ProductMachine/Machine3".
        SetLoad("Common/ProductMachine/Machine" + m_sMachineData.Id.ToString(), false);
    }
    void SetProductNon() {
        SetLoad("Common/ProductMachine/Machine0", true);
    }
    /// <summary>
    /// The icon and its dark overlay both use the same monster icon, so the overlay reads as a
    /// shadow over it; the highlight then flashes once.
    /// </summary>
    public void SetMonsterDeck(Deck Deck) {
        m_Deck = Deck;
        m_mData = m_Deck.GetMonsterData();
        m_sImage = transform.FindChild("Slot").GetComponent<UI2DSprite>();
        m_sFrontImage = m_sImage.transform.FindChild("FrontSlot").GetComponent<UI2DSprite>();
        m_sImage.sprite2D = Singleton<DataManager>.Instance.GetNormalMonsterIcon(m_mData.MonsterDataName, m_mData.IsBonusMonster());
        m_sFrontImage.sprite2D = Singleton<DataManager>.Instance.GetNormalMonsterIcon(m_mData.MonsterDataName, m_mData.IsBonusMonster());
        StartEffectCombine();
    }
    /// <summary>
    /// Rebuilds the skill icons under a fresh ControlSkill child. Without monster data it only
    /// removes the old container. Icons sit at y -50 and x = -30 + 30*i, so three skills land at
    /// -30, 0 and 30.
    /// </summary>
    void SetSkill() {
        Transform sControlSkill = transform.FindChild("ControlSkill");
        if (sControlSkill) {
            Destroy(sControlSkill.gameObject);
        }
        if (m_mData == null) {
            return;
        }
        GameObject pControlSkill = new GameObject();
        pControlSkill.name = "ControlSkill";
        pControlSkill.transform.parent = transform;
        pControlSkill.transform.localPosition = Vector3.zero;
        pControlSkill.transform.localScale = Vector3.one;

        Vector3 vStartPos = new Vector3(-30, -50, 0);
        for (int i = 0; i < m_mData.ContainMonsterSkill.Count; i++) {
            GameObject pSkill = Instantiate(m_sBattleManager.SkillIcon);
            NormalSkillInfo info = m_mData.ContainMonsterSkill[i];
            pSkill.GetComponent<SpriteRenderer>().sprite = Singleton<DataManager>.Instance.GetNormalSkill(info.Skill.ToString());
            pSkill.GetComponent<SpriteRenderer>().sortingOrder = 2;
            pSkill.transform.parent = pControlSkill.transform;
            pSkill.transform.localScale = Vector3.one * 100f;
            Vector3 vPos = vStartPos;
            vPos.x = vStartPos.x + 30 * i;
            pSkill.transform.localPosition = vPos;
        }
    }
    /// <summary>
    /// Clears the timer and the running flag, then goes through CompleteCombine, which marks the
    /// slot ready only when a deck is set.
    /// </summary>
    public void initCombine() {
        m_sFrontImage.fillAmount = 0;
        m_fTime = 0;
        m_bStartCombine = false;
        CompleteCombine();
    }
    /// <summary>
    /// Only false while a production timer is running.
    /// </summary>
    public bool CanCombine() {
        if (m_bStartCombine) {
            return false;
        }
        return true;
    }
    void StartCombine() {
        if (!CanCombine()) {
            return;
        }
        m_bStartCombine = true;
        m_fTime = 0;
    }
    /// <summary>
    /// Without a deck nothing changes. Otherwise the slot becomes ready, the overlay is cleared and
    /// the highlight flashes.
    /// </summary>
    void CompleteCombine() {
        if (m_Deck == null) {
            return;
        }
        m_bOnMonsterSlot = true;
        m_sFrontImage.fillAmount = 0;
        StartEffectCombine();
    }
    /// <summary>
    /// The machine's ProductTime is a percentage cut of the monster's time, e.g. machine 20 and
    /// monster 10 give 10 * 0.8 = 8 seconds. Assist E cuts a further 10% to 7.2; a machine value of
    /// 100 gives 0, so a cycle ends on the first frame with nonzero time.
    /// </summary>
    float TotalProductTime () {
        float fData = 1 - m_sMachineData.ProductTime * 0.01f;
        float fTime = m_mData.ProductTime * fData;

        if (m_sControlUi.SelectAssist == AssistType.E) {
            fTime = fTime * 0.9f;
        }
        return fTime;
    }
    /// <summary>
    /// Shows nothing when the highlight was not found, or when a manager is set and the control UI
    /// reports trouble. Otherwise it becomes opaque white, and Update fades its alpha by 2 per
    /// second, so it vanishes after 0.5 seconds.
    /// </summary>
    void StartEffectCombine() {
        if (null == m_sOnSlot) {
            return;
        }
        if (null != m_sManager && m_sControlUi.IsTrouble) {
            return;
        }
        m_sOnSlot.enabled = true;
        m_sOnSlot.color = Color.white;
    }
    void Update() {
        if (m_Deck == null) {
            return;
        }

        Color c = m_sOnSlot.color;
        c.a -= Time.deltaTime * 2;
        m_sOnSlot.color = c;

        // With no monster in battle, the overlay is full and the timer does not advance.
        if (m_sBattleManager.IsEmptyMonster) {
            m_sFrontImage.fillAmount = 1;
            return;
        }
        // At the unit cap the timer keeps counting under a full overlay. Past the total it marks
        // the slot ready but leaves the timer and running flag as they are and does not flash the
        // highlight.
        if (m_sBattleManager.IsMaxUnit) {
            m_fTime = m_fTime + Time.deltaTime;
            m_sFrontImage.fillAmount = 1;
            if (TotalProductTime() < m_fTime) {
                m_bOnMonsterSlot = true;
            }
            return;
        }
        if (m_bStartCombine) {
            m_fTime = m_fTime + Time.deltaTime;
            // The overlay shows the remaining share, e.g. total 8 and 2 seconds elapsed give 0.75.
            m_sFrontImage.fillAmount = 1 - m_fTime / TotalProductTime();

            if (TotalProductTime() < m_fTime) {
                m_sFrontImage.fillAmount = 0;
                m_fTime = 0;
                m_bStartCombine = false;
                CompleteCombine();
            }
        }
        else if (!m_bOnMonsterSlot) {
            // The ready unit was taken, so a new cycle starts with the timer at zero.
            StartCombine();
        }
        else
        {
            m_sFrontImage.fillAmount = 0;
        }
    }
}
