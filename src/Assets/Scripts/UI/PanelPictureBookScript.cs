/*
 * Runs the picture-book panel, with three modes held in m_ePictureBook: hero, monster and skill.
 * OnInit restores the panel's scale, marks the active tab and fills the "Control" container with
 * icons in a six-column grid. Hero and monster icons are built from a DataManager list, and skill
 * icons from a fixed range of MonsterSkill values. A tab press switches the mode, resets the
 * scroll and requests STATE.PictureBook again. An icon press stores the selection in MenuData,
 * shrinks the panel to zero scale and opens the matching popup. Icons are tracked in AllOnIcon so
 * OnExit can destroy them.
 */
using UnityEngine;
using System.Collections;

public class PanelPictureBookScript : PanelBaseScript
{
    PICTUREBOOK m_ePictureBook = PICTUREBOOK.HERO;
    GameObject m_oControl;
    GameObject InvIcon;
    /// <summary>
    /// Holds the transforms of the icons made by the last grid build. Each builder clears the list
    /// without destroying anything; OnExit does the destroying.
    /// </summary>
    ArrayList AllOnIcon = new ArrayList();
    Sprite[] AllSkillicon;
    /// <summary>
    /// Local y of the last hero/monster icon placed. The scroll helpers divide a slot's y by it to
    /// get a scroll bar value.
    /// </summary>
    float m_fLastHeight = 0;

    void Awake()
    {
        InvIcon = Resources.Load("MainUi/PictureBookIcon") as GameObject;
        // Every skill icon receives this whole sprite array through SendMessage.
        AllSkillicon = Resources.LoadAll<Sprite>("Common/Icon/NormalSkillBezel");
    }
    void Start()
    {

    }

    public override void OnInit()
    {
        gameObject.SetActive(true);
        // Undoes the zero scale set by OnPress when a popup was opened.
        transform.localScale = Vector3.one;
        m_sManager.BtFadeIn();
        m_sManager.SetBtnHome(true);
        m_sManager.SetBtnHomeEvent("Press", this);
        GameObject oGeneral = transform.FindChild("BtnGeneral").gameObject;
        GameObject oSkill = transform.FindChild("BtnSkill").gameObject;
        GameObject oHero = transform.FindChild("BtnHero").gameObject;
        ConstData.SetBtn(gameObject, "BtnHero", "Press", this);
        ConstData.SetBtn(gameObject, "BtnGeneral", "Press", this);
        ConstData.SetBtn(gameObject, "BtnSkill", "Press", this);

        SetPictureCategory();

        m_oControl = transform.FindChild("Control").gameObject;

        UILabel lContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        ArrayList arrDatas = null;
        if (m_ePictureBook == PICTUREBOOK.MONSTER)
        {
            arrDatas = DataManager.Instance.GetPictureBookMonsterList();
            lContent.text = Language.Get("PictureBookMonsterContent", "Ui");
        }
        else if (m_ePictureBook == PICTUREBOOK.HERO)
        {
            arrDatas = DataManager.Instance.GetPictureBookHeroList();
            lContent.text = Language.Get("PictureBookHeroContent", "Ui");
        }
        else if (m_ePictureBook == PICTUREBOOK.SKILL)
        {
            // Skill mode returns here, so it skips the list fetch below and never assigns the
            // scroll bar's onChange handler.
            CreateTempNormalIcon();
            lContent.text = Language.Get("PictureBookSkillContent", "Ui");
            return;
        }
        // The grid is always built from this element-sorted list for the current mode; it replaces
        // whatever list was assigned above.
        arrDatas = DataManager.Instance.GetPictureBookHeroElementSort(m_ePictureBook);
        CreateTempMonsterIcon(arrDatas);
        transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().onChange = ConstData.CreateDelegate(this, "OnScrollChange", null);
    }

    public override void OnExit()
    {
        // The null check also skips entries whose objects were already destroyed, since Unity
        // objects compare equal to null after destruction.
        for (int i = 0; i < AllOnIcon.Count; i++)
        {
            Transform tTemp = (Transform)AllOnIcon[i];
            if (null != tTemp) Destroy(tTemp.gameObject);
        }
    }

    public void OnScrollChange(GameObject oBtn)
    {
        if (m_bTouch)
        {
            SoundManager.Instance.PlayOnPressBtn(SFXINDEX.BUTTONSELECT);
        }
    }

    public void ResetScroll()
    {
        transform.FindChild("Control").GetComponent<UIScrollView>().ResetPosition();
    }

    void SetPictureCategory()
    {
        GameObject oGeneral = transform.FindChild("BtnGeneral").gameObject;
        GameObject oSkill = transform.FindChild("BtnSkill").gameObject;
        GameObject oHero = transform.FindChild("BtnHero").gameObject;

        oGeneral.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabNormalLabel", "Ui_Btn");
        oSkill.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabSkillLabel", "Ui_Btn");
        oHero.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnTabHeroLabel", "Ui_Btn");
        
        oGeneral.GetComponent<UISprite>().spriteName = "BtnOffTab";
        oSkill.GetComponent<UISprite>().spriteName = "BtnOffTab";
        oHero.GetComponent<UISprite>().spriteName = "BtnOffTab";

        if (m_ePictureBook == PICTUREBOOK.HERO)
        {
            oHero.GetComponent<UISprite>().spriteName = "BtnOnTab";
        }
        else if (m_ePictureBook == PICTUREBOOK.MONSTER)
        {
            oGeneral.GetComponent<UISprite>().spriteName = "BtnOnTab";
        }
        else if (m_ePictureBook == PICTUREBOOK.SKILL)
        {
            oSkill.GetComponent<UISprite>().spriteName = "BtnOnTab";
        }

    }
    void CreateTempMonsterIcon(ArrayList arrDatas)
    {
        // Grid origin. Columns are 130 apart and rows step 170 downward.
        float fStartY = 160;
        float fStartX = -250;

        AllOnIcon.Clear();

        int iDataCount = arrDatas.Count;

        for (int i = 0; i < iDataCount; ++i)
        {
            // Example: i = 7 gives column 1 and row 1, so x = -250 + 130 = -120 and y = 160 - 170
            // = -10.
            int iVaridX = i % 6;
            int iVaridY = i / 6;

            GameObject oTemp = Instantiate(InvIcon) as GameObject;
            Transform tTemp = oTemp.transform;
            
            PictureBookIconScript objScript = tTemp.GetComponent<PictureBookIconScript>();

            tTemp.parent = m_oControl.transform;
            // "Slot" plus the list index lets the scroll helpers find an icon from its position in
            // the same sorted list.
            tTemp.name = "Slot" + i.ToString();
            tTemp.localPosition = new Vector3(fStartX + iVaridX * 130, fStartY - iVaridY * 170, 0);
            tTemp.localScale = Vector3.one;
            tTemp.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", tTemp.gameObject);

            MonsterData eData = (MonsterData)arrDatas[i];
            tTemp.SendMessage("SetViewPictureBookHero", eData);

            // Only heroes in the OnResearch state get the research effect. Any other icon loses a
            // "ResearchEffect" child if it has one.
            if (eData.GetPictureBookState() == PictureBookState.OnResearch &&
                eData.ViewType == MONSTERTYPE.HERO)
            {
                GameObject oEffect = (GameObject)Instantiate(Resources.Load("Common/Effect/OnResearchEffect"));
                oEffect.name = "ResearchEffect";
                oEffect.transform.parent = tTemp;
                oEffect.transform.localPosition = Vector3.zero;
                oEffect.transform.localScale = Vector3.one;
            }
            else
            {
                Transform objEffect = tTemp.transform.FindChild("ResearchEffect");
                if (null != objEffect)
                    Destroy(objEffect.gameObject);
            }

            AllOnIcon.Add(tTemp);
            // Overwritten on every pass, so it ends as the y of the final icon, which sits in the
            // lowest row. With 13 icons the last is i = 12 in row 2, giving y = 160 - 340 = -180.
            m_fLastHeight = tTemp.localPosition.y;
        }
    }
    void CreateTempNormalIcon()
    {
        
        float fStartY = 160;
        float fStartX = -250;

        AllOnIcon.Clear();
        int iCnt = 0;
        // Steps through every enum value from DRAIN to PARRING inclusive. Each of them must be a
        // key in DicMonsterSkill, or the lookup below throws KeyNotFoundException.
        for (MonsterSkill i = MonsterSkill.DRAIN; i <= MonsterSkill.PARRING; i++)
        {
            int iVaridX = iCnt % 6;
            int iVaridY = iCnt / 6;
            GameObject oTemp = Instantiate(InvIcon) as GameObject;
            Transform tTemp = oTemp.transform;
            tTemp.parent = m_oControl.transform;
            // Skill icons are named after their enum value rather than "Slot", and OnPress matches
            // them by that name.
            tTemp.name = i.ToString();
            tTemp.localPosition = new Vector3(fStartX + iVaridX * 130, fStartY - iVaridY * 170, 0);
            tTemp.localScale = Vector3.one;
            tTemp.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate(this, "Press", tTemp.gameObject);

            MonsterSkillData eData = DataManager.Instance.DicMonsterSkill[i];
            tTemp.SendMessage("SetMonsterSkillInfo", eData);
            tTemp.SendMessage("AllSkillIcon", AllSkillicon);
            // Turns literal backslash-n pairs in the skill name into real line breaks.
            tTemp.FindChild("Name").GetComponent<UILabel>().text = eData.GetSkillName.Replace("\\n", "\n");
            AllOnIcon.Add(tTemp);
            iCnt++;
        }
        
    }

    public override void OnPress(GameObject oBtn)
    {
        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if (oBtn.name == "BtnMain")
        {
            m_sManager.SetState(STATE.Main);
        }
        else if (oBtn.name == "BtnHero")
        {
            // Pressing the tab that is already active returns at once, so the grid is not rebuilt.
            if (m_ePictureBook == PICTUREBOOK.HERO)
                return;
            m_ePictureBook = PICTUREBOOK.HERO;
            // Sets the scroll bar back to 0 and then resets the scroll view after the state
            // request.
            transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
            m_sManager.SetState(STATE.PictureBook);
            ResetScroll();

        }
        else if (oBtn.name == "BtnGeneral")
        {
            if (m_ePictureBook == PICTUREBOOK.MONSTER)
                return;
            m_ePictureBook = PICTUREBOOK.MONSTER;
            transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
            m_sManager.SetState(STATE.PictureBook);
            ResetScroll();
        }
        else if (oBtn.name == "BtnSkill")
        {
            if (m_ePictureBook == PICTUREBOOK.SKILL)
                return;
            m_ePictureBook = PICTUREBOOK.SKILL;
            transform.FindChild("ScrollBar").GetComponent<UIScrollBar>().value = 0;
            m_sManager.SetState(STATE.PictureBook);
            ResetScroll();
        }
        else if (m_ePictureBook == PICTUREBOOK.HERO)
        {
            // A hero icon opens only if ConstData.IsContainHeroMosnter accepts its data.
            // ConfirmMonster is set to a new MonsterInfo with nothing copied into it, whereas the
            // monster branch copies the DNA type and element.
            if (oBtn.name.Contains("Slot") &&
                ConstData.IsContainHeroMosnter(oBtn.GetComponent<PictureBookIconScript>().GetMonsterData()))
            {
                MenuData.InfoMonsterData = oBtn.GetComponent<PictureBookIconScript>().GetMonsterData();
                MonsterInfo eInfo = new MonsterInfo();

                MenuData.ConfirmMonster = eInfo;
                // Zero scale hides the panel while it stays active; OnInit sets the scale back to
                // one.
                transform.localScale = Vector3.zero;
               m_sManager.SetPopupState(PopupState.PictureBookHero);
            }

        }
        else if (m_ePictureBook == PICTUREBOOK.MONSTER)
        { 
           if (oBtn.name.Contains("Slot"))
            {
                MenuData.InfoMonsterData = oBtn.GetComponent<PictureBookIconScript>().GetMonsterData();
                MonsterInfo eInfo = new MonsterInfo();
                eInfo.strDnaType = MenuData.InfoMonsterData.strDnaType;
                eInfo.strElement = MenuData.InfoMonsterData.m_strElement;

                MenuData.ConfirmMonster = eInfo;
                transform.localScale = Vector3.zero;
                m_sManager.SetPopupState(PopupState.PictureBookMonster);
            }
           
           }
        else if (m_ePictureBook == PICTUREBOOK.SKILL)
        {

            // Finds the skill whose enum name equals the pressed icon's name. Enum names are
            // unique, so at most one pass opens the popup.
            for (MonsterSkill i = MonsterSkill.DRAIN; i <= MonsterSkill.PARRING; i++)
            {
                if (oBtn.name == i.ToString())
                {
                    MenuData.PictureSkill = i;
                    transform.localScale = Vector3.zero;
                    m_sManager.SetPopupState(PopupState.PictureSkill);
                }
            }

        }



    }

    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Instance.IsMenuTutorialStage)
        {
            if (m_bTouch)
                m_sManager.SetState(STATE.Main);
        }
    }

    /// <summary>
    /// Works only in hero mode. It finds the last hero whose base element is W with DNA type "CC",
    /// scrolls to that hero's slot and stores the slot in m_tBtn. Every path returns null, so the
    /// result is passed through m_tBtn, which is left unchanged when nothing matches.
    /// </summary>
    Transform GetWoolpeeBtn()
    {
        if (m_ePictureBook != PICTUREBOOK.HERO)
        {
            return null;
        }
        ArrayList arrDatas = DataManager.Instance.GetPictureBookHeroElementSort(m_ePictureBook);

        bool bFind = false;
        int iPlace = -1;
        // No break, so the last matching index wins.
        for (int i = 0; i < arrDatas.Count; i++)
        {
            MonsterData nData = (MonsterData)arrDatas[i];
            if (nData.BaseElement == ELEMENT.W && "CC" == nData.strDnaType)
            {
                bFind = true;
                iPlace = i;
            }
        }

        if (bFind)
        {
            Transform tTemp = ConstData.GetChildTransform(transform, "Slot" + iPlace.ToString());
            Vector3 tPos = tTemp.transform.localPosition;
            // Example: a slot at y -10 with m_fLastHeight -180 gives a scroll value of about
            // 0.056.
            float fSeek = tPos.y / m_fLastHeight;
            UIScrollBar objScollbar = transform.FindChild("ScrollBar").GetComponent<UIScrollBar>();
            objScollbar.value = fSeek;
            m_tBtn = tTemp;
        }
        return null;
    }
    /// <summary>
    /// Same search and scroll as GetWoolpeeBtn, but it looks for a 3-star hero in the OnResearch
    /// state. It clears m_tBtn when none is found.
    /// </summary>
    Transform GetCanResearch3Star()
    {
        if (m_ePictureBook != PICTUREBOOK.HERO)
        {
            return null;
        }
        ArrayList arrDatas = DataManager.Instance.GetPictureBookHeroElementSort(m_ePictureBook);

        bool bFind = false;
        int iPlace = -1;
        for (int i = 0; i < arrDatas.Count; i++)
        {
            MonsterData nData = (MonsterData)arrDatas[i];
            if (
                nData.Grade == STAR.STAR_3 &&
                nData.GetPictureBookState() == PictureBookState.OnResearch)
            {
                bFind = true;
                iPlace = i;
            }
        }

        if (bFind)
        {
            Transform tTemp = ConstData.GetChildTransform(transform, "Slot" + iPlace.ToString());
            Vector3 tPos = tTemp.transform.localPosition;
            float fSeek = tPos.y / m_fLastHeight;
            UIScrollBar objScollbar = transform.FindChild("ScrollBar").GetComponent<UIScrollBar>();
            objScollbar.value = fSeek;
            m_tBtn = tTemp;
            return null;
        }
        m_tBtn = null;
        return null;
    }
}
