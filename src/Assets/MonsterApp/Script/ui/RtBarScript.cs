/*
 * Drives a bar of four buttons whose look comes from a Spine SkeletonAnimation on this object.
 * After SetManager and SetObject cache the skeleton, its e_button slot and the BtnRt0 to BtnRt3
 * children, Update copies that slot's alpha into the button sprites every frame, so the fade
 * animations played by Fade and FadeInOut also fade the buttons. The Set...CategoryOn methods
 * reskin the buttons and their labels for one menu category, highlight the button that matches the
 * given STATE, and show or hide BtnRt3. SetBtn then wires the click handler; it should follow the
 * category call, because BtnRt3 is only wired while it is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class RtBarScript : MonoBehaviour
{
    MainMenuManagerScript m_sManager;
    MenuDataScript MenuData;

    SkeletonAnimation m_sRt;
    GameObject m_oBtnRt3;//프리차지용
    /// <summary>
    /// Slot of the bar skeleton whose alpha Update mirrors onto every button sprite.
    /// </summary>
    Spine.Slot m_sRtSlot;

    /// <summary>
    /// Event badge instance that SetMainCategoryOn may create on the shop button and that OnInitBtn
    /// destroys.
    /// </summary>
    GameObject NotiShopEvent;
    /// <summary>
    /// Sprites of BtnRt0 to BtnRt3 in index order, filled by SetObject.
    /// </summary>
    List<UISprite> m_arrRtBtn = new List<UISprite>();
    /// <summary>
    /// The same four button objects, kept so SetBtnSpineEffect can reach each one's BtnSpineEffect
    /// child.
    /// </summary>
    List<GameObject> m_arrBtnSpineEffect = new List<GameObject>();

    public void SetManager(MainMenuManagerScript sManager)
    {
        m_sManager = sManager;
        MenuData = sManager.MenuData;
    }

    void Start()
    {
    }

    public void SetObject()
    {
        // Until this runs the sprite list is empty, so Update's loop never touches the still-null
        // m_sRtSlot.
        m_sRt = GetComponent<SkeletonAnimation>();
        m_oBtnRt3 = ConstData.GetChildTransform(m_sRt.transform, "BtnRt3").gameObject;
        m_sRtSlot = m_sRt.skeleton.FindSlot("e_button");

        m_arrRtBtn.Add(ConstData.GetChildTransform(m_sRt.transform, "BtnRt0").GetComponent<UISprite>()) ;
        m_arrRtBtn.Add(ConstData.GetChildTransform(m_sRt.transform, "BtnRt1").GetComponent<UISprite>());
        m_arrRtBtn.Add(ConstData.GetChildTransform(m_sRt.transform, "BtnRt2").GetComponent<UISprite>());
        m_arrRtBtn.Add(ConstData.GetChildTransform(m_sRt.transform, "BtnRt3").GetComponent<UISprite>());

        // m_sRt comes from GetComponent on this object, so this.transform is the same root, and
        // these are the same BtnRt objects as the sprites above.
        m_arrBtnSpineEffect.Add(ConstData.GetChildTransform(this.transform, "BtnRt0").gameObject);
        m_arrBtnSpineEffect.Add(ConstData.GetChildTransform(this.transform, "BtnRt1").gameObject);
        m_arrBtnSpineEffect.Add(ConstData.GetChildTransform(this.transform, "BtnRt2").gameObject);
        m_arrBtnSpineEffect.Add(ConstData.GetChildTransform(this.transform, "BtnRt3").gameObject);

        // Plays the navigation sound each time an animation entry starts on the bar's state.
        // FadeInOut therefore plays it twice: once for the fade-out and again when the queued
        // fade-in begins.
        Spine.AnimationState.StartEndDelegate ra = delegate(Spine.AnimationState state, int trackIndex)
        {
            SoundManager.Instance.Play(SFXINDEX.Navi, false);
        };
        m_sRt.state.Start += ra;
    }
    /// <summary>
    /// Every category setter calls this first. As a result the shop event badge only survives while
    /// the main category is shown, and repeated SetMainCategoryOn calls do not stack badges.
    /// </summary>
    void OnInitBtn()
    {
        Destroy(NotiShopEvent);
    }

    void Update()
    {
        // Copies only alpha, so each sprite keeps its own RGB. For example, a slot alpha of 0.25
        // midway through a fade makes all four sprites 25% opaque.
        for (int i = 0; i < m_arrRtBtn.Count; i++)
        {
            UISprite pSprite = m_arrRtBtn[i];
            Color cColor = pSprite.color;
            cColor.a = m_sRtSlot.a;
            pSprite.color = cColor;
        }
    }

    public void Fade(bool bIn)
    {
        // Replaces the current animation by name rather than queueing one, unlike FadeInOut.
        if (bIn == true)
        {
            m_sRt.AnimationName = "buttonEF_fade_in";
        }
        else
        {
            m_sRt.AnimationName = "buttonEF_fade_out";
        }
    }
    public void FadeInOut()
    {
        // The fade-out replaces whatever is playing on track 0. The fade-in is then queued with a
        // delay of 0, which in Spine means it starts once the fade-out's duration has elapsed.
        m_sRt.state.SetAnimation(0, "buttonEF_fade_out", false);
        m_sRt.state.AddAnimation(0, "buttonEF_fade_in", false, 0.0f);
    }

    public void SetBtn(string strFunc, MonoBehaviour cMono)
    {
        // All buttons get the same handler name on cMono.
        ConstData.SetBtn(m_sRt.gameObject, "BtnRt0", strFunc, cMono);
        ConstData.SetBtn(m_sRt.gameObject, "BtnRt1", strFunc, cMono);
        ConstData.SetBtn(m_sRt.gameObject, "BtnRt2", strFunc, cMono);
        // BtnRt3 is skipped while hidden. If the fourth button needs wiring, call this after a
        // category setter that activates it (main or shop).
        if (m_oBtnRt3.activeInHierarchy)
        {
            ConstData.SetBtn(m_sRt.gameObject, "BtnRt3", strFunc, cMono);
        }
    }
    public void SetMainCategoryOn()
    {
        OnInitBtn();

        // Main and shop show the fourth button; the other categories hide it at the end of their
        // setters.
        m_oBtnRt3.gameObject.SetActive(true);
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnMonster");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnShop");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnFriend");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt3", "BtnFreeChargeOff");

        ConstData.GetChildTransform(m_sRt.transform, "BtnRt0Name").GetComponent<UILabel>().text = Language.Get("BtnMonsterLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt1Name").GetComponent<UILabel>().text = Language.Get("BtnShopLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt2Name").GetComponent<UILabel>().text = Language.Get("BtnFriendLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt3Name").GetComponent<UILabel>().text = Language.Get("BtnFreeLabel", "Ui_Btn");


        // The badge is a fresh instance parented to the shop button at its origin with unit scale.
        // Its renderer gets sortingOrder 100 so it sorts above renderers with lower orders.
        if (DataManager.Instance.ContainEventPurchase())
        {
            NotiShopEvent = Instantiate(DataManager.Instance.NotiEvent);
            Transform pParent = ConstData.GetChildTransform(m_sRt.transform, "BtnRt1");
            NotiShopEvent.transform.parent = pParent;
            NotiShopEvent.transform.localScale = Vector3.one;
            NotiShopEvent.transform.localPosition = Vector3.zero;

            SkeletonAnimation sAni = NotiShopEvent.GetComponent<SkeletonAnimation>();

            sAni.GetComponent<MeshRenderer>().sortingOrder = 100;
            sAni.AnimationName = "D_big";
        }

    }
    public void SetShopCategoryOn(STATE eState)
    {
        OnInitBtn();
        m_oBtnRt3.gameObject.SetActive(true);
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnPullOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnCostumeOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnChargeOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt3", "BtnFreeChargeOff");

        ConstData.GetChildTransform(m_sRt.transform, "BtnRt0Name").GetComponent<UILabel>().text = Language.Get("BtnGachaLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt1Name").GetComponent<UILabel>().text = Language.Get("BtnCostumeLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt2Name").GetComponent<UILabel>().text = Language.Get("BtnChargeLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt3Name").GetComponent<UILabel>().text = Language.Get("BtnFreeLabel", "Ui_Btn");

        // Example: STATE.Costume switches only BtnRt1 to its On sprite; a state that is not listed
        // leaves all four buttons Off.
        if (eState == STATE.Costume)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnCostumeOn");
        }
        else if (eState == STATE.GachaMain)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnPullOn");
        }
        else if (eState == STATE.Shop)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnChargeOn");
        }
        else if(eState == STATE.FreeCharge)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt3", "BtnFreeChargeOn");
        }
    }
    public void SetMonsterCategoryOn(STATE eState)
    {
        OnInitBtn();
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnUpgradeOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnTeamOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnInventoryOff");

        ConstData.GetChildTransform(m_sRt.transform, "BtnRt0Name").GetComponent<UILabel>().text = Language.Get("BtnUpgradeLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt1Name").GetComponent<UILabel>().text = Language.Get("BtnTeamLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt2Name").GetComponent<UILabel>().text = Language.Get("BtnInventoryLabel", "Ui_Btn");

        // Both inventory states highlight the same button, BtnRt2.
        if (eState == STATE.MonsterInventory || eState == STATE.DnaInventory)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnInventoryOn");
        }
        else if (eState == STATE.MonsterTeam)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnTeamOn");
        }
        else if (eState == STATE.MonsterUpgrade)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnUpgradeOn");
        }
        m_oBtnRt3.gameObject.SetActive(false);
    }
    public void SetEtcCategoryOn(STATE eState)
    {
        OnInitBtn();
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnEtcHelpOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnCallOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnEtcOff");

        ConstData.GetChildTransform(m_sRt.transform, "BtnRt0Name").GetComponent<UILabel>().text = Language.Get("BtnHelpLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt1Name").GetComponent<UILabel>().text = Language.Get("BtnInquiryLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt2Name").GetComponent<UILabel>().text = Language.Get("BtnOptionLabel", "Ui_Btn");

        // Only Config and EtcHelp get a highlight; BtnRt1 always stays Off in this category.
        if (eState == STATE.Config)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnEtcOn");
        }
        else if (eState == STATE.EtcHelp)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnEtcHelpOn");
        }
        m_oBtnRt3.gameObject.SetActive(false);
    }
    public void SetFriendCategoryOn(STATE eState)
    {
        OnInitBtn();

        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnFreindSearchOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnListOff");
        ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnReseachJoinOff");

        ConstData.GetChildTransform(m_sRt.transform, "BtnRt0Name").GetComponent<UILabel>().text = Language.Get("BtnSearchLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt1Name").GetComponent<UILabel>().text = Language.Get("BtnListLabel", "Ui_Btn");
        ConstData.GetChildTransform(m_sRt.transform, "BtnRt2Name").GetComponent<UILabel>().text = Language.Get("BtnJoinLabel", "Ui_Btn");

        // FriendList, FriendSearch and ResearchJoin each light one button; any other state leaves
        // all three Off.
        if (eState == STATE.FriendList)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt1", "BtnListOn");
        }
        else if (eState == STATE.FriendSearch)
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt0", "BtnFreindSearchOn");
        }
        else if (eState == STATE.ResearchJoin )
        {
            ConstData.SetChangeSprite(m_sRt.gameObject, "BtnRt2", "BtnReseachJoinOn");
        }
        m_oBtnRt3.gameObject.SetActive(false);
    }

    /// <summary>
    /// Calls OnEffect on the BtnSpineEffect child of each of the four buttons; the loop does not
    /// check whether BtnRt3 is active.
    /// </summary>
    public void SetBtnSpineEffect()
    {
        for (int i = 0; i < m_arrBtnSpineEffect.Count; i++)
        {
            GameObject oBtn = m_arrBtnSpineEffect[i];
            GameObject oSpineEff = oBtn.transform.FindChild("BtnSpineEffect").gameObject;
            oSpineEff.GetComponent<BtnEffect>().OnEffect();
        }
    }

}
