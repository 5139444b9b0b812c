/*
 * Base behaviour for menu popups, driven in a fixed order. SetManager wires in the menu manager's
 * data and enables input after a short delay, and Init then registers the shared top-bar buttons
 * and sets up quest guidance. Button presses go through Press to PressUpBar, which handles the
 * shared buttons and passes anything else to the OnPress hook. While a quest is running, a
 * notification marker is attached to the button named by the current quest step and follows it
 * every frame. Subclasses extend this through the empty virtual hooks.
 */
using System.Collections;
using UnityEngine;

public class PopupBaseScript : MonoBehaviour
{

    protected MainMenuManagerScript m_sManager;

    protected MenuDataScript  MenuData;
    protected ConfigData      Config;
    protected NetDataScript   NetData;

    protected ControlUserInfo m_sUserInfo;
    protected GameData        m_sGameData;
    protected ControlEtc      m_sEtcData;

    /// <summary>
    /// Press ignores all input until this is true, which SetTouch sets 0.3 seconds after
    /// SetManager.
    /// </summary>
    public bool m_bTouch;
    /// <summary>
    /// When set through NotResetTouch before the delay ends, it stops SetTouch from enabling input.
    /// </summary>
    public bool m_bOnNotTouch;

    protected Transform m_tBtn = null;

    /// <summary>
    /// The controllers are cached here, before OnAwake runs, so subclass OnAwake code can use them.
    /// Menu data is only available after SetManager.
    /// </summary>
    public void Awake()
    {
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;
        m_sEtcData  = Singleton<GameManager>.Instance.ControlEtc;

        OnAwake();
    }

    public virtual void OnAwake()
    {
    }

    /// <summary>
    /// Runs once per SetManager call. The delay keeps a press from reaching a popup that has only
    /// just opened.
    /// </summary>
    IEnumerator SetTouch()
    {
        OnStartSetTouch();
        yield return new WaitForSeconds(0.3f);
        if (!m_bOnNotTouch)
        {
            m_bTouch = true;
        }

        OffStartSetTouch();
    }
    public virtual void OnStartSetTouch()
    {
    }

    public virtual void OffStartSetTouch()
    {
    }
    public virtual void NotResetTouch()
    {
        m_bOnNotTouch = true;
    }

    public virtual void OnTouch()
    {
        m_bTouch = true;
    }

    public virtual void OffTouch()
    {
        m_bTouch = false;
    }

    public virtual void OnSide() { /* 추후에 필요한 경우 오버라이드 합니다. */ }
	public virtual void OnInit() {  }
	
    /// <summary>
    /// Must be called before Init, because Init and the quest methods go through m_sManager and
    /// MenuData.
    /// </summary>
    public virtual void SetManager(MainMenuManagerScript sManager)
    {
        m_sManager  = sManager;
        MenuData    = sManager.MenuData;
        NetData     = sManager.NetData;
        Config      = MenuData.Config;

        Singleton<DataManager>.Instance.SetChildFont(this.transform);
        m_bOnNotTouch = false;
        m_bTouch      = false;
        StartCoroutine(SetTouch());
    }
    /// <summary>
    /// Each named button under the manager's object is routed to this popup's "Press" method. The
    /// quest completion check runs before OnInit and OnSide, and QuestInit runs after the subclass
    /// has set itself up.
    /// </summary>
    protected void Init()
    {
         ConstData.SetBtn(m_sManager.gameObject, "AddThunder", "Press", this);
         ConstData.SetBtn(m_sManager.gameObject, "AddDiamond", "Press", this);

         ConstData.SetBtn(m_sManager.gameObject, "UserInfo", "Press", this);

         ConstData.SetBtn(m_sManager.gameObject, "NumHeart", "Press", this);
    
 
         ConstData.SetBtn(m_sManager.gameObject, "BtnMain", "Press", this);

         Singleton<GameManager>.Instance.ControlQuest.SetMenuManager(m_sManager);
        QuestComplte();
        OnInit();
        OnSide();
        QuestInit();
    }

    /// <summary>
    /// The step for the current quest and popup state either names a method on this object, which
    /// is invoked by SendMessage, or names a child of the manager that becomes the marker's target.
    /// </summary>
    public void SetQuestBtn()
    {
        QuestStep sStep = Singleton<DataManager>.Instance.GetQuestStepState(Singleton<GameManager>.Instance.QuestId, MenuData.CurPopupState.ToString());
        if (null == sStep)
        {
            return;
        }

        if (sStep.IsBtnFunc)
        {
            gameObject.SendMessage(sStep.strBtnFunc);
        }
        else
        {

            m_tBtn = ConstData.GetChildTransform(m_sManager.transform, sStep.strBtn);
        }

        OnQuestInit();
    }
    /// <summary>
    /// The marker is hidden first, so it stays hidden when no quest is running or no target button
    /// is found.
    /// </summary>
    protected void QuestInit()
    {
        Singleton<GameManager>.Instance.m_oNoti.SetActive(false);
        Singleton<GameManager>.Instance.ControlQuest.SetMenuManager(m_sManager);
        QuestComplte();
     
        if (!Singleton<GameManager>.Instance.IsQuestIng) return;

        SetQuestBtn();

        if (null == m_tBtn) return;

        Singleton<GameManager>.Instance.m_oNoti.SetActive(true);
        ConstData.ChangeLayersRecursively(Singleton<GameManager>.Instance.m_oNoti.transform, "UI");
        // Parenting to the button and zeroing local position and scale snaps the marker onto it.
        // Setting parent keeps the world transform, so after it is moved back the marker keeps the
        // button's position and world scale.
        Singleton<GameManager>.Instance.m_oNoti.transform.parent        = m_tBtn;
        Singleton<GameManager>.Instance.m_oNoti.transform.localPosition = Vector3.zero;
        Singleton<GameManager>.Instance.m_oNoti.transform.localScale    = Vector3.one;

        // 다시 부모를 튜터라이얼 오브젝트로 지젖한다.
        Singleton<GameManager>.Instance.m_oNoti.transform.parent = Singleton<GameManager>.Instance.transform;
        StartCoroutine(SetNoti());
    }

    /// <summary>
    /// Loops for as long as Unity keeps the coroutine running. While a target exists it tracks the
    /// target's position every frame. Otherwise it looks the step up again once per second.
    /// </summary>
    IEnumerator SetNoti()
    {
        while (true)
        {
            if (null != m_tBtn)
            {

                Singleton<GameManager>.Instance.m_oNoti.transform.position = m_tBtn.transform.position;
                yield return null;
            }
            else
            {
               
                SetQuestBtn();
                yield return new WaitForSeconds(1f);
            }
        }
    }

    /// <summary>
    /// Either lookup finding a match marks the quest as complete. Both checks always run.
    /// </summary>
    private void QuestComplte()
    {
        if (!Singleton<GameManager>.Instance.IsQuestIng) return;

        QuestStep sStep = Singleton<DataManager>.Instance.GetQuestComplete(Singleton<GameManager>.Instance.QuestId, MenuData.CurPopupState.ToString());
        if (null != sStep)
        {
            Singleton<GameManager>.Instance.QuestProgress = QuestState.Complete;
        }

        if(Singleton<DataManager>.Instance.SetCompleteQuest(Singleton<GameManager>.Instance.QuestId, MenuData.CurPopupState.ToString()))
        {
            Singleton<GameManager>.Instance.QuestProgress = QuestState.Complete; 
        }
    }

    public virtual void OnQuestInit()
    {
    }

    /// <summary>
    /// During the menu tutorial every press goes to the tutorial popup instead.
    /// </summary>
    public void PressUpBar(GameObject oBtn)
    {
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            MenuData.SelectBtn = oBtn;
            MenuData.TutorialPopup.PressTuto(oBtn);
            return;
        }

		if (!gameObject.activeInHierarchy) return;

        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        // The currency buttons open the shop on a matching category, but only when the shop is not
        // already the current state. Inside the shop they fall through to OnPress.
        if (!m_sManager.MenuData.IsState(STATE.Shop))
        {
            if ("AddThunder" == oBtn.name)
            {
                MenuData.ShopCategory = ShopCategory.Thunder;
                m_sManager.SetPopupState(PopupState.Shop);
                return;
            }
            if ("AddGold" == oBtn.name)
            {
                MenuData.ShopCategory = ShopCategory.Gold;
                m_sManager.SetPopupState(PopupState.Shop);
                return;
            }
            if ("AddDiamond" == oBtn.name)
            {
                MenuData.ShopCategory = ShopCategory.Dp;
                m_sManager.SetPopupState(PopupState.Shop);
                return;
            }
        }
      
        if ("NumHeart" == oBtn.name)
        {
            MenuData.GachaState = GACHA.FRIEND;
            m_sManager.SetPopupState(PopupState.Gacha);
            return;
        }

        if ("UserInfo" == oBtn.name)
        {
            m_sManager.SetPopupState(PopupState.UserInfo);
            return;
        }


        // Any other button name, including "BtnMain", is left to the subclass.
        OnPress(oBtn);
    }

    public virtual void Press(GameObject oBtn)
    {
        if (!m_bTouch) return;

        PressUpBar(oBtn);
    }

    public virtual void OnPress(GameObject oBtn)
	{
	}

    public virtual void OnQuestExit()
    {
        Singleton<GameManager>.Instance.m_oNoti.SetActive(false);
    }
    /// <summary>
    /// The marker is hidden before the subclass's exit logic runs.
    /// </summary>
    protected void Exit()
    {
        OnQuestExit();
        OnExit();
    }

    public virtual void OnExit()
    {
    }

    private void Update()
    {
    }
}
