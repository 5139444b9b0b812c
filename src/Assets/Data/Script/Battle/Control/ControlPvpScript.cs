/*
 * Runs the enemy side of a PvP battle from the PvP user's saved deck. Start reads that user's
 * generator, level and machine data, sorts deck entries into normal and hero index lists, and
 * picks a pattern set keyed by the normal count. The NextPattern coroutine then fills the
 * per-pattern selections. SetControlBattle must run before UpdatePvp, because it wires the manager
 * and labels that UpdatePvp uses. UpdatePvp is called each frame and counts down the battle clock.
 * Once m_bComplete is set, it spawns at most one monster per frame and asks for the next pattern
 * when the normal selection is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControlPvpScript : MonoBehaviour
{
    /// <summary>
    /// Stays null until SetControlBattle runs; SetAfterObject, UpdatePvp and UpdateTime dereference
    /// it.
    /// </summary>
    GameManagerScript m_sManager = null;
    ControlBattleScript m_sControlBattle = null;

    PvpUserInfo m_pInfo = null;
    /// <summary>
    /// Hero MP pool, starting at the level's Mp. UpdatePvp truncates it to an int and stores back
    /// the remainder after each hero spawn, so the fractional part is lost.
    /// </summary>
    public float m_fPvpMp = 0;
    int m_iMaxUnit = 0;// 최대 유닛 수
    List<GameObject> ListNormalMonster = new List<GameObject>();
    /// <summary>
    /// Remaining enemy normal spawns, decremented only by CratePvpNormalMonster; at zero,
    /// IsEmptyOut blocks normal spawns and changes the hero trigger rule.
    /// </summary>
    int m_iEnemyAllOut = 10;
    /// <summary>
    /// Decremented by DelUserMonster; IsUserPvpEmptyMonster turns true at zero or below.
    /// </summary>
    int m_iUserAllOut = 10;
    UILabel m_tEnemyAllOut = null;
    UILabel m_tUserAllOut = null;
    UILabel m_tPvpTime = null;// PVP 시간
    /// <summary>
    /// Indexed by machine slot 0-5; a slot with a negative machine level stays null, and deck
    /// entries on that slot are left out of AllNormalDeck.
    /// </summary>
    public ProductData[] AllProductInfo = new ProductData[6]; //  보유중인 모든 몬스터 생성기
    UISprite m_sTimeBack = null;
    bool m_bTimeChange = false;// PVP 제한 시간이 추가됨에 따른 라벨의 변경하기 위해서 
    bool m_bEndTime = false;// PVP 제한 시간 문제 


    // Pvp 최대 시간 
    float m_fPvpLimitTime = 180f;

    // 순회 1회당 각각 1개의 유닛 
    ProductPattern m_cControlPvp = null;
    // 현재 패턴 
    PvpPattern m_sCurPattern = null;
    // 이번 패턴 시간 
    public float m_fPatternTime = 0;

    // 일반 몬스터 나간 수
    int m_iOutNormal = 0;
    // 히어로 몬스터 나간 수
    int m_iOutHero = 0;
    // 목표 히어로 몬스터 수
    int m_iTargetHero = 0;

    // 일반 몬스터 리스트 
    List<int> AllNormalDeck = new List<int>();
    // 히어로 몬스터 리스트 
    List<int> AllHeroDeck = new List<int>();

    // 이번 패턴에서 나와야할 몬스터의 수
    List<int> SelectNormalDeck = new List<int>();
    /// <summary>
    /// Both selection lists hold ListDeck indices, not deck objects; entries are removed as they
    /// spawn.
    /// </summary>
    List<int> SelectHeroDeck = new List<int>();

    // 지연 시간 
    public float m_fDelayTime = 0;
    /// <summary>
    /// False while NextPattern is filling the selections; UpdatePvp spawns nothing until it is
    /// true.
    /// </summary>
    public bool m_bComplete = false;

    // 몬스터 품절 여부 체크 
    public bool IsUserPvpEmptyMonster
    {
        get { return 0 >= m_iUserAllOut; }
    }

    void Start()
    {
        m_pInfo = Singleton<GameManager>.Instance.PvpUser;

        // 최대 유닛 카운트 
        GeneratorData GeneratorInfo = Singleton<DataManager>.Instance.GetGeneratorInfo(m_pInfo.GeneratorLv);
        m_iMaxUnit = GeneratorInfo.iMaxUser;
        LevelData tLvData = Singleton<DataManager>.Instance.GetLevel(m_pInfo.Lv);
        m_fPvpMp = tLvData.Mp;
        for (int i = 0; i < 6; i++)
        {
            int iLv = m_pInfo.ArrMachineLv[i];
            if (0 <= iLv)
            {
                AllProductInfo[i] = Singleton<DataManager>.Instance.GetProductInfo(iLv);
            }
            else
            {
                AllProductInfo[i] = null;
            }
        }

        // 몬스터 데이터 초기화 
        PvpUserInfo stageData = Singleton<GameManager>.Instance.PvpUser;
        List<PvpDeckInfo> mListDeck = stageData.ListDeck;
        for (int i = 0; i < mListDeck.Count; i++)
        {
            PvpDeckInfo tPDInfo = mListDeck[i];
            if (MONSTERTYPE.NORMAL == tPDInfo.MonsterType)
            {
                // Product Info Set
                if (tPDInfo.Slot >= 6)
                    continue;

                if (null != AllProductInfo[tPDInfo.Slot])
                {
                    tPDInfo.mData = Singleton<DataManager>.Instance.GetMonster(tPDInfo.strDnaType, tPDInfo.m_strElement);
                    tPDInfo.pData = AllProductInfo[tPDInfo.Slot];
                    // Stores the ListDeck index, which UpdatePvp later uses to look the entry up
                    // again.
                    AllNormalDeck.Add(i);
                    // Preloads the production timer to 1000, so unless TotalProductTime exceeds
                    // that, the entry's first spawn doesn't wait for production.
                    tPDInfo.m_fTime = 1000f;
                }
            }
            else
            {
                // Every non-normal entry counts as a hero and needs no product slot.
                AllHeroDeck.Add(i);
            }
        }
        SetPvpPattern();
    }

    // Pvp 제어에 대한 데이터 기준 설정
    void SetPvpPattern()
    {
        // Outside PvP, m_cControlPvp stays null and m_bComplete stays false, so UpdatePvp never
        // reaches spawning.
        if (!Singleton<GameManager>.Instance.IsPvp) return;

        // PVP 사용자 정보 
        PvpUserInfo tUserInfo = Singleton<GameManager>.Instance.PvpUser;
        // 일반 유닛의 수 
        int iNormalCnt = AllNormalDeck.Count;
        // An empty normal deck is only logged; the lookup below still runs with key 0.
        if (iNormalCnt == 0)
        {
            D.log("PvpError");
        }
        m_cControlPvp = Singleton<DataManager>.Instance.DicPvpPattern[iNormalCnt];

        // 출현할 패턴에 대한 패턴을 결정할 수 있도록 알고리즘 작성 
        m_cControlPvp.SelectPattern();
        // bInit true makes NextPattern use the current pattern instead of advancing first.
        StartCoroutine(NextPattern(true));
    }

    #region 객체 생성에 대한 처리 부분 

    // User 측에 생성된 몬스터 수를 체크 
    void SetUserMonsterCnt()
    {
        m_tUserAllOut.text = m_iUserAllOut.ToString();
    }

    // Enemy 측에 생성될 몬스터 수를 체크 
    void SetEnemyMonsterCnt()
    {
        m_tEnemyAllOut.text = m_iEnemyAllOut.ToString();
    }

    // 풀 생성 이후 셋팅 할 경우
    void SetAfterObject()
    {
        m_tUserAllOut = ConstData.GetChildTransform(m_sManager.transform, "txtPvpCntMy").GetComponent<UILabel>();
        m_tEnemyAllOut = ConstData.GetChildTransform(m_sManager.transform, "txtPvpCntEnemy").GetComponent<UILabel>();

        // When the sample stage isn't cleared, the counters are hidden and the time label and
        // background are never looked up.
        if (!Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            m_tUserAllOut.gameObject.SetActive(false);
            m_tEnemyAllOut.gameObject.SetActive(false);
            return;
        }
        Transform mTime = ConstData.GetChildTransform(m_sManager.transform, "txtTime");
        if (null == mTime)
        {
            m_tUserAllOut.gameObject.SetActive(false);
            m_tEnemyAllOut.gameObject.SetActive(false);
            return;
        }

        m_tPvpTime = mTime.gameObject.GetComponent<UILabel>();

        m_sTimeBack = ConstData.GetChildTransform(m_sManager.transform, "TimeBack").GetComponent<UISprite>();

        Transform elemental = ConstData.GetChildTransform(m_sManager.transform, "ShowElemental").transform;
        Transform bonus = ConstData.GetChildTransform(m_sManager.transform, "BonusBack").transform;
        // In PvP the counters are shown and the reward element and bonus widgets are hidden.
        if (Singleton<GameManager>.Instance.IsPvp)
        {
            SetUserMonsterCnt();
            SetEnemyMonsterCnt();

            // 보상 속성 보이지 않게 
            elemental.gameObject.SetActive(false);
            bonus.gameObject.SetActive(false);
        }
        else
        {
            m_tUserAllOut.gameObject.SetActive(false);
            m_tEnemyAllOut.gameObject.SetActive(false);
        }
    }

    public void SetControlBattle(ControlBattleScript sControl)
    {
        m_sControlBattle = sControl;
        m_sManager = m_sControlBattle.m_sManager;
        SetAfterObject();
    }

    public void DelUserMonster()
    {
        if (!Singleton<GameManager>.Instance.IsPvp) return;

        m_iUserAllOut--;
        // The label pops to scale 3, and UpdateText shrinks it back to 1 at 10 units per second,
        // so the pop lasts 0.2 s.
        m_tUserAllOut.transform.localScale = Vector3.one * 3;

        // 몬스터 수 갱신 
        SetUserMonsterCnt();
    }

    public bool IsMaxUnit
    {
        // Counts only normal monsters made here that haven't been removed through
        // DelNormalMonster.
        get { return m_iMaxUnit <= ListNormalMonster.Count; }
    }

    // Pvp 소환 가능 수 체크 
    bool IsEmptyOut
    {
        get { return 0 >= m_iEnemyAllOut; }
    }

    // Pvp 시간 종료 체크 
    bool IsTimeOut
    {
        get { return 0 >= m_fPvpLimitTime; }
    }

    /// <summary>
    /// 몬스터 패턴에 대한 변환 처리 부분 
    /// </summary>
    IEnumerator NextPattern(bool bInit = false)
    {
        // Cleared first so UpdatePvp doesn't spawn from half-filled selections.
        m_bComplete = false;

        m_iOutNormal = 0;
        m_iOutHero = 0;
        m_fPatternTime = 0;
        if (!bInit)
        {
            // 다음 패턴이 되도록 
            m_cControlPvp.AddPattern();
        }

        m_sCurPattern = m_cControlPvp.GetCurrent();
        SelectNormalDeck.Clear();
        SelectHeroDeck.Clear();
        // 일반 몬스터 설정 
        if (0 < m_sCurPattern.Normal && m_sCurPattern.Normal <= AllNormalDeck.Count)
        {
            // Picks at random and retries on duplicates, yielding after every try. Choosing 3 of 5
            // entries therefore takes at least 3 frames.
            while (SelectNormalDeck.Count < m_sCurPattern.Normal)
            {
                int iSelect = Random.Range(0, AllNormalDeck.Count);
                int iDeck = AllNormalDeck[iSelect];

                if (!SelectNormalDeck.Contains(iDeck))
                {
                    SelectNormalDeck.Add(iDeck);
                }
                yield return null;
            }
        }
        // 히어로 몬스터 설정 
        int iTempHero = m_sCurPattern.Hero;
        if (iTempHero > m_iTargetHero)
        {
            m_iTargetHero = iTempHero;
        }

        // Heroes are reselected every pattern, including ones already on the field; UpdatePvp
        // skips those through OnHero.
        if (0 < m_iTargetHero)
        {
            int iHero = m_iTargetHero;
            // Capped at the hero deck size so the distinct-pick loop can end. For example, a
            // target of 4 with 2 heroes selects 2, and an empty hero deck selects none.
            if (AllHeroDeck.Count <= iHero)
            {
                iHero = AllHeroDeck.Count;
            }

            while (SelectHeroDeck.Count < iHero)
            {
                int iSelect = Random.Range(0, AllHeroDeck.Count);
                int iDeck = AllHeroDeck[iSelect];

                if (!SelectHeroDeck.Contains(iDeck))
                {
                    SelectHeroDeck.Add(iDeck);
                }
                yield return null;
            }
        }
        m_bComplete = true;

        yield return null;
    }

    /// <summary>
    /// Pvp에 대한 처리 함수 
    /// </summary>
    public void UpdatePvp()
    {
        // Once the portal is destroyed or time runs out, nothing updates, including the clock.
        if (m_sManager.IsDestoryPortal) return;
        if (IsTimeOut) return;

        int iPvpMp = (int)m_fPvpMp;

        // TimeChk 
        UpdateTime();
        // TextUpdate
        UpdateText();

        // The clock and label scaling run even while a pattern is still being selected.
        if (!m_bComplete) return;

        // Each spawn sets a 0.3 s delay; pattern time only builds up after that delay has passed.
        m_fDelayTime -= Time.deltaTime;
        if (0 < m_fDelayTime) return;

        m_fPatternTime += Time.deltaTime;
        // The pattern's Time is a wait before any spawning in that pattern begins.
        if (m_sCurPattern.Time > m_fPatternTime) return;

        PvpUserInfo stageData = Singleton<GameManager>.Instance.PvpUser;
        List<PvpDeckInfo> mListDeck = stageData.ListDeck;
        for (int i = 0; i < SelectNormalDeck.Count; i++)
        {
            int iIndex = SelectNormalDeck[i];
            PvpDeckInfo pData = mListDeck[iIndex];
            // Only selected normal entries advance their production timer, and only on frames that
            // get past the gates above.
            pData.m_fTime += Time.deltaTime;
            if (pData.TotalProductTime() < pData.m_fTime)
            {
                // 몬스터 최대수 체크 
                if (IsEmptyOut)
                    continue;

                m_fDelayTime = 0.3f;
                pData.m_fTime = 0;
                // Monster Create 
                CratePvpNormalMonster(pData);

                // Removes by value, the ListDeck index; the immediate return keeps the changed
                // list from disturbing the loop.
                SelectNormalDeck.Remove(iIndex);
                return;
            }
        }

        for (int i = 0; i < SelectHeroDeck.Count; i++)
        {
            int iIndex = SelectHeroDeck[i];
            PvpDeckInfo pData = mListDeck[iIndex];
            MonsterData MonsterHeroInfo = Singleton<DataManager>.Instance.GetHeroMonster(pData.strDnaType, pData.m_strElement);

            // A hero whose OnHero is set is already on the field and is skipped.
            if (null == pData.OnHero)
            {
                int mp = MonsterHeroInfo.BaseMp;
                // The comparison is strict, so a pool of exactly BaseMp is not enough: a pool of
                // 50 can't spawn a 50-MP hero.
                if (mp < iPvpMp)
                {
                    HeroSkillData SkillTime = Singleton<DataManager>.Instance.GetHeroSkill(MonsterHeroInfo.HeroActiveSkill);

                    // Heroes whose skill is active at start wait for the user side to have enough
                    // monsters. That is at least one once enemy spawns run out, otherwise a fresh
                    // random 3 to 5 each frame, since the int Random.Range upper bound is
                    // exclusive.
                    if (SkillTime.IsStartActive)
                    {
                        if (IsEmptyOut)
                        {
                            if (1 > m_sControlBattle.ListUserMonsters.Count)
                                continue;
                        }
                        else
                        {
                            int iEmptyTrigg = Random.Range(3, 6);
                            if (iEmptyTrigg > m_sControlBattle.ListUserMonsters.Count)
                                continue;
                        }
                    }
                    m_fDelayTime = 0.3f;
                    // Monster Create 
                    CreatePvpHeroMonster(pData);

                    // Subtracts from the truncated pool; for example, 52.7 MP and a BaseMp of 30
                    // leave 22.
                    iPvpMp -= mp;
                    m_fPvpMp = iPvpMp;
                    SelectHeroDeck.Remove(iIndex);
                    return;
                }
            }
        }
		// 패턴이 횟수만큼 모두 나왔음을 체크 
		// 다음 패턴 붙여주기 
        if (0 == SelectNormalDeck.Count)
        {
            StartCoroutine(NextPattern(false));
        }

        // 승리 및 패배 처리 부분 
        if (IsEnd())
        {
            m_sControlBattle.GameEndState(true, m_sControlBattle.GetEnemyPortal());
        }

    }

    public bool IsEnd()
    {
        if (!IsEmptyOut)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// PvP에 대한 텍스트 처리 부분 
    /// </summary>
    void UpdateText()
    {
        float fSpeed = 10f;

        Vector3 vTemp = m_tUserAllOut.transform.localScale;
        m_tUserAllOut.transform.localScale = Vector3.MoveTowards(vTemp, Vector3.one, Time.deltaTime * fSpeed);
        vTemp = m_tEnemyAllOut.transform.localScale;
        m_tEnemyAllOut.transform.localScale = Vector3.MoveTowards(vTemp, Vector3.one, Time.deltaTime * fSpeed);
    }

    /// <summary>
    /// 시간 설정에 대한 부분 
    /// </summary>
    void UpdateTime()
    {
        if (m_bEndTime)
            return;

        m_fPvpLimitTime -= Time.deltaTime;
        // m_bEndTime makes StartResult(false) fire only once at expiry.
        if (0 > m_fPvpLimitTime)
        {
            m_fPvpLimitTime = 0;
            m_bEndTime = true;
            m_sManager.StartResult(false);
        }

        // Under 10 s, hundredths are added and seconds are rounded by the format: 7.25 shows as
        // 00:07:25.
        if (10f > m_fPvpLimitTime)
        {
            m_tPvpTime.text = string.Format("{0:00}:{1:00}:{2:00}",
                                            (int)(m_fPvpLimitTime / 60),
                                             m_fPvpLimitTime % 60,
                                            (m_fPvpLimitTime * 100) % 100);
            // The style change is applied once, on the first frame under 10 s.
            if (!m_bTimeChange)
            {
                m_tPvpTime.fontSize = 45;
                m_tPvpTime.color = Color.green;
                m_bTimeChange = true;
                m_sTimeBack.enabled = false;
            }
        }
        else
        {
            // Shows minutes and seconds; 125 s shows as 02:05.
            m_tPvpTime.text = string.Format("{0:00}:{1:00}",
                                            (int)(m_fPvpLimitTime / 60),
                                             m_fPvpLimitTime % 60);
        }

    }
    #endregion

    #region 객체 생성에 대한 부분 
    public void DelNormalMonster(GameObject oMonster)
    {
        // Objects not in the list are ignored; removing one frees a slot in the IsMaxUnit count.
        if (ListNormalMonster.Contains(oMonster))
        {
            ListNormalMonster.Remove(oMonster);
        }
    }

    /// <summary>
    /// Pvp 일반 몬스터의 생성 
    /// </summary>
    /// <param name="pData"></param>
    void CratePvpNormalMonster(PvpDeckInfo pData)
    {
        MonsterData mMonsterInfo = Singleton<DataManager>.Instance.GetMonster(pData.strDnaType, pData.m_strElement);
		mMonsterInfo.ContainMonsterSkill = pData.ContainMonsterSkill; 
        // Create Monster 
        GameObject oMonster = m_sControlBattle.CreateMonster(mMonsterInfo, true);

        // 포탈에서 등장하는 듯한 부분 
        m_sControlBattle.PortalAni(BATTLEIDENTY.ENEMY, true);
        mMonsterInfo.SetLv(pData.Lv);
        mMonsterInfo.m_strElement = pData.m_strElement;
        // Placed at a random spot inside the enemy monster container, chosen from the monster's
        // POS.
        oMonster.transform.localPosition = 
            m_sControlBattle.GetMonsterPosRnd(m_sControlBattle.m_oContainEnemyMonster, mMonsterInfo.POS);
        oMonster.transform.localScale = Vector3.one;

        mMonsterInfo.ContainMonsterSkill = pData.ContainMonsterSkill;
        BaseMonsterScript tBMScript = oMonster.GetComponent<BaseMonsterScript>();
        tBMScript.SetManager(m_sControlBattle);
        tBMScript.SetIdenty(BATTLEIDENTY.ENEMY);
        tBMScript.SetMonsterData(mMonsterInfo);
        tBMScript.SetLevel(pData.Lv);
        tBMScript.SetControlPvp(this);
        m_sControlBattle.AddMonster(oMonster, true, mMonsterInfo);
        ListNormalMonster.Add(oMonster);

        // Only normal spawns use up the enemy spawn count; hero spawns do not.
        m_iEnemyAllOut--;
        m_tEnemyAllOut.transform.localScale = Vector3.one * 3;

        // 몬스터 수 갱신 
        SetEnemyMonsterCnt();
    }

    /// <summary>
    /// Hero 몬스터 생성 처리 
    /// </summary>
    /// <param name="pData"></param>
    void CreatePvpHeroMonster(PvpDeckInfo pData)
    {
        // Create Monster 
        GameObject oMonster = m_sControlBattle.CreateHeroMonster(pData.strDnaType, pData.m_strElement, true);
        MonsterData mMonsterInfo = Singleton<DataManager>.Instance.GetHeroMonster(pData.strDnaType, pData.m_strElement);

        // 포탈에서 등장하는 듯한 부분 
        m_sControlBattle.PortalAni(BATTLEIDENTY.ENEMY, true);
        mMonsterInfo.SetLv(pData.Lv);
        // Every PvP hero gets a fixed 6 s skill time and an 8 s cooldown, overriding its data.
        mMonsterInfo.SkillTime = 6f;
        mMonsterInfo.CoolTime = 8f;
        mMonsterInfo.m_strElement = pData.m_strElement;
        oMonster.transform.localPosition = 
            m_sControlBattle.GetMonsterPosRnd(m_sControlBattle.m_oContainEnemyMonster, mMonsterInfo.POS);
        oMonster.transform.localScale = Vector3.one;

        BaseMonsterScript tBMScript = oMonster.GetComponent<BaseMonsterScript>();
        tBMScript.SetManager(m_sControlBattle);
        tBMScript.SetIdenty(BATTLEIDENTY.ENEMY);
        tBMScript.SetMonsterData(mMonsterInfo);
        tBMScript.SetLevel(pData.Lv);
        tBMScript.SetControlPvp(this);
        m_sControlBattle.AddMonster(oMonster, true, mMonsterInfo);
        // Marks the hero as on the field, so UpdatePvp won't spawn it again while this is set.
        pData.OnHero = oMonster;
    }
    #endregion
}
