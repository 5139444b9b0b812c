/*
 * Free charge shop panel with three ad-reward slots and a daily extra bonus tracker. OnInit fills
 * m_arrTempList through SetData, lays out one slot per entry, then calls SetStateAni. SetStateAni
 * picks the Spine animation and check marks from how many ads GameManager records as completed. A
 * receive button sets MenuData.NetAdBonus from its slot's name and asks GameManager for offers.
 * Once three ads are done, Update shows a countdown to midnight in the label SetStateAni found.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelFreeChargeScript : PanelBaseScript
{
    GameObject SLOT;

    /// <summary>
    /// Assigned in SetStateAni and rewritten every frame by Update once three ads are complete.
    /// </summary>
    UILabel m_uReminTime;
    /// <summary>
    /// Holds the three reward descriptors that SetData rebuilds on each OnInit.
    /// </summary>
    ArrayList m_arrTempList = new ArrayList();

	void Awake () 
    {
        SLOT = (GameObject)Resources.Load("MainUi/FreeChargeSlot");
	}

    public override void OnInit()
    {
        gameObject.SetActive(true);

        m_sManager.SetShopCategoryOn(MenuData.State);
        m_sManager.SideFadeIn();
        m_sManager.SetBtnEvent("Press", this);

        GameObject oBtnFacebook = transform.FindChild("BtnFaceBook").gameObject;

        // The Facebook button is only wired and labelled when it is active in the hierarchy.
        if (true == oBtnFacebook.activeInHierarchy)
        {
            ConstData.SetBtn(gameObject, "BtnFaceBook", "Press", this);
            transform.FindChild("BtnFaceBook").FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnFbLabel", "Ui_Btn");
        }

        transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("DailyExtraBonusDscr");
        GameObject oControl = transform.FindChild("Control").gameObject;

        // Clears slots from an earlier visit; Destroy is deferred, so the indexes stay valid.
        for (int iCnt = 0; iCnt < oControl.transform.childCount; iCnt++)
        {
            Destroy(oControl.transform.GetChild(iCnt).gameObject);
        }
        // Slots sit at x -250, 0 and 250, all at y 80.
        float fStartPosX = -250.0f;
        float fPosGap = 250.0f;

        // SetData must run first, because the loop reads exactly indexes 0 to 2 of its list.
        SetData();

        for (int i = 0; i < 3; ++i)
        {
            FreeChargeData sData = (FreeChargeData)m_arrTempList[i];

            GameObject oSlot = Instantiate(SLOT);
            // The names "Slot0" to "Slot2" are how OnPress maps a receive button to its reward
            // type.
            oSlot.name = "Slot" + i;
            oSlot.transform.parent = oControl.transform;
            oSlot.transform.localPosition = new Vector3(fStartPosX + (fPosGap * i), 80, 0);
            oSlot.transform.localScale = Vector3.one;
            
            ConstData.SetBtn(oSlot, "BtnFreeReceive", "Press", this);
            ConstData.SetBtn(oSlot, "BtnRemainTime", "Press", this);
            oSlot.SendMessage("SetData", sData);
        }
        SetStateAni();
    }

    /// <summary>
    /// Shows the extra bonus progress from AdCompleteList.Count. A count of 0 loops "A", 1 plays
    /// "A1" then loops "A2", and 2 plays "B1" then loops "B2". A count of 3 shows "A" without a
    /// reward icon when MenuData.TotalReward is empty, and otherwise plays "C1" then "C2". Counts
    /// above 3 keep only the defaults set first.
    /// </summary>
    void SetStateAni()
    {
        GameObject oExtraBonus = transform.FindChild("ExtraBonus").gameObject;
        SkeletonAnimation oExtraAni = oExtraBonus.GetComponent<SkeletonAnimation>();

        GameObject oText = ConstData.GetChildTransform(oExtraBonus.transform, "Reward").gameObject;
        GameObject oRewardDscr = oText.transform.FindChild("text").gameObject;
        UILabel uTemp = oRewardDscr.transform.FindChild("txtRewardCount").GetComponent<UILabel>();
        m_uReminTime = oRewardDscr.transform.FindChild("txtRemainTime").GetComponent<UILabel>();
        oRewardDscr.transform.FindChild("RewardIcon").gameObject.SetActive(true);
        // Defaults applied before the count-specific branch: reward icon shown, count text "5",
        // timer text empty.
        uTemp.text = "5";
        m_uReminTime.text = string.Empty;

        if(0 == Singleton<GameManager>.Instance.AdCompleteList.Count)
        {
            oExtraAni.state.SetAnimation(0, "A", true);
            oRewardDscr.transform.FindChild("RewardIcon").gameObject.SetActive(true);
            uTemp.text = "5";
        }

        else if (1 == Singleton<GameManager>.Instance.AdCompleteList.Count)
        {
            oExtraAni.state.SetAnimation(0, "A1", false);
            oExtraAni.state.AddAnimation(0, "A2", true, 0.0f);
        }

        else if (2 == Singleton<GameManager>.Instance.AdCompleteList.Count)
        {
            oExtraAni.state.SetAnimation(0, "B1", false);
            oExtraAni.state.AddAnimation(0, "B2", true, 0.0f);
        }

        else if (3 == Singleton<GameManager>.Instance.AdCompleteList.Count)
        {
            if (0 == MenuData.TotalReward.Count)
            {
                oExtraAni.state.SetAnimation(0, "A", true);
                oRewardDscr.transform.FindChild("RewardIcon").gameObject.SetActive(false);
                uTemp.text = string.Empty;
            }
            else
            {
                oExtraAni.state.SetAnimation(0, "C1", false);
                oExtraAni.state.AddAnimation(0, "C2", false, 0.0f);
                // This handler runs on Spine's End event and opens the total reward popup only
                // when the state's string form equals "C1".
                oExtraAni.state.End += delegate(Spine.AnimationState state, int trackIndex)
                {
                    if ("C1" == state.ToString())
                    {
                        m_sManager.SetPopupState(PopupState.TotalReward);
                    }
                };
            }
        }

        // 체크 표시
        for (int iCnt = 0; iCnt < 3; ++iCnt)
        {
            // Each GetAd0 to GetAd2 marker has all its children hidden. If that many ads are
            // complete, the child named after the matching AdCompleteList entry is shown. With two
            // completed ads, GetAd0 and GetAd1 show one child each and GetAd2 shows none.
            GameObject oCheck = ConstData.GetChildTransform(oExtraBonus.transform, string.Format("GetAd{0}",iCnt)).gameObject;

            for (int iChild = 0; iChild < oCheck.transform.childCount; iChild++ )
            {
                oCheck.transform.GetChild(iChild).gameObject.SetActive(false);
            }

            if(Singleton<GameManager>.Instance.AdCompleteList.Count > iCnt)
                oCheck.transform.FindChild(Singleton<GameManager>.Instance.AdCompleteList[iCnt].ToString()).gameObject.SetActive(true);
        }
    }

    void SetData()
    {
        // Cleared first so that repeated OnInit calls read fresh replay times at indexes 0 to 2
        // instead of the entries from the first visit.
        m_arrTempList.Clear();

        for (int i = 0; i < 3; ++i)
        {
            FreeChargeData sData = new FreeChargeData();

            // Slot 0 grants Dp x2, slot 1 Dna x1 and slot 2 Gacha x1, each with its own replay
            // time from GameManager.
            if (0 == i)
            {
                sData.eType = FreeChargeType.Dp;
                sData.iCnt = 2;
                sData.ReplayTime = Singleton<GameManager>.Instance.AdCachTime;
            }
            else if (1 == i)
            {
                sData.eType = FreeChargeType.Dna;
                sData.iCnt = 1;
                sData.ReplayTime = Singleton<GameManager>.Instance.AdDnaTime;
            }
            else if (2 == i)
            {
                sData.eType = FreeChargeType.Gacha;
                sData.iCnt = 1;
                sData.ReplayTime = Singleton<GameManager>.Instance.AdGachaTime;
            }

            m_arrTempList.Add(sData);
        }
    }

    public override void OnPress(GameObject oBtn)
    {
        if ("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);
        }
        else if ("BtnOfferWall" == oBtn.name)
        {
        }
        else if ("BtnRt0" == oBtn.name)
        {
            m_sManager.SetState(STATE.GachaMain);
        }
        else if ("BtnRt1" == oBtn.name)
        {
            m_sManager.SetState(STATE.Costume);
        }
        else if ("BtnRt2" == oBtn.name)
        {
            m_sManager.SetState(STATE.Shop);
        }
        else if ("BtnFreeReceive" == oBtn.name)
        {
            // The receive button's parent is the slot, whose name selects the reward.
            string strTemp = oBtn.transform.parent.name;

            if("Slot0" == strTemp)
            {
                MenuData.NetAdBonus = AdBonus.Cash;
                Singleton<GameManager>.Instance.requestMBEOffers(false);
            }
            if("Slot1" == strTemp)
            {
                MenuData.NetAdBonus = AdBonus.Dna;
                Singleton<GameManager>.Instance.requestMBEOffers(false);
            }
            if("Slot2" == strTemp)
            {
                MenuData.NetAdBonus = AdBonus.Gacha;
                // Only the gacha slot passes true to requestMBEOffers.
                Singleton<GameManager>.Instance.requestMBEOffers(true);
            }
        }
        else if ("BtnFaceBook" == oBtn.name)
        {
            m_sManager.SetPopupState(PopupState.PopupFaceBook);
        }
    }
    //----------------------------------------------------------------------------------------------------
    // Update
    //----------------------------------------------------------------------------------------------------
    void Start()
    {
    }
	void Update () 
    {
        InputBack();

        // Once three ads are done, the label counts down to the next midnight of NowTime. At
        // 14:30:15 it shows 23-14, 59-30 and 59-15, giving 09:29:44. This depends on OnInit having
        // run SetStateAni to assign m_uReminTime.
        if(3 <= Singleton<GameManager>.Instance.AdCompleteList.Count)
        {
            int iHour = 23 - Singleton<GameManager>.Instance.NowTime.Hour;
            int iMin = 59 - Singleton<GameManager>.Instance.NowTime.Minute;
            int iSec = 59 - Singleton<GameManager>.Instance.NowTime.Second;
            m_uReminTime.text = string.Format("{0:00}:{1:00}:{2:00}", iHour, iMin, iSec);
        }
	}

    void InputBack()
    {
        // Back key returns to Main, except during the menu tutorial or while touches are blocked.
        if(Input.GetKeyDown(KeyCode.Escape) == true &&
            Singleton<GameManager>.Instance.IsMenuTutorialStage == false &&
            true == m_bTouch)
        {
            m_sManager.SetState(STATE.Main);
        }
    }
}
