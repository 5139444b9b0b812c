/*
 * Shows the reward popup after a research completes or a gacha draw. It picks monster or DNA
 * content from the manager's menu data according to the network state. OnInit sets up the title,
 * the OK button and a background effect, then hands off to one of three builders. Those builders
 * fill the shared Info panel and the ControlBonus container with a cloned monster animation or DNA
 * slots, and report the reward through the DataManager's Tapjoy event call. Multi-monster gacha
 * results are paged: m_eCachaIndexCount indexes ListGachaMonster, and OK or Escape advances it one
 * step per press until the last entry, then the popup exits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PopupBonusScript : PopupBaseScript
{
    /// <summary>
    /// Latest monster animation cloned into ControlBonus; each monster builder overwrites it with
    /// its new clone.
    /// </summary>
    GameObject m_oInfoViewMonster;
    /// <summary>
    /// Current page into ListGachaMonster for a monster gacha; OnPress and InputBack read and
    /// advance it, and CreateRewardMonsterObject receives it as its list index.
    /// </summary>
    GachaIndexCount m_eCachaIndexCount;

    /// <summary>
    /// Applies the same full fade that OnInit starts with.
    /// </summary>
    public override void OnSide()
    {
        m_sManager.TotalFade(true);
    }

    public override void OnInit()
    {
        m_sManager.TotalFade(true);

        gameObject.SetActive(true);

        // The title starts as the generic bonus title; the research branch below replaces it.
        UILabel oLabel = ConstData.GetChildTransform(transform, "txtTitle").GetComponent<UILabel>();
        oLabel.text = Language.Get("BonusTitle", "Ui");

        GameObject oControl = transform.FindChild("ControlBonus").gameObject;
        GameObject oInfo = transform.FindChild("Info").gameObject;

        // BtnOk is registered with the "Press" handler on this popup; OnPress then recognises it
        // by its object name.
        ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);
        transform.FindChild("BtnOk").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnOkLabel", "Ui_Btn");

        // Unity's Destroy is deferred until the end of the frame, so the children stay in place
        // while the loop walks them by index, and every one of them is removed.
        for (int i = 0; i < oControl.transform.childCount; i++)
        {
            Destroy(oControl.transform.GetChild(i).gameObject);
        }

        // The effect is added after clearing; the research and NORMAL-monster builders clear the
        // container again, so on those paths only their own effect remains.
        ViewEffect(oControl);

        // A research-join completion shows only the title, button and effect; no reward content is
        // built.
        if (m_sManager.NetData.IsState(NetState.ResearchJoinComplete))
        {
        }
        //연구완료! 하는거
        else if (m_sManager.NetData.IsState(NetState.ResearchComplete) || m_sManager.NetData.IsState(NetState.ResearchHurry))
        {
            SoundManager.Instance.Play(SFXINDEX.gacha_norm_1);

            oLabel.text = Language.Get("ResearchBonusTitle", "Ui");
            CreateRewardReseachMonster(oControl, m_sManager.MenuData.ResearchMonsterData);
            // Reported with the research flag, so the monster grade maps to the Research…Star
            // event names.
            TapjoyMonster(MenuData.ResearchMonsterData,true);

            // Emptying the gacha list makes OnPress and InputBack skip paging and exit on the
            // first OK or Escape.
            m_sManager.MenuData.ListGachaMonster.Clear();
        }
        else if (m_sManager.NetData.IsState(NetState.Gacha))
        {
            SoundManager.Instance.Play(SFXINDEX.Gacha_norm);
            // Both monster gacha kinds share the paging path: the page index starts at
            // GachaIndexCount.One and that entry is shown; nothing is built when the list is
            // empty.
            if(m_sManager.MenuData.GachaState == GACHA.MONSTER ||
                m_sManager.MenuData.GachaState == GACHA.Monster_Premium)
            {
                if (0 < m_sManager.MenuData.ListGachaMonster.Count)
                {
                    m_eCachaIndexCount = GachaIndexCount.One;
                    CreateRewardMonsterObject(m_eCachaIndexCount);
                }
            }
            else if (m_sManager.MenuData.GachaState == GACHA.TWOTHREEDNA ||
                    m_sManager.MenuData.GachaState == GACHA.THREEFOURDNA)
            {
                // Both DNA kinds pass the first entry, but CreateRewardDnaObject lays out every
                // entry when the list holds more than one.
                if (0 < m_sManager.MenuData.ListGachaDna.Count)
                {
                    DnaInfo dInfo = m_sManager.MenuData.ListGachaDna[0];
                    CreateRewardDnaObject(oControl, dInfo);
                }
            }
            else if (m_sManager.MenuData.GachaState == GACHA.NORMAL)
            {
                // A NORMAL gacha can yield DNA or a monster; DNA is checked first. A monster is
                // shown with the research builder, which neither stores it in the dictionary nor
                // sends a Tapjoy event.
                if (0 < m_sManager.MenuData.ListGachaDna.Count)
                {
                    DnaInfo dInfo = m_sManager.MenuData.ListGachaDna[0];
                    CreateRewardDnaObject(oControl, dInfo);
                }
                else if(0 < m_sManager.MenuData.ListGachaMonster.Count)
                {
                    CreateRewardReseachMonster(oControl,m_sManager.MenuData.ListGachaMonster[0]);
                }
            }
        }
    }

	/// <summary>
	/// Sends one Tapjoy MonsterGet event with a count of 1, choosing the event name from the
	/// monster grade and bResearh (Research…Star versus Gacha…Star); grades other than STAR_1 to
	/// STAR_4 send nothing.
	/// </summary>
	private void TapjoyMonster(MonsterData mData, bool bResearh = false)
	{
		if(bResearh)
		{
			if(mData.Grade == STAR.STAR_1)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Research1Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_2)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Research2Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_3)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Research3Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_4)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Research4Star.ToString(), 1);
			}
		}
		else
		{
			if(mData.Grade == STAR.STAR_1)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Gacha1Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_2)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Gacha2Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_3)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Gacha3Star.ToString(), 1);
			}
			else if(mData.Grade == STAR.STAR_4)
			{
				Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Monster, NewTapjoyEvt.MonsterGet.ToString(), TapjoyEvent.Gacha4Star.ToString(), 1);
			}
		}
	}

    /// <summary>
    /// Instantiates each listed effect prefab from Resources under oControl at its local origin;
    /// the array currently holds one path.
    /// </summary>
    void ViewEffect(GameObject oControl)
    {
        string[] arrEfect = 
        {
            "Common/Effect/BackEffect",
        };

        for (int i = 0; i < arrEfect.Length; i++)
        {
            GameObject oTemp = (GameObject)Instantiate(Resources.Load(arrEfect[i]));
            oTemp.transform.parent = oControl.transform;
            oTemp.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Builds one page of a monster gacha result from ListGachaMonster[(int)count]. It reports the
    /// draw to Tapjoy, then returns early for a monster failing IsContainHeroMosnter, leaving the
    /// previous page's model in place. Otherwise it re-applies the level, stores the monster in the
    /// DataManager dictionary and refills the Info panel. It plays a flash on pages after index 0,
    /// then replaces the container's children with a fresh back effect and an idle animation clone.
    /// </summary>
    void CreateRewardMonsterObject(GachaIndexCount count) 
    {
        int index = (int)count;
        transform.FindChild("Info").transform.FindChild("MonsterSkill").gameObject.SetActive(false);

        MonsterData dInfo = m_sManager.MenuData.ListGachaMonster[index];
        // Sent before the hero check, so the event goes out even for a monster that is then not
        // displayed.
        TapjoyMonster(dInfo);

		if(!ConstData.IsContainHeroMosnter(dInfo)) return;
		// The monster is re-leveled with its own Lv and stored through AddDicMonster before any
		// display work.
		dInfo.SetLv(dInfo.Lv);
		Singleton<DataManager>.Instance.AddDicMonster(dInfo);

        GameObject oControl = transform.FindChild("ControlBonus").gameObject;
        // Offsets the model area left and down; the loop then removes the previous page's effect
        // and model before rebuilding.
        oControl.transform.localPosition = new Vector3(-200f, -100f, 0f);
        for (int i = 0; i < oControl.transform.childCount; i++)
        {
            Destroy(oControl.transform.GetChild(i).gameObject);
        }
        GameObject oFlashEffect = transform.FindChild("FlashEffect").gameObject;
        GameObject oInfo = transform.FindChild("Info").gameObject;
        GameObject oMonsterSkill = oInfo.transform.FindChild("MonsterSkill").gameObject;
        GameObject oIconAtv = oInfo.transform.FindChild("IconAtv").gameObject;
        GameObject oIconPsv = oInfo.transform.FindChild("IconPsv").gameObject;
        GameObject oTxtAtvName = oInfo.transform.FindChild("txtAtvName").gameObject;
        GameObject oTxtPsvName = oInfo.transform.FindChild("txtPsvName").gameObject;
        GameObject oTxtName = oInfo.transform.FindChild("txtName").gameObject;
        oIconAtv.SetActive(true);
        oIconPsv.SetActive(true);
        oTxtAtvName.GetComponent<UILabel>().text = string.Empty;
        oTxtAtvName.GetComponent<UILabel>().text = string.Empty;
        oMonsterSkill.transform.FindChild("txtSkillNum").GetComponent<UILabel>().text = string.Empty;
        oMonsterSkill.transform.FindChild("Back").gameObject.SetActive(false);

        UILabel oTxtVersionAtv = oInfo.transform.FindChild("txtAtvName").GetComponent<UILabel>();
        UILabel oTxtVersionPsv = oInfo.transform.FindChild("txtPsvName").GetComponent<UILabel>();
        UILabel oTxtVersionAttack = oInfo.transform.FindChild("txtAttackNum").transform.FindChild("txtAttack").GetComponent<UILabel>();
        UILabel oTxtVersionDefence = oInfo.transform.FindChild("txtDefNum").transform.FindChild("txtDef").GetComponent<UILabel>();
        UILabel oTxtVersionHp = oInfo.transform.FindChild("txtHpNum").transform.FindChild("txtHp").GetComponent<UILabel>();
        oTxtVersionAttack.text = Language.Get("Attack", "Ui");
        oTxtVersionDefence.text = Language.Get("Defense", "Ui");
        oTxtVersionHp.text = Language.Get("Hp", "Ui");

        // Skill names are localization keys built from the DNA type, as "<type>_ATVNAME" and
        // "<type>_PSVNAME" in the Skill table.
        oTxtVersionAtv.text = Language.Get(string.Format("{0}_ATVNAME", dInfo.strDnaType), "Skill");
        oTxtVersionPsv.text = Language.Get(string.Format("{0}_PSVNAME", dInfo.strDnaType), "Skill");

        // Index 0 plays no flash. Later pages play the page sound and restart the alpha tween from
        // its beginning, so every advance flashes again.
        if (0 < index) 
        {
            SoundManager.Instance.Play(SFXINDEX.Gacha_page1);

            oFlashEffect.SetActive(true);
            oFlashEffect.GetComponent<TweenAlpha>().ResetToBeginning();
            oFlashEffect.GetComponent<TweenAlpha>().PlayForward();
        }

        // Icons are loaded by path: the active icon uses the DNA type as is, and the passive icon
        // adds a PS_ prefix.
        transform.FindChild("Info").transform.FindChild("IconAtv").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/" + dInfo.strDnaType);
        transform.FindChild("Info").transform.FindChild("IconPsv").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_" + dInfo.strDnaType);
        // Stats are cast to int, dropping any fraction: an attack of 152.9 shows as 152.
        transform.FindChild("Info").transform.FindChild("txtAttackNum").GetComponent<UILabel>().text = ((int)dInfo.Attack).ToString();
        transform.FindChild("Info").transform.FindChild("txtDefNum").GetComponent<UILabel>().text = ((int)dInfo.Defence).ToString();
        transform.FindChild("Info").transform.FindChild("txtHpNum").GetComponent<UILabel>().text = ((int)dInfo.Hp).ToString();

        oTxtName.GetComponent<UILabel>().text = dInfo.GetName;
        oTxtName.transform.FindChild("Element").GetComponent<UISprite>().spriteName = dInfo.GetElementIcon();

		// Resources.Load returns null when no sprite exists at the path, so a monster without a
		// passive icon gets the NoneSkill label and the PS_NONEPS fallback icon.
		if (null == oIconPsv.GetComponent<UI2DSprite>().sprite2D)
		{
            oTxtVersionPsv.text = Language.Get("NoneSkill", "Ui");
			oIconPsv.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_NONEPS");
		}

        // Four star slots, Star0 to Star3; the first GetGradeCount are shown. A count of 2 shows
        // Star0 and Star1 and hides Star2 and Star3.
        int max = dInfo.GetGradeCount();
        for (int i = 0; i < 4; i++)
        {
            if (max > i)
            {
                oTxtName.transform.FindChild("Star" + (i)).gameObject.SetActive(true);
            }
            else
            {
                oTxtName.transform.FindChild("Star" + (i)).gameObject.SetActive(false);
            }
        }

        // The back effect sits 50 units above the model's origin.
        GameObject oEffect = (GameObject)Instantiate(Resources.Load("Common/Effect/BackEffect"));
        oEffect.transform.parent = oControl.transform;
        oEffect.transform.localPosition = new Vector3(0f, 50f, 0f);
        oEffect.transform.localScale = Vector3.one;

        // CreateMonster builds a full monster object. Only its Animation child is cloned into the
        // popup, and the source is then destroyed so that only the clone stays.
        GameObject oDummy = m_sManager.CreateMonster(dInfo);
        m_oInfoViewMonster = Instantiate(oDummy.transform.FindChild("Animation").gameObject) as GameObject;
        m_oInfoViewMonster.transform.parent = oControl.transform;
        m_oInfoViewMonster.transform.localPosition = Vector3.zero;
        m_oInfoViewMonster.transform.localScale = Vector3.one * dInfo.PopupSize;
        // Sorting order 1 draws the model ahead of renderers left at the default order 0 in the
        // same sorting layer.
        m_oInfoViewMonster.GetComponent<MeshRenderer>().sortingOrder = 1;
        m_oInfoViewMonster.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
        Destroy(oDummy);
    }

    /// <summary>
    /// Shows a single monster from research or a NORMAL gacha. Hero monsters get the active and
    /// passive skill icons and names and are scaled by PopupSize. A hero failing
    /// IsContainHeroMosnter makes the method return before the model area is touched. Enemy
    /// monsters hide the skill icons and list their normal skills instead. Any other view type
    /// keeps scale 1 and shows only stats, name, stars and model. Unlike CreateRewardMonsterObject,
    /// it sends no Tapjoy event and does not store the monster.
    /// </summary>
    void CreateRewardReseachMonster(GameObject oControl, MonsterData dInfo)
    {
        GameObject oInfo = transform.FindChild("Info").gameObject;
        GameObject oTxtName = oInfo.transform.FindChild("txtName").gameObject;
        oInfo.SetActive(true);

        GameObject oIconAtv = oInfo.transform.FindChild("IconAtv").gameObject;
        GameObject oIconPsv = oInfo.transform.FindChild("IconPsv").gameObject;
        GameObject oMonsterSkill = oInfo.transform.FindChild("MonsterSkill").gameObject;
        UILabel oTxtVersionAtv = oInfo.transform.FindChild("txtAtvName").GetComponent<UILabel>();
        UILabel oTxtVersionPsv = oInfo.transform.FindChild("txtPsvName").GetComponent<UILabel>();
        UILabel oTxtVersionAttack = oInfo.transform.FindChild("txtAttackNum").transform.FindChild("txtAttack").GetComponent<UILabel>();
        UILabel oTxtVersionDefence = oInfo.transform.FindChild("txtDefNum").transform.FindChild("txtDef").GetComponent<UILabel>();
        UILabel oTxtVersionHp = oInfo.transform.FindChild("txtHpNum").transform.FindChild("txtHp").GetComponent<UILabel>();

        // The three skill-summary labels are blanked first, so an enemy's texts never linger for a
        // hero or another type.
        oMonsterSkill.transform.FindChild("txtHaveSkill").GetComponent<UILabel>().text = string.Empty;
        oMonsterSkill.transform.FindChild("txtSkillNum").GetComponent<UILabel>().text = string.Empty;
        oMonsterSkill.transform.FindChild("txtNoneSkill").GetComponent<UILabel>().text = string.Empty;

        oTxtVersionAttack.text = Language.Get("Attack", "Ui");
        oTxtVersionDefence.text = Language.Get("Defense", "Ui");
        oTxtVersionHp.text = Language.Get("Hp", "Ui");

		// Scale stays 1 for view types other than HERO and ENEMY.
		float popupSize = 1.0f;

        if (dInfo.ViewType == MONSTERTYPE.HERO)
        {
			if(!ConstData.IsContainHeroMosnter(dInfo)) return;

			popupSize = dInfo.PopupSize;
            oIconAtv.SetActive(true);
            oIconPsv.SetActive(true);
            transform.FindChild("Info").transform.FindChild("txtAtvName").GetComponent<UILabel>().text = string.Empty;
            transform.FindChild("Info").transform.FindChild("txtPsvName").GetComponent<UILabel>().text = string.Empty;
            oMonsterSkill.transform.FindChild("txtSkillNum").GetComponent<UILabel>().text = string.Empty;
            oMonsterSkill.transform.FindChild("Back").gameObject.SetActive(false);

            transform.FindChild("Info").transform.FindChild("IconAtv").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/" + dInfo.strDnaType);
            transform.FindChild("Info").transform.FindChild("IconPsv").GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_" + dInfo.strDnaType);
            oTxtVersionAtv.text = Language.Get(string.Format("{0}_ATVNAME", dInfo.strDnaType), "Skill");
            oTxtVersionPsv.text = Language.Get(string.Format("{0}_PSVNAME", dInfo.strDnaType), "Skill");

			if (null == oIconPsv.GetComponent<UI2DSprite>().sprite2D)
			{
				oTxtVersionPsv.text = Language.Get("NoneSkill", "Ui");
				oIconPsv.GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("Common/Icon/HeroSkill/PS_NONEPS");
			}
        }
        else if (dInfo.ViewType == MONSTERTYPE.ENEMY)
        {
            popupSize = dInfo.PopupSize;
            oIconAtv.SetActive(false);
            oIconPsv.SetActive(false);
            oInfo.transform.FindChild("txtAtvName").GetComponent<UILabel>().text = string.Empty;
            oInfo.transform.FindChild("txtPsvName").GetComponent<UILabel>().text = string.Empty;
            oMonsterSkill.SetActive(true);

            System.Collections.Generic.List<NormalSkillInfo> listNormalSkill = dInfo.ContainMonsterSkill;
            oMonsterSkill.transform.FindChild("txtHaveSkill").GetComponent<UILabel>().text = Language.Get("HaveSkill", "Ui");
            oMonsterSkill.transform.FindChild("txtSkillNum").GetComponent<UILabel>().text = string.Format("{0}", listNormalSkill.Count);
            oMonsterSkill.transform.FindChild("txtNoneSkill").GetComponent<UILabel>().text = Language.Get("NoneSkill", "Ui");

            // All three slots, Skill0 to Skill2, are hidden first; the loop below re-shows one
            // slot per skill.
            for (int i = 0; i < 3; i++)
            {
                GameObject oSkill = oMonsterSkill.transform.FindChild(string.Format("Skill{0}", i)).gameObject;
                oSkill.SetActive(false);
            }

            if (0 < listNormalSkill.Count)
            {
                oMonsterSkill.transform.FindChild("txtNoneSkill").GetComponent<UILabel>().text = string.Empty;
                // Icons are 120 apart and centred on x=360, because iCount shifts the row back by
                // half its span. With 3 skills iCount is 120, giving x = 240, 360 and 480; with 1
                // skill the icon sits at 360.
                int iWidth = 120;
                int iCount = (listNormalSkill.Count - 1) * (iWidth / 2);

                for (int i = 0; i < listNormalSkill.Count; i++)
                {
                    NormalSkillInfo nInfo = listNormalSkill[i];
                    GameObject oSkill = oMonsterSkill.transform.FindChild(string.Format("Skill{0}", i)).gameObject;
                    oSkill.SetActive(true);

                    UI2DSprite oSprite = oSkill.GetComponent<UI2DSprite>();
                    // The icon sprite is resolved by DataManager from the skill enum's name.
                    oSprite.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(nInfo.Skill.ToString());
                    oSkill.transform.localPosition = new Vector3(360f + iWidth * i - iCount, 55f, 0f);
                }
            }
        }

        // Uses the same offset as a gacha page. Clearing here also removes the effect OnInit
        // added, so only this method's effect and model remain.
        oControl.transform.localPosition = new Vector3(-200f, -100f, 0f);
        for (int i = 0; i < oControl.transform.childCount; i++)
        {
            Destroy(oControl.transform.GetChild(i).gameObject);
        }

        // N0 formats with the current culture's group separators and no decimals, so 12345 shows
        // as 12,345 under an English culture.
        oInfo.transform.FindChild("txtAttackNum").GetComponent<UILabel>().text = string.Format("{0:N0}", dInfo.BaseAttack);
        oInfo.transform.FindChild("txtDefNum").GetComponent<UILabel>().text = string.Format("{0:N0}", dInfo.BaseDefence);
        oInfo.transform.FindChild("txtHpNum").GetComponent<UILabel>().text = string.Format("{0:N0}", dInfo.BaseHp);

        oTxtName.GetComponent<UILabel>().text = dInfo.GetName;
        oTxtName.transform.FindChild("Element").GetComponent<UISprite>().spriteName = dInfo.GetElementIcon();
        
        int max = dInfo.GetGradeCount();
        for (int i = 0; i < 4; i++)
        {
            if (max > i)
            {
                oTxtName.transform.FindChild("Star" + (i)).gameObject.SetActive(true);
            }
            else
            {
                oTxtName.transform.FindChild("Star" + (i)).gameObject.SetActive(false);
            }
        }

        GameObject oEffect = (GameObject)Instantiate(Resources.Load("Common/Effect/BackEffect"));
        oEffect.transform.parent = oControl.transform;
        oEffect.transform.localPosition = new Vector3(0f, 50f, 0f);
        oEffect.transform.localScale = Vector3.one;

        GameObject oDummy = m_sManager.CreateMonster(dInfo);
        m_oInfoViewMonster = Instantiate(oDummy.transform.FindChild("Animation").gameObject) as GameObject;
        m_oInfoViewMonster.transform.parent = oControl.transform;
        m_oInfoViewMonster.transform.localPosition = Vector3.zero;
        // popupSize comes from the view-type branch above.
        m_oInfoViewMonster.transform.localScale = Vector3.one * popupSize;
        m_oInfoViewMonster.GetComponent<MeshRenderer>().sortingOrder = 1;
        m_oInfoViewMonster.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "idle", true);
        Destroy(oDummy);
    }

    /// <summary>
    /// Shows DNA rewards as DNAOBJECT instances under oControl after hiding the monster Info panel.
    /// A single entry is placed at the origin as "Slot" using dInfo. With more entries, every item
    /// in ListGachaDna is laid out in a row and dInfo is not used. Each displayed DNA is reported
    /// through DnaTapjoy.
    /// </summary>
    void CreateRewardDnaObject(GameObject oControl, DnaInfo dInfo)
    {
        transform.FindChild("Info").gameObject.SetActive(false);

        oControl.transform.localPosition = Vector3.zero;

        List<DnaInfo> listDna = m_sManager.MenuData.ListGachaDna;
        if (listDna.Count == 1)
        {
            GameObject oSlot = (GameObject)Instantiate(m_sManager.DNAOBJECT);
            oSlot.name = "Slot";
            oSlot.transform.parent = oControl.transform;
            oSlot.transform.localPosition = Vector3.zero;
            oSlot.transform.localScale = Vector3.one;
            // SendMessage invokes SetDnaInfo on the slot's components so the slot fills itself
            // from this DNA.
            oSlot.SendMessage("SetDnaInfo", dInfo);

            DnaTapjoy(dInfo);
        }
        else
        {
            // Slots are 130 apart starting at x=-260, so five entries sit at -260, -130, 0, 130
            // and 260.
            int iStartX = -260;
            for (int i = 0; i < listDna.Count; i++)
            {
                DnaInfo dTemp = listDna[i];

                GameObject oSlot = (GameObject)Instantiate(m_sManager.DNAOBJECT);
                oSlot.name = "Slot" + i;
                oSlot.transform.parent = oControl.transform;
                oSlot.transform.localPosition = new Vector3(iStartX + (i * 130f), 0f, 0f);
                oSlot.transform.localScale = Vector3.one;
                oSlot.SendMessage("SetDnaInfo", dTemp);
                DnaTapjoy(dTemp);
            }
        }
    }

	/// <summary>
	/// Sends one Tapjoy DNAGet event for the DNA's star grade, using the Gacha…Star names; grades
	/// outside STAR_1 to STAR_4 send nothing.
	/// </summary>
	private void DnaTapjoy(DnaInfo dInfo)
	{
		if(dInfo.eStar == STAR.STAR_1)
		{
			Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Gacha1Star.ToString(), 1);
		}
		else if(dInfo.eStar == STAR.STAR_2)
		{
			Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Gacha2Star.ToString(), 1);
		}
		else if(dInfo.eStar == STAR.STAR_3)
		{
			Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Gacha3Star.ToString(), 1);
		}
		else if(dInfo.eStar == STAR.STAR_4)
		{
			Singleton<DataManager>.Instance.TapjoyEventParamiter1(TapjoyCategory.Dna, NewTapjoyEvt.DNAGet.ToString(), TapjoyEvent.Gacha4Star.ToString(), 1);
		}
	}
	
    public override void OnPress(GameObject oBtn)
    {
        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if ("BtnOk" == oBtn.name)
        {
            // Paging applies only while the gacha monster list has entries and the current index
            // is not its last. With 3 entries, presses advance the index until it reaches 2, and
            // the next press exits.
            if (0 < m_sManager.MenuData.ListGachaMonster.Count)
            {
                int index = (int)m_eCachaIndexCount;

                if (index != m_sManager.MenuData.ListGachaMonster.Count - 1)
                {
                    // The local value and the field both take the next index, so the field stays
                    // in step with the page being shown.
                    GachaIndexCount gachaIndex = (GachaIndexCount)((int)m_eCachaIndexCount + 1);
                    m_eCachaIndexCount = (GachaIndexCount)((int)m_eCachaIndexCount + 1);
                    CreateRewardMonsterObject(gachaIndex);
                    return;
                }
            }

            Exit();
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the state change below still runs. A DnaMix
    /// menu state returns to Main; any other state restores MenuData.State.
    /// </summary>
    public override void OnExit()
    {
        Destroy(this.gameObject);

        if (m_sManager.MenuData.IsState(STATE.DnaMix))
        {
            m_sManager.SetState(STATE.Main);
        }
        else
        {
            m_sManager.SetState(m_sManager.MenuData.State);
        }
    }

    void Start()
    {
    }

    void Update()
    {
        InputBack();
    }

    /// <summary>
    /// Run every frame from Update. When Escape is pressed outside the menu tutorial stage and
    /// while the inherited m_bTouch flag is set, it pages or exits exactly as the OK button does.
    /// </summary>
    void InputBack()
    {
        // Esc
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Instance.IsMenuTutorialStage && m_bTouch)
        {
            if (0 < m_sManager.MenuData.ListGachaMonster.Count)
            {
                int index = (int)m_eCachaIndexCount;

                if (index != m_sManager.MenuData.ListGachaMonster.Count - 1)
                {
                    GachaIndexCount gachaIndex = (GachaIndexCount)((int)m_eCachaIndexCount + 1);
                    m_eCachaIndexCount = (GachaIndexCount)((int)m_eCachaIndexCount + 1);
                    CreateRewardMonsterObject(gachaIndex);
                    return;
                }
            }

            Exit();
        }
    }
}
