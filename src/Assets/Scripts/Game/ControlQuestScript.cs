/*
 * Tracks quest and tutorial progress for the main menu and answers quest checks with small integer
 * codes. Counters are stored in PlayerPrefs so they survive restarts, while one-off events are
 * held in public bool flags that other code sets. InitData clears most of this state and records
 * the current ViewStage as the baseline for the stage-clear checks. Check methods read menu state,
 * the scene hierarchy under the menu manager, and GameManager data; most completion checks that
 * pass show a completion popup and return 1, and return 0 otherwise. Awake must run first, then
 * SetMenuManager, before any check that touches m_sManager, MenuData or NetData.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlQuestScript : MonoBehaviour
{
    /// <summary>
    /// These stay null until SetMenuManager is called; m_sUserInfo and m_sGameData are filled in
    /// Awake.
    /// </summary>
    protected MainMenuManagerScript m_sManager;
    protected MenuDataScript        MenuData;
    protected NetDataScript         NetData;
    protected ControlUserInfo       m_sUserInfo;
    protected GameData              m_sGameData;
    #region Quest Data
    /// <summary>
    /// Prefab loaded once in Awake; CreateCompleteMessage makes a new instance of it each time.
    /// </summary>
    GameObject CompleteMessage;

    /// <summary>
    /// Event flags that the completion checks below read. InitData clears all of them except
    /// m_bWoolpeeInGame.
    /// </summary>
    public bool m_bWoolpeeInGame;
    public bool m_bMonsterGrowthup;
    public bool bAddHelper;
    public bool bSell;
    public bool m_bAddMonsterInven;
    public bool m_bAddDnaInven;
    public bool m_bEventStageClear;
    public bool m_bGet_ANDna;
    public bool m_bGetSkillDna;
    #endregion
    void Awake()
    {
        CompleteMessage = (GameObject)Resources.Load("MainUi/QuestCompleteMessage");
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame; 
    }

    #region Quest PlayerPref
    /// <summary>
    /// Each property reads or writes a PlayerPrefs key of the same name, returning 0 when the key
    /// is missing. QuestCurretStage holds the ViewStage baseline that the CompleteStage checks
    /// subtract from.
    /// </summary>
    public int QuestCurretStage
    {
        get { return PlayerPrefs.GetInt("QuestCurretStage",0); }
        set { PlayerPrefs.SetInt("QuestCurretStage", value); }
    }

    public int QuestResearchMonsterCount
    {
        get { return PlayerPrefs.GetInt("QuestResearchMonsterCount",0); }
        set { PlayerPrefs.SetInt("QuestResearchMonsterCount", value); }
    }

    public int QuestFriendGacha
    {
        get { return PlayerPrefs.GetInt("QuestFriendGacha", 0); }
        set { PlayerPrefs.SetInt("QuestFriendGacha", value); }
    }

    public int QuestResearch2Star
    {
        get { return PlayerPrefs.GetInt("QuestResearch2Star", 0); }
        set { PlayerPrefs.SetInt("QuestResearch2Star", value); }
    }

    public int QuestResearch4Star
    {
        get { return PlayerPrefs.GetInt("QuestResearch4Star", 0); }
        set { PlayerPrefs.SetInt("QuestResearch4Star", value); }
    }

    public int QuestNewStageClear
    {
        get { return PlayerPrefs.GetInt("QuestNewStageClear", 0); }
        set { PlayerPrefs.SetInt("QuestNewStageClear", value); }
    }

    public int QuestDna34GachaCount
    {
        get { return PlayerPrefs.GetInt("QuestDna34GachaCount", 0); }
        set { PlayerPrefs.SetInt("QuestDna34GachaCount", value); }
    }

    public int QuestResearchJoin
    {
        get { return PlayerPrefs.GetInt("QuestResearchJoin", 0); }
        set { PlayerPrefs.SetInt("QuestResearchJoin", value); }
    }

    public int QuestGetSkillDna
    {
        get { return PlayerPrefs.GetInt("QuestGetSkillDna", 0); }
        set { PlayerPrefs.SetInt("QuestGetSkillDna", value); }
    }

    public int QuestPvpStreakWin
    {
        get { return PlayerPrefs.GetInt("QuestPvpStreakWin", 0); }
        set { PlayerPrefs.SetInt("QuestPvpStreakWin", value); }
    }

    #endregion

    /// <summary>
    /// Shows the completion popup: plays the sound, parents a new instance under the menu manager,
    /// plays the "Complete" animation once, and fills the label with the current quest's short
    /// guide text. m_sManager must already be set by SetMenuManager.
    /// </summary>
    public void CreateCompleteMessage()
    {
        Singleton<SoundManager>.Instance.Play(SFXINDEX.QuestCompleteMessage, false);

        GameObject go = Instantiate(CompleteMessage) as GameObject;

        go.transform.parent = m_sManager.transform;
        go.transform.localPosition = new Vector3(-570, 230, 0);
        go.transform.localScale = new Vector3(-1, 1, 1);

        go.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"Complete",false);

        Singleton<DataManager>.Instance.SetChildFont(go.transform);

        QuestData data = Singleton<DataManager>.Instance.GetQuest(Singleton<GameManager>.Instance.QuestId);

        UILabel label = go.transform.FindChild("Control").transform.FindChild("txtMessage").GetComponent<UILabel>();
        // The "\\n" literal is a backslash followed by n, so escaped line breaks in the localized
        // text become real newlines.
        label.text = Language.Get(data.QuestShortGuide, "Quest").Replace("\\n", "\n");

        // The popup destroys itself after 2 seconds, so repeated completions do not pile up.
        Destroy(go ,2 );
    }

    /// <summary>
    /// Caches the manager's MenuData and NetData, which most checks read; derived classes can
    /// override this.
    /// </summary>
    public virtual void SetMenuManager( MainMenuManagerScript sManager )
    {
        m_sManager  = sManager;
      
        MenuData    = sManager.MenuData;
        NetData     = sManager.NetData;
    }

    void Update () 
    {
    }

    /// <summary>
    /// Resets the quest counters and flags and snapshots the current ViewStage. Example: ViewStage
    /// is 12 at init and later 15, so the difference is 3; CompleteStage3 passes because 2 &lt; 3.
    /// </summary>
    public void InitData()
    {
        QuestCurretStage        = m_sGameData.ViewStage;
        QuestResearchMonsterCount = 0;
        QuestFriendGacha        = 0;
        QuestResearch2Star      = 0;
        QuestResearch4Star      = 0;
        QuestNewStageClear      = 0;
        QuestDna34GachaCount    = 0;
        QuestResearchJoin       = 0;
        QuestGetSkillDna        = 0;

        m_bMonsterGrowthup      = false;
        bSell                   = false;
        bAddHelper              = false;
        m_bAddMonsterInven      = false;
        m_bAddDnaInven          = false;
        m_bEventStageClear      = false;
        m_bGet_ANDna            = false;
        m_bGetSkillDna          = false;

        QuestPvpStreakWin       = 0;
    }

    Transform GetTeamEmptySlot()
    {
        return null;
    }

    #region QUEST_CHECK_FUNCTION
    /// <summary>
    /// Returns 1 only when the menu is in the Main state and PanelMain reports its sub panel open.
    /// </summary>
    public int SubOpen()
    {
        if( false == MenuData.IsState(STATE.Main) )
            return 0;

        PanelMainScript sPanelMain = ConstData.GetChildTransform(m_sManager.transform, "PanelMain").GetComponent<PanelMainScript>();

        if( sPanelMain.IsSubOpen )
            return 1;
        return 0;
    }

    /// <summary>
    /// Returns 0 instead of failing when SetMenuManager has not run yet.
    /// </summary>
    public int CntDnaSlot()
    {
        if( null == MenuData )
            return 0;

        return MenuData.ListResearchDna.Count;
    }

    /// <summary>
    /// Re-takes the stage baseline mid-quest; the return value is always 0.
    /// </summary>
    public int SetStage()
    {
        QuestCurretStage = m_sGameData.ViewStage;

        return 0;
    }

    /// <summary>
    /// Returns 1 when at least one monster material is selected.
    /// </summary>
    public int GetMonsterMaterialCnt()
    {
        if( 0 < MenuData.ListMonsterMaterial.Count  )
            return 1;

        return 0;
    }

    public int SelectHelper()
    {
        if( Singleton<GameManager>.Instance.SelectHelper == null )
            return 0;

        return 1;
    }
    
    public int MonsterSellCnt()
    {
        return MenuData.ListMonsterSell.Count;
    }
    
    /// <summary>
    /// Returns 2 when an upgrade target and at least one material are selected, 1 for a target
    /// alone, and 0 for neither.
    /// </summary>
    public int  IsMonsterUpgrade()
    {
        if( null != MenuData.DeckUpgradeMonster && 0 < MenuData.ListMonsterMaterial.Count )
            return 2;
        else if( null != MenuData.DeckUpgradeMonster )
            return 1;

        return 0;
    }

    /// <summary>
    /// Each of these four helpers returns 1 when the player owns any DNA of that star group and 0
    /// when the group is empty.
    /// </summary>
    int NoneDna1Star()
    {
        List<DnaInfo> ListDna   = Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.STAR1);
        
        if( 0 < ListDna.Count )
            return 1;
       
        return 0;
    }

    int NoneDna2Star()
    {
        List<DnaInfo> ListDna   = Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.STAR2);

        if( 0 < ListDna.Count )
            return 1;

        return 0;
    }

    int NoneDna3Star()
    {
        List<DnaInfo> ListDna   = Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.STAR3);

        if( 0 < ListDna.Count )
            return 1;

        return 0;
    }

    int NoneDna4Star()
    {
        List<DnaInfo> ListDna   = Singleton<GameManager>.Instance.GetDnaGroup(DNAGROUP.STAR4);

        if( 0 < ListDna.Count )
            return 1;

        return 0;
    }

    /// <summary>
    /// Returns 1 in the picture book when the monster shown has DNA type "CC" and base element W.
    /// </summary>
    public int IsWoolpeeInfo()
    {
        MonsterData sData       = MenuData.InfoMonsterData;
        
        if( true == MenuData.IsState(STATE.PictureBook) && "CC" == sData.strDnaType && ELEMENT.W == sData.BaseElement  )
            return 1;

        return 0;
    }

    public int IsDeckScene()
    {
        if( true == MenuData.IsState(STATE.Deck) )
            return 1;

        return 0;
    }

    /// <summary>
    /// Scans Slot6 to Slot8 of the selected deck. A matching HERO monster returns 10 at once.
    /// Otherwise each occupied slot raises ret from 2. Example: Slot6 and Slot8 are occupied by
    /// other monsters, so ret is 4. All three empty returns 0.
    /// </summary>
    public int IsDeckWoolpee()
    {
        int cnt                 = -1;
        int ret                 = 2;

        Transform sPanelDeck    = ConstData.GetChildTransform(m_sManager.transform, "PanelDeck");
        Transform sDeck         = ConstData.GetChildTransform(sPanelDeck, "Dn"+Singleton<GameManager>.Instance.SelectDeck);

        for( int i = 0; i < 3; ++i )
        {
            GameObject goSlot   = ConstData.GetChildTransform(sDeck,"Slot"+(i+6)).gameObject;
            Transform sOnSlot   = ConstData.GetChildTransform(goSlot.transform, "OnSlot");

            if( null != sOnSlot )
            {
                MonsterInfo sInfo       = sOnSlot.FindChild("Icon").GetComponent<MonsterInfoSlotScript>().Info;
                MonsterData sData       = sInfo.GetMonsterData();

                if( "CC" == sData.strDnaType && ELEMENT.W == sData.BaseElement && MONSTERTYPE.HERO == sData.ViewType )
                    return 10;

                cnt = i;
                ++ret;
            }
        }
        
        // ret above 2 means at least one slot was occupied.
        if( 2 < ret )
            return ret;

        if( -1 != cnt )
            return cnt;

        return 0;
    }

    /// <summary>
    /// The three IsMachineUpgrade checks read product slots 0, 1 and 2. Each returns 1 when that
    /// product exists and its Id is below 1. A null product returns 0.
    /// </summary>
    public int IsMachineUpgrade1()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(0);

        if (product != null && 1 > product.Id)
        {
            return 1;
        }
        return 0;
    }

    public int IsMachineUpgrade2()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(1);

        if (product != null && 1 > product.Id)
        {
            return 1;
        }
        return 0;
    }

    public int IsMachineUpgrade3()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(2);

        if (product != null && 1 > product.Id)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Finds a "LockMachine" node under the manager and returns the number in its parent's name.
    /// For example, a parent named "Machine2" gives 2. Returns -1 when no such node exists;
    /// int.Parse throws if the remainder is not numeric.
    /// </summary>
    public int IsUnLockMachine()
    {
        Transform sTarget    = ConstData.GetChildTransform( m_sManager.transform, "LockMachine" );
        
        if( null != sTarget )
        {
            int nIndex      = int.Parse( sTarget.parent.name.Replace("Machine",string.Empty) );

            return nIndex;
        }
        return -1;
    }

    #region Buy Check
    /// <summary>
    /// When the selected stage differs from the viewed stage, returns 1 in StageSelect and 2 in
    /// Deck; in every other case it returns -1.
    /// </summary>
    public int IsReGameReady()
    {
        if( m_sGameData.SelectStage != m_sGameData.ViewStage )
        {
            if( MenuData.IsState(STATE.StageSelect) )
                return 1;
            else if(MenuData.IsState(STATE.Deck))
                return 2;
        }

        return -1;
    }
    
    /// <summary>
    /// Returns the index (0 to 2) of the first Team4 slot without an "OnSlot" child. Returns -1
    /// when all three are filled or Team4 is not found.
    /// </summary>
    public int IsPvpSetting()
    {
        Transform sPanelMonsterTeam     = ConstData.GetChildTransform(m_sManager.transform, "PanelMonsterTeam");
        Transform sTeam                 = ConstData.GetChildTransform(sPanelMonsterTeam, "Team4");
        
        if( null != sTeam )
        {
            for( int i = 0; i < 3; ++i )
            {
                GameObject goSlot   = ConstData.GetChildTransform(sTeam,"Slot"+i).gameObject;
                Transform sOnSlot   = ConstData.GetChildTransform(goSlot.transform, "OnSlot");

                if( null == sOnSlot )
                    return i;
            }
        }
    
        return -1;
    }
    #endregion
    #region Complete Check
    /// <summary>
    /// The friend-gacha checks pass at counts above 0, 2 and 9, that is, 1, 3 and 10 or more.
    /// </summary>
    public int FriendGacha()
    {
        if( 0 < QuestFriendGacha )
        {
            CreateCompleteMessage();
            return 1;          
        }
        return 0;
    }

    public int FriendGacha3()
    {
        if (2 < QuestFriendGacha)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int FriendGacha10()
    {
        if (9 < QuestFriendGacha)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Passes when any hero's level is above 8, so level 9 or higher. HeroLv15 uses above 13, and
    /// HeroLv20 uses above 18.
    /// </summary>
    public int HeroLv10()
    {
        List<MonsterInfo> ListHero  = Singleton<GameManager>.Instance.GetMonsterGroup(MONSTERGROUP.HERO);

        for( int i = 0; i < ListHero.Count; ++i )
        {
            MonsterInfo sInfo   = ListHero[i];
            
            if( 8 < sInfo.Lv )
            {
                CreateCompleteMessage();
                return 1;
            }
        }

        return 0;
    }

    public int HeroLv15()
    {
        List<MonsterInfo> ListHero  = Singleton<GameManager>.Instance.GetMonsterGroup(MONSTERGROUP.HERO);

        for( int i = 0; i < ListHero.Count; ++i )
        {
            MonsterInfo sInfo   = ListHero[i];

            if( 13 < sInfo.Lv )
            {
                CreateCompleteMessage();
                return 1;
            }
        }

        return 0;
    }

    public int HeroLv20()
    {
        List<MonsterInfo> ListHero  = Singleton<GameManager>.Instance.GetMonsterGroup(MONSTERGROUP.HERO);

        for( int i = 0; i < ListHero.Count; ++i )
        {
            MonsterInfo sInfo   = ListHero[i];

            if( 18 < sInfo.Lv )
            {
                CreateCompleteMessage();
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Walks Team0 to Team3 and Slot0 to Slot2, stopping at the first slot with an "EmptySlot"
    /// child. It compares that team with SelectDeck: 2 if the team is earlier, 1 if it is the same
    /// team, 3 if it is later. Example: SelectDeck 1 with the first gap in Team0 returns 2. With no
    /// gaps it returns -1.
    /// </summary>
    public int IsAllDeckSetting()
    {
        int Deck                    = Singleton<GameManager>.Instance.SelectDeck;
        Transform sPanelMonsterTeam = ConstData.GetChildTransform(m_sManager.transform, "PanelMonsterTeam");

        for( int i = 0; i < 4; ++i )
        {
            Transform sTeam         = ConstData.GetChildTransform(sPanelMonsterTeam, "Team"+i);
            
            for( int j = 0; j < 3; ++j )
            {
                Transform Slot      = ConstData.GetChildTransform(sTeam, "Slot" + j);
                Transform EmptySlot = ConstData.GetChildTransform(Slot,"EmptySlot");

                if( null != EmptySlot )
                {
                    if( Deck > i )
                        return 2;
                    else if( Deck == i )
                        return 1;
                    else if( Deck < i )
                        return 3;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Passes at ViewStage 30 or more (IsStage40 at 40 or more); neither check shows a popup.
    /// </summary>
    public int IsStage30()
    {
        int CompleteStageCnt = m_sGameData.ViewStage;

        if( 29 < CompleteStageCnt )
            return 1;

        return 0;
    }

    public int IsStage40()
    {
        int CompleteStageCnt = m_sGameData.ViewStage;

        if( 39 < CompleteStageCnt )
            return 1;

        return 0;
    }

    /// <summary>
    /// Inclusive threshold: exactly 200 hearts passes.
    /// </summary>
    public int IsHeart200()
    {
        if( 200 <= m_sUserInfo.HEART )
            return 1;

        return 0;
    }

    /// <summary>
    /// Looks up the hero for the menu's current DNA and element choice. A missing hero returns 0.
    /// </summary>
    public int IsBonusWoolpeeSelect()
    {
        string DnaType              = MenuData.GetDnaType();
        string Element              = MenuData.GetElementType();

        MonsterData Data            = Singleton<DataManager>.Instance.GetHeroMonster(DnaType, Element);

        if( null != Data && "CC" == Data.strDnaType && ELEMENT.W == Data.BaseElement )
            return 1;

        return 0;
    }

    /// <summary>
    /// A win increments the stored streak and a loss resets it to 0, so the PvpVictory checks
    /// measure consecutive wins. Example: the sequence win, win, loss, win leaves 1.
    /// </summary>
    public void PvpStreakWin( bool bWin )
    {
        if( true == bWin )
            QuestPvpStreakWin++;
        else
            QuestPvpStreakWin = 0;
    }

    /// <summary>
    /// Requires a finished research whose result is 1-star, has base element T and has base DNA B.
    /// </summary>
    public int ResearchDragonTree()
    {
        if( true == NetData.IsState(NetState.ResearchComplete) 
            && 1 == MenuData.ResearchMonsterData.GetGradeCount() 
            && ELEMENT.T == MenuData.ResearchMonsterData.BaseElement 
            && DNA.B == MenuData.ResearchMonsterData.BaseDna)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// The ResearchMonsterNStar checks require NetData to be in ResearchComplete and the result's
    /// grade count to equal N.
    /// </summary>
    public int ResearchMonster1Star()
    {
        if( true == NetData.IsState(NetState.ResearchComplete) && 1 == MenuData.ResearchMonsterData.GetGradeCount() )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int ResearchMonster2Star()
    {
        if( true == NetData.IsState(NetState.ResearchComplete) && 2 == MenuData.ResearchMonsterData.GetGradeCount() )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int ResearchMonster3Star()
    {
        if (true == NetData.IsState(NetState.ResearchComplete) && 3 == MenuData.ResearchMonsterData.GetGradeCount())
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int ResearchMonster4Star()
    {
        if( true == NetData.IsState(NetState.ResearchComplete) && 4 == MenuData.ResearchMonsterData.GetGradeCount() )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Each call made during a finished 2-star research either completes or increments the counter.
    /// Starting from 0, the first call stores 1, the second stores 2, and the third passes because
    /// 1 &lt; 2.
    /// </summary>
    public int ResearchMonsterCount2()
    {
        if( true == NetData.IsState(NetState.ResearchComplete) 
            && 2 == MenuData.ResearchMonsterData.GetGradeCount() )
        {
            if( 1 < QuestResearchMonsterCount )
            {
                CreateCompleteMessage();
                return 1;
            }
            else
                QuestResearchMonsterCount++;
        }

        return 0;

    }

    /// <summary>
    /// Reads the 4-star research counter without changing it; the counter must exceed 4.
    /// </summary>
    public int ResearchMonster4StarCount5()
    {
        if (true == NetData.IsState(NetState.ResearchComplete) && 4 == MenuData.ResearchMonsterData.GetGradeCount() && 4 < QuestResearch4Star )
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Passes when the current deck holds at least as many monsters as HaveProductCnt returns.
    /// </summary>
    public int CompleteMonsterSet()
    {
        DeckInfo info = Singleton<GameManager>.Instance.CurrentDeck;

        if( Singleton<GameManager>.Instance.HaveProductCnt() <= info.MonsterDeckCnt )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// The CompleteStage checks compare the stages gained since the InitData or SetStage baseline.
    /// The thresholds are above 0, 1, 2, 4 and 9.
    /// </summary>
    public int CompleteStage()
    {
        if (0 < m_sGameData.ViewStage - QuestCurretStage)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompleteStage2()
    {
        if (1 < m_sGameData.ViewStage - QuestCurretStage)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompleteStage3()
    {
        if( 2 < m_sGameData.ViewStage - QuestCurretStage )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteStage5()
    {
        if( 4 < m_sGameData.ViewStage - QuestCurretStage )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;       
    }

    public int CompleteStage10()
    {
        if (9 < m_sGameData.ViewStage - QuestCurretStage)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }
    
    /// <summary>
    /// The streak must be above 0, 2, 4, 6 or 9 for PvpVictory, 3, 5, 7 and 10 respectively.
    /// </summary>
    public int PvpVictory()
    {
        if( 0 < QuestPvpStreakWin )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int PvpVictory3()
    {
        if( 2 < QuestPvpStreakWin )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int PvpVictory5()
    {
        if( 4 < QuestPvpStreakWin )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int PvpVictory7()
    {
        if( 6 < QuestPvpStreakWin )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int PvpVictory10()
    {
        if( 9 < QuestPvpStreakWin )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }
   
    public int CompleteAddDnaInven()
    {
        if( m_bAddDnaInven )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteAddMonsterInven()
    {
        if( m_bAddMonsterInven )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Passes after 5 or more DNA gachas of the counted kind.
    /// </summary>
    public int CompleteDnaGacha34()
    {
        if( 4 < QuestDna34GachaCount )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteSell()
    {
        if( true == bSell )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// For each of the four decks, counts the deck entries whose Slot is 0, 1 or 2. Any deck with
    /// fewer than 3 such entries returns 0. Example: entries only on slots 0 and 2 give 2, so the
    /// check fails. The popup appears only after all four decks pass.
    /// </summary>
    public int CompleteAllDeckSetting()
    {
        for( int i = 0; i < 4; ++i )
        {
            DeckInfo Info = Singleton<GameManager>.Instance.GetDeckInfo(i);
            int OnSlotCnt = 0;


            for( int j = 0; j < 3; ++j )
            {
                for( int k = 0; k < Info.MonsterDeckCnt; ++k )
                {
                    Deck sDeck = Info.GetMonsterDeck(k);
                    if( j == sDeck.Slot )
                        OnSlotCnt++;
                }
            }

            if( 3 > OnSlotCnt )
                return 0;
        }

        CreateCompleteMessage();
        return 1;
    }

    public int CompleteAddHelper()
    {
        if( true == bAddHelper )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }
    
    /// <summary>
    /// Completes as soon as product slot 3 exists.
    /// </summary>
    public int NotUnLock()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(3);

        if(product != null)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// These three checks mirror IsMachineUpgrade1 to 3, completing when the product in slot 0, 1
    /// or 2 has an Id above 0.
    /// </summary>
    public int CompleteProduct1()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(0);

        if(0 < product.Id)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompleteProduct2()
    { 
        ProductData product = Singleton<GameManager>.Instance.GetProduct(1);

        if(0 < product.Id)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompleteProduct3()
    {
        ProductData product = Singleton<GameManager>.Instance.GetProduct(2);

        if(0 < product.Id)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Reads the "Generator" entry of DicHaveMachine; the indexer throws KeyNotFoundException if
    /// the key is absent. Completes when the generator's level is above 0.
    /// </summary>
    public int CompleteGenerator()
    {
        GeneratorData info = Singleton<DataManager>.Instance.GetGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["Generator"]);

        if( 0 < info.Lv )
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup pattern with the "MpGenerator" key; completes when the Id is above 0.
    /// </summary>
    public int CompleteMpMachine()
    {
        MpGeneratorData info = Singleton<DataManager>.Instance.GetMpGeneratorInfo(Singleton<GameManager>.Instance.DicHaveMachine["MpGenerator"]);

        if(0 < info.Id)
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompleteMonsterGrowthup()
    {
        if( m_bMonsterGrowthup )
        {
            CreateCompleteMessage();
            return 1;
        }
        return 0;
    }

    public int CompelteEventStageClear()
    {
        if(m_bEventStageClear == true)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteResearchJoin()
    {
         if( 0 < QuestResearchJoin )
         {
             CreateCompleteMessage();
            return 1;
         }

        return 0;

    }

    public int CompleteResearchJoin2()
    {
         if( 1 < QuestResearchJoin )
         {
             CreateCompleteMessage();
            return 1;
         }

        return 0;

    }

    public int CompleteResearchJoin7()
    {
        if( 6 < QuestResearchJoin)
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Checks only the current research result's data (element W, DNA type "CC", HERO) and does not
    /// test NetData's ResearchComplete state.
    /// </summary>
    public int CompleteWoolpeeResearch()
    {
        MonsterData sMonster = m_sManager.MenuData.ResearchMonsterData;

        if( ELEMENT.W == sMonster.BaseElement && "CC" == sMonster.strDnaType && MONSTERTYPE.HERO == sMonster.ViewType )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns the flag without showing a popup.
    /// </summary>
    public int CompleteWooleeInGame()
    {
        if( true == m_bWoolpeeInGame )
            return 1;

        return 0;
    }

    /// <summary>
    /// Requires the research result to be a 3-star HERO.
    /// </summary>
    public int CompleteResearch3Star()
    {
        MonsterData sMonster = m_sManager.MenuData.ResearchMonsterData;

        if( STAR.STAR_3 == sMonster.Grade && MONSTERTYPE.HERO == sMonster.ViewType )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteGetANDNA()
    {
        if( true == m_bGet_ANDna )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    public int CompleteGetSkillDna()
    {
        if( true == m_bGetSkillDna )
        {
            CreateCompleteMessage();
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Passes at 3 or more skill DNA and, like CompleteWooleeInGame, shows no popup.
    /// </summary>
    public int CompleteGetSkillDnaCount3()
    {
        if( 2 < QuestGetSkillDna )
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// For each deck, counts the monsters on slots 0 to 2, and Option stays true only if every one
    /// of them has element T. Without product 2, a deck needs 2 or more such monsters; with it, 3.
    /// Example: no product 2 and T monsters on slots 0 and 1 give 1 &lt; 2, so the check completes.
    /// The first deck that qualifies ends the search.
    /// </summary>
    public int CompleteDeckSettingTree()
    {
        if (!Singleton<GameManager>.Instance.HaveProduct(2))
        {}

        for (int i = 0; i < 4; ++i)
        {
            DeckInfo Info   = Singleton<GameManager>.Instance.GetDeckInfo(i);
            bool    Option  = true;
            int     OnSlotCnt = 0;

            for (int j = 0; j < 3; ++j)
            {
                for (int k = 0; k < Info.MonsterDeckCnt; ++k)
                {
                    Deck sDeck  = Info.GetMonsterDeck(k);
                    
                    if( j == sDeck.Slot )
                    {
                        MonsterData Data    = sDeck.GetMonsterData();

                        if( ELEMENT.T != Data.BaseElement )
                            Option = false;

                        OnSlotCnt++;
                    }
                }
            }

            if( !Singleton<GameManager>.Instance.HaveProduct(2))
            {
                if( true == Option && 1 < OnSlotCnt)
                {
                    CreateCompleteMessage();
                    return 1;
                }
            }
            else
            {
                  if( true == Option && 2 < OnSlotCnt)
                {
                    CreateCompleteMessage();
                    return 1;
                }          
            }
        }

        return 0;
    }

    #endregion
    #endregion   
}
