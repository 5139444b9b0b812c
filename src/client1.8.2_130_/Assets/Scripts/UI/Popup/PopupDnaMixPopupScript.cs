/*
 * Shows the DNA set queued in MenuData.ListResearchDna and offers two ways to research it: start
 * it with gold, or finish it at once with diamonds. OnInit fills the info panel and reads the gold
 * cost, diamond cost and duration from Config, keyed by the number of DNA entries. OnPress acts on
 * the pressed button's name. Gold sets the ResearchStart network state and closes. Diamonds first
 * check monster inventory space, then open a confirmation whose OK handler, CallBackOk, branches
 * on whether the DNA string forms a hero monster.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupDnaMixPopupScript : PopupBaseScript {

    public override void OnInit()
    {
        transform.localPosition = new Vector3(0f, 20f, 0f);

        ConstData.SetBtn(this.gameObject, "BtnDP", "Press", this);
        ConstData.SetBtn(this.gameObject, "BtnGold", "Press", this);

        GameObject oDiamond = transform.FindChild("BtnDP").gameObject;
        GameObject oGoldBtn = transform.FindChild("BtnGold").gameObject;
        GameObject oInfo = transform.FindChild("Info").gameObject;
        UISprite sInfo = oInfo.transform.FindChild("Shadow").GetComponent<UISprite>();
        UILabel sInfoContent = transform.FindChild("Label").GetComponent<UILabel>();
        UILabel sDiamondContent = oDiamond.transform.FindChild("txtLabel").GetComponent<UILabel>();
        UILabel sGoldContent = oGoldBtn.transform.FindChild("txtLabel").GetComponent<UILabel>();
        // Read from the diamond button, so this label shows the cash cost set further down, not
        // gold.
        UILabel sGoldCount = oDiamond.transform.FindChild("txtCount").GetComponent<UILabel>();

        sInfoContent.text = Language.Get("DnaMixPopUpContent", "Ui");
        sDiamondContent.text = Language.Get("DnaMixPopUpCommit", "Ui");

        List<DnaInfo> listDna = MenuData.ListResearchDna;
        // The panel has Star0 to Star3 but only Skill1 to Skill3, so index 0 is skipped when
        // hiding skill slots.
        int nMaxDna = 4;
        // Next free skill slot, so shown skills pack from Skill1. If entries 1 and 3 have skills
        // and entry 2 has none, they land in Skill1 and Skill2.
        int nShowDna = 1;

        // 처음 세팅
        for (int i = 0; i < nMaxDna; i++)
        {
            if (i == 0)
            {
                oInfo.transform.FindChild(string.Format("Star{0}", i)).gameObject.SetActive(false);
            }
            else
            {
                oInfo.transform.FindChild(string.Format("Star{0}", i)).gameObject.SetActive(false);
                oInfo.transform.FindChild(string.Format("Skill{0}", i)).gameObject.SetActive(false);
            }
        }

        // 연구창에 있는 도스 표시.
        for (int i = 0; i < listDna.Count; i++)
        {
            DnaInfo sDna = listDna[i];
            
            if (i == 0)
            {
                // Only the first entry sets the research background. eDna values up to 5 get their
                // own sprite and element icon. Higher values use ResearchA and leave the icon
                // unchanged.
                if ((int)sDna.eDna <= 5)
                {
                    sInfo.spriteName = string.Format("Research{0}", sDna.eDna);
                    oInfo.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = sDna.GetElementIcon();
                }
                else
                {
                    sInfo.spriteName = "ResearchA";
                }
            }
            else
            {
                if (sDna.Skill != null)
                {
                    oInfo.transform.FindChild(string.Format("Skill{0}", nShowDna)).gameObject.SetActive(true);
                    UI2DSprite sSkill = oInfo.transform.FindChild(string.Format("Skill{0}", nShowDna)).GetComponent<UI2DSprite>();
                    // The icon shrinks to 0.4 and its label is scaled by 1/0.4 = 2.5, so the label
                    // keeps its on-screen size.
                    sSkill.transform.localScale = Vector3.one * 0.4f;
                    sSkill.transform.FindChild("Label").transform.localScale = Vector3.one / 0.4f;
                    // Gacha DNA shows its real skill icon; any other DNA shows the generic
                    // DnaSkill icon.
                    if(sDna.bGacha)
                        sSkill.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(sDna.Skill.Skill.ToString());
                    else
                        sSkill.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill("DnaSkill");
                    nShowDna += 1;
                }
            }
          
            oInfo.transform.FindChild(string.Format("Star{0}", i)).gameObject.SetActive(true);
        }

        // 소모될 재료
        int nGold = Config.GetResearchGold(listDna.Count);
        UILabel sGoldTitle = oGoldBtn.transform.FindChild("txtCount").GetComponent<UILabel>();
        sGoldTitle.text = nGold.ToString();
        // Red only warns the player; the gold check that gates the action is repeated in OnPress.
        if(m_sUserInfo.Gold >= nGold)
            sGoldTitle.color = Color.white;
        else
            sGoldTitle.color = Color.red;

        sGoldCount.text = Config.GetResearchCash(listDna.Count).ToString();
        float nTime = Config.GetResearchDuration(listDna.Count);
        // A duration of 4500 s gives 0 s, 75 min and 1 h, so LeadTime3 shows 1. A duration of 45 s
        // gives 0 min, so LeadTime1 shows 45. A duration of 600 s shows 10 through LeadTime2.
        int nTimeSec = (int)(nTime % 60);
        int nTimeMin = (int)(nTime / 60);
        int nTimeHour = nTimeMin / 60;

        if (0 >= nTimeMin)
        {
            sGoldContent.text = string.Format(Language.Get("DnaMixPopUpLeadTime1", "Ui"), nTimeSec);
        }
        else if (60 <= nTimeMin)
        {
            sGoldContent.text = string.Format(Language.Get("DnaMixPopUpLeadTime3", "Ui"), nTimeHour);
        }
        else
        {
            sGoldContent.text = string.Format(Language.Get("DnaMixPopUpLeadTime2", "Ui"), nTimeMin);
        }

        // With a single DNA the diamond option is hidden, and the gold button moves down to take
        // its place.
        if (listDna.Count == 1)
        {
            oDiamond.SetActive(false);
            oGoldBtn.transform.localPosition = new Vector3(0f, -230f, 0f);
        }
    }
    
    /// <summary>
    /// Builds a key by joining every entry's eDna name in list order, takes the first entry's
    /// element, and asks DataManager whether that pair is a hero monster.
    /// </summary>
    public bool IsHero(List<DnaInfo> ListDna)
    {
        string strDna = string.Empty;
        ELEMENT eType = ELEMENT.F;

        for (int i = 0; i < ListDna.Count; ++i)
        {
            DnaInfo sDna = ListDna[i];
            strDna += sDna.eDna.ToString();

            if (0 == i)
            {
                eType = sDna.eElement;
            }
        }

        return Singleton<DataManager>.Instance.IsHeroMonster(strDna, eType);
    }
	
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
        List<DnaInfo> listDna = MenuData.ListResearchDna;
        // Both costs are recomputed from the current list count, so they match the numbers OnInit
        // displayed.
        int nGold = Config.GetResearchGold(listDna.Count);
        int nCash = Config.GetResearchCash(listDna.Count);

        // Restores the DnaMix state before closing, as the back key does.
        if ("BtnMain" == oBtn.name)
        {
            //연구실 닫기.
            m_sManager.SetState(STATE.DnaMix);
            Exit();
        }
        else if ("BtnDP" == oBtn.name)
        {
            if (m_sUserInfo.DP >= nCash)
			{
                // Stops before spending diamonds when the monster inventory is over its limit, and
                // shows the inventory warning instead.
                if (Singleton<GameManager>.Instance.IsInvenMonsterOver(true))
                {
                    MenuData.WarningState = PopupWarning.MonsterInventory;
                    m_sManager.AddPopup(gameObject, AddPopup.Warning);
                    return;
                }
                if (IsHero(listDna))
                {
                    // The localized text holds a literal backslash-n, which is turned into a real
                    // line break. Accepting the dialog calls CallBackOk.
                    m_sManager.FadeUpBar(true);
                    m_sManager.CreatePopupException(this.gameObject, CallBackOk, OnTouch, string.Format(Language.Get("UseDiamondResearchComplete", "Ui"), nCash.ToString()).Replace("\\n", "\n"));
                }
                else
                {
                    m_sManager.FadeUpBar(true);
                    m_sManager.CreatePopupException(this.gameObject, CallBackOk, OnTouch, string.Format(Language.Get("UseDiamondResearchComplete", "Ui"), nCash.ToString()).Replace("\\n", "\n"));
                }
            }
            else
            {
                // When diamonds are short, the charge popup opens with the shop set to the Dp
                // category.
                MenuData.ShopCategory = ShopCategory.Dp;
                m_sManager.AddPopup(gameObject, AddPopup.ChargeMessage);
            }
        }
        else if ("BtnGold" == oBtn.name)
        {
            if (m_sUserInfo.Gold >= nGold)
            {
                // 여기서 골드로 연구 신청 한번 패킷 날라감
                m_sManager.FadeUpBar(true);
                // Only the network state is set here; the research request itself goes out through
                // NetData after this popup exits.
                Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Research, TapjoyEvent.ResearchCount, 1);
                m_sManager.NetData.SetNetState(NetState.ResearchStart);
                Exit();
            }
            else
            {
                m_sManager.CreatePopupMessage(this.gameObject, Language.Get("LackGold", "Ui"));
            }
        }
    }
    
    void Update()
    {
        InputBack();
    }

    void InputBack()
    {
        // The back key closes the popup only while m_bTouch is set and no menu tutorial stage is
        // running.
        if (Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch)
        {
            m_sManager.SetState(STATE.DnaMix);//돌려놔
            Exit();
        }
    }

    /// <summary>
    /// Same test as IsHero, but always on MenuData.ListResearchDna and with T as the default
    /// element.
    /// </summary>
    bool IsHeroMosnter()
    {
        List<DnaInfo> listDna = MenuData.ListResearchDna;
        string strDna = string.Empty;
        ELEMENT eType = ELEMENT.T;
        
        for (int i = 0; i < listDna.Count; ++i)
        {
            DnaInfo sDna = listDna[i];
            strDna += sDna.eDna.ToString();

            if (0 == i)
            {
                eType = sDna.eElement;
            }
        }

        if (Singleton<DataManager>.Instance.IsHeroMonster(strDna, eType) == true)
        {
            return true;
        }

        return false;
    }

    void CallBackOk()
    {
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Research, TapjoyEvent.ResearchCount, 1);
        Singleton<DataManager>.Instance.TapjoyEvent(TapjoyCategory.Research, TapjoyEvent.ResearchNowComplete, 1);
        // A hero result sets IsResearchHurry and opens hero monster selection. Otherwise the
        // ResearchHurry network state is set directly.
        if (IsHeroMosnter())
        {
            MenuData.IsResearchHurry = true;
            m_sManager.SetPopupState(PopupState.HeroMonsterSelect);
        }
        else
        {
            NetData.SetNetState(NetState.ResearchHurry);
        }
    }

    public override void OnExit()
    {
        // Closing destroys the whole popup object, so OnInit runs again for each new instance.
        Destroy(this.gameObject);
    }
}
