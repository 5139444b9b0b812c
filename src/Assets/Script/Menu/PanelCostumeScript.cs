/*
 * Builds the costume panel. For each assist type from A to F, it fills in that costume's name,
 * bonus text and added cost from the language table and the assist config. It then sets the
 * costume's button and Spine animation according to whether the player owns it, and type A is
 * always treated as owned. After the loop, the selected assist's button is overwritten to read as
 * worn. Pressing a costume stores its type in MenuData and opens the purchase popup, while tab
 * buttons and Escape switch menu states.
 */
using UnityEngine;

public class PanelCostumeScript : PanelBaseScript
{
    public override void OnInit()
    {
        gameObject.SetActive(true);
        m_sManager.SideFadeIn();
        m_sManager.SetShopCategoryOn(MenuData.State);
        m_sManager.SetBtnEvent("Press", this);
        GameObject oMask = transform.FindChild("Mask").gameObject;
        GameObject oControl = oMask.transform.FindChild("Panel").transform.FindChild("Control").gameObject;
        // Control Colider 문제 해결을 위해 처음에는 컨트롤을 Hide 한다
        oMask.GetComponent<SpriteMask>().enabled = false;

        // Increments the enum from A to F, so it relies on contiguous values. Each value's int
        // also indexes ListAssistData, so that list needs an entry at every index up to F's.
        for (AssistType eAssistType = AssistType.A; eAssistType <= AssistType.F; eAssistType++)
        {
            // 보조 코스츔 들어있음.
            //오브젝트, 이름, 버튼설정처리. 
            //감염(Alpha), 회복(Delta), 성장(Beta), 치료(Gamma), 천재(Epsilon), 왕(Zeta)

            AssistData sLoadAssist = Singleton<DataManager>.Instance.Config.ListAssistData[(int)eAssistType];
            // The child name is the enum name plus "Costume", e.g. "CCostume". SetBtn registers it
            // under that name, and OnPress matches pressed buttons against the same pattern.
            string Name = eAssistType.ToString() + "Costume";
            GameObject oSpine = oControl.transform.FindChild(Name).transform.FindChild("Costume").gameObject;
            SkeletonAnimation aSpine = oSpine.GetComponent<SkeletonAnimation>();
            Transform trControl = oControl.transform.FindChild(Name);

            trControl.gameObject.SetActive(true);
            ConstData.SetBtn(gameObject, Name, "Press", this);

            UISprite uBtn = trControl.transform.FindChild("Btn").GetComponent<UISprite>();
            UILabel uLabel = uBtn.transform.FindChild("Label").GetComponent<UILabel>();

            UILabel uName = trControl.transform.FindChild("txtName").GetComponent<UILabel>();
            UILabel uGuide = trControl.transform.FindChild("txtGuide").GetComponent<UILabel>();
            UILabel uCost = trControl.FindChild("txtAddCost").GetComponent<UILabel>();

            // Language keys use the enum's int value plus one, so a type whose int value is 2
            // reads CostumeName3 and CostumeBouns3Title.
            uName.text = Language.Get(string.Format("CostumeName{0}", ((int)eAssistType + 1)), "Costume");
            uName.color = Color.white;

            uGuide.text = Language.Get(string.Format("CostumeBouns{0}Title", ((int)eAssistType + 1)), "Costume").Replace("\\n", "\n");
            uGuide.color = Color.yellow;

            uCost.text = string.Format("{0} {1}", Language.Get("CostIncrease", "Ui"), sLoadAssist.iAddCost);
            uCost.color = Color.red;

            // Did not have
            if (m_sUserInfo.ListHaveAssist.Contains(eAssistType) == false && eAssistType != AssistType.A)
            {
                // This branch covers types that are not owned and are not A. The button offers a
                // purchase, the animation uses the _off variant and the name and guide turn gray.
                // The cost label stays red in both branches.
                uBtn.spriteName = "BtnOnTab";
                uBtn.MakePixelPerfect();

                uLabel.text = Language.Get("BtnPurchaseLabel", "Ui_Btn");
                aSpine.AnimationName = string.Format("{0}costume_off", eAssistType.ToString());
                uName.color = Color.gray;
                uGuide.color = Color.gray;
            }
            // Have
            else
            {
                // This branch covers owned types and type A. The button offers to wear the costume
                // and the _on animation plays.
                uBtn.spriteName = "BtnOnTab";
                uBtn.MakePixelPerfect();

                aSpine.AnimationName = string.Format("{0}costume_on", eAssistType.ToString());
                uBtn.MakePixelPerfect();

                uLabel.text = Language.Get("BtnWearLabel", "Ui_Btn");

            }
        }
        // Must run after the loop, because it overrides the sprite and label the loop gave the
        // selected assist. For example, SelectAssist B looks up "BCostume" by name under this
        // panel.
        string sCurCostume = Singleton<GameManager>.Instance.SelectAssist.ToString() + "Costume";
        Transform trCur = ConstData.GetChildTransform(transform, sCurCostume);
        UISprite uCurBtnF = trCur.transform.FindChild("Btn").GetComponent<UISprite>();
        UILabel uCurTxtName = trCur.transform.FindChild("txtName").GetComponent<UILabel>();

        uCurBtnF.spriteName = "BtnOffTab";
        uCurBtnF.MakePixelPerfect();

        uCurBtnF.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnWearingLabel", "Ui_Btn");

        UILabel uContent = ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
        uContent.text = Language.Get("SubscriptionGuide0", "Ui").Replace("\\n", "\n");
        // The mask is switched back on only after every slot and the worn button are fully set up.
        oMask.GetComponent<SpriteMask>().enabled = true;
    }
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if (oBtn.name == "BtnMain")
        {
            m_sManager.SetState(STATE.Main);
        }
        else if (oBtn.name == "BtnRt0")
        {
            m_sManager.SetState(STATE.GachaMain);
        }
        else if (oBtn.name == "BtnRt1")
        {
            m_sManager.SetState(STATE.Costume);
        }
        else if (oBtn.name == "BtnRt2")
        {
            m_sManager.SetState(STATE.Shop);
        }
        else if (oBtn.name == "BtnRt3")
        {
            m_sManager.SetState(STATE.FreeCharge);
        }

        for (AssistType eAssistType = AssistType.A; eAssistType <= AssistType.F; eAssistType++)
        {
            string Name = eAssistType.ToString() + "Costume";
            if (oBtn.name == Name)
            {
                // Every costume button routes here, including owned and worn ones. The type is
                // stored in MenuData.AssistType for the popup, and the panel hides itself before
                // the popup opens.
                MenuData.AssistType = eAssistType;
                gameObject.SetActive(false);
                m_sManager.SetPopupState(PopupState.PurchaseCostume);
                return;
            }
        }
    }
    void Update()
    {
        InputBack();
    }
    void InputBack()
    {
        // Escape returns to the main menu only outside the menu tutorial stage and while m_bTouch
        // is true.
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false)
        {
            if (m_bTouch == true)
            {
                m_sManager.SetState(STATE.Main);
            }
        }
    }
}
