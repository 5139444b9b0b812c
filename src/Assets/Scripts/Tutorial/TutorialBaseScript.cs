/*
 * Drives a step-by-step tutorial overlay. Awake finds the girl, guide label, backdrop, arrow and
 * buttons among the children. SetManager then loads the step list for the current tutorial state
 * and shows the first step. Each SetView call advances one step until the list runs out, when the
 * object destroys itself and sends Resume to the manager. Each step names AllEtcAction methods
 * that SendMessage runs when the step appears, and a strBtnAction method run when an allowed
 * button is pressed. Steps advance by a tap on Btn, by the Update timer, or by a subclass calling
 * SetView.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialBaseScript : MonoBehaviour 
{
    /// <summary>
    /// Steps for the current tutorial state, read in order by SetView through m_iIndex.
    /// </summary>
    protected List<TutorialInfo> ListTutorial;                  // 튜토리얼이정보 리스트

    protected GameObject m_oManager;
    protected GameObject m_oBtn;                                // 버튼

    protected GameObject m_oGirl;                               // 여자

    protected GameObject m_oBtnSkip;                            // 스킵버튼

    protected SkeletonAnimation m_sGirl;                        // 스파인 데이터
    protected UILabel       m_tGuide;                           // 가이드 문구

    protected SpriteRenderer m_sBack;                           // 뒤에 뒷지

    protected GameObject m_oArrow;                              // 화살표

    protected TutorialInfo m_cTutorialInfo;                     // 현제튜토리얼 정보

    /// <summary>
    /// NetLoadingFail overwrites this on each failure, and CallBackReload requeues whatever it
    /// holds at that moment.
    /// </summary>
    protected WWWObject m_wNetFail;                             // 네트워크 실패할때 쓰는것이다.

    /// <summary>
    /// Counts seconds only while the current step has m_bAutoTimeNext set; SetView resets it to 0
    /// each time it shows a step.
    /// </summary>
    protected float m_fTime;                                    // 대기시간 체크그거

    protected Vector3 BaseGirlPos = new Vector3(-460, 0, 0);    // 여자 기본위치
    protected Vector3 FadeGirlPos = new Vector3(-2000, 0, 0);    // 여자 나가는 위치

    /// <summary>
    /// SetView resets this to 0 and Update grows it every frame; PressTutorial and PressTuto ignore
    /// presses until it reaches 0.5 seconds.
    /// </summary>
    protected float m_fCheckTime = 0;       // 누를수 없게 하기위해서 체크타임

    /// <summary>
    /// Index of the next step to show, not the one on screen: SetView reads ListTutorial[m_iIndex]
    /// and then increments it.
    /// </summary>
    protected int m_iIndex = 0;             // 현제 인덱스

    public int m_iStateIndex = 0;           // 현제 튜토리얼 인덱스인데 치트를 쓸라고 공개해용

    protected GameObject m_oSelectBtn = null;  // 버튼을 한번만 누르게 해서 눌른버튼을 저장해서 유지한다.
    protected ControlUserInfo m_sUserInfo;
    protected GameData m_sGameData;


    //초기화
    protected virtual void Awake()
    {
        m_sUserInfo = GameManager.Instance.ControlUser;
        m_sGameData = GameManager.Instance.ControlGame;

        // Awake expects the children GirlControl/Girl (with a SkeletonAnimation and a Label
        // child), Back, Arrow, Btn and BtnSkip; if any is missing, the FindChild chain throws.
        GameObject oControl = base.transform.FindChild("GirlControl").gameObject;
        m_oGirl = oControl.transform.FindChild("Girl").gameObject;

        m_sGirl = m_oGirl.GetComponent<SkeletonAnimation>();

        m_sBack = base.transform.FindChild("Back").GetComponent<SpriteRenderer>();

        m_tGuide = m_oGirl.transform.FindChild("Label").GetComponent<UILabel>();

        m_oGirl.transform.localPosition = BaseGirlPos;

        m_oArrow = base.transform.FindChild("Arrow").gameObject;
        m_oArrow.SetActive(false);

        m_oBtn = base.transform.FindChild("Btn").gameObject;

        // Both buttons name PressTutorial, which tells the skip button apart from Btn by the
        // pressed object's name.
        ConstData.SetBtn(base.gameObject, "Btn", "PressTutorial", this);

        m_oBtnSkip = base.transform.FindChild("BtnSkip").gameObject;

        ConstData.SetBtn(m_oBtnSkip, "BtnSkip", "PressTutorial", this);
        // Skip starts hidden; a subclass can show it again in OnInit, which runs after this.
        m_oBtnSkip.SetActive(false);

        // The backdrop starts as opaque white; UpdateValue later changes only its alpha.
        m_sBack.color = Color.white;

        DataManager.Instance.SetChildFont(transform);

        // OnInit runs last, so overrides can use every reference found above.
        OnInit();
    }


    public virtual void OnInit()
    {
    }


    //매니저설정
    public virtual void SetManager(GameObject oManager)
    {
        // 튜토리얼을 여기서 받아오니까 
        ListTutorial = DataManager.Instance.DicAllTutorial[GameManager.Instance.CurTutorialState];

        m_oManager = oManager;

        // An empty step list ends the tutorial at once with the same destroy-and-Resume pair
        // SetView uses at the end of the list.
        if (0 >= ListTutorial.Count)
        {
            Destroy(gameObject);

            m_oManager.SendMessage("Resume");

            return;
        }

        m_iIndex = 0;
        // SetView reassigns this from the same index, so this line only gives m_cTutorialInfo a
        // value before the first view.
        m_cTutorialInfo = ListTutorial[m_iIndex];

        SetView();
    }


    protected virtual void SetView()
    {
        // Resetting the check time starts the half-second press lock for the new step.
        m_fCheckTime = 0;

        // 다음 뷰
        if (ListTutorial.Count > m_iIndex)
        {    
            // Example with three steps: three calls show steps 0, 1 and 2 and leave m_iIndex at 3;
            // the fourth call fails 3 > 3 and ends the tutorial.
            m_cTutorialInfo = ListTutorial[m_iIndex];

            if(false == string.IsNullOrEmpty(m_cTutorialInfo.strContent) )
            {
                // The text is looked up in the Tutorial table, literal backslash-n pairs become
                // real line breaks, and the result is wrapped in an NGUI black colour tag.
                m_tGuide.text = string.Format( "[000000]{0}[-]", Language.Get(m_cTutorialInfo.strContent, "Tutorial").Replace("\\n", "\n") );
            }
            else m_tGuide.text = string.Empty;

            // The index is incremented before PressAction, so an action that calls SetView moves
            // on to the following step instead of repeating this one.
            m_iIndex++;

            m_fTime = 0;

            m_iStateIndex = m_cTutorialInfo.iId;

            // Actions run before the animation and button state below are set, so those settings
            // override anything an action changes on them.
            PressAction();

            if (true == m_cTutorialInfo.IsAssistAction)
            {
                m_sGirl.state.SetAnimation(0, m_cTutorialInfo.AssistAction.ToString(), true);
            }

            // A step that waits on a specific button hides Btn, and PressTutorial also ignores
            // taps for it; such steps are left to PressTuto and its strBtnAction handler.
            if (true == m_cTutorialInfo.OnBtn)
            {
                m_oBtn.SetActive(false);
            }
            else m_oBtn.SetActive(true);

            ConstData.ChangeLayersRecursively(transform, "View");
        }
        // 끝
        else
        {
            Destroy(gameObject);

            m_oManager.SendMessage("Resume");
        }
    }

    // 튜토리얼에 뜰떄 실행하는 액션
    private void PressAction()
    {
        // Each name is sent to this GameObject, so any component on it, including a subclass, can
        // define the method; with Unity's default options, a name that no component defines is
        // logged as an error.
        for (int i = 0; i < m_cTutorialInfo.AllEtcAction.Count; i++ )
        {
            string strMethod = (string)m_cTutorialInfo.AllEtcAction[i];

            SendMessage(strMethod);
        }
    }


    // 창을 누르면
    public virtual void PressTuto(GameObject oBtn)
    {
        // 아주 딜레이 주기
        if (0.5f > m_fCheckTime) return;

        // 버튼을 눌릴수 있을때
        if (true == m_cTutorialInfo.OnBtn)
        {
            //  한개만 
            if (true == m_cTutorialInfo.IsBtnNamePass)
            {
                SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);               //Mark - BUTTONSELECT Location.
                // Name-pass steps forward any pressed button; the handler receives the name and
                // decides what to do with it.
                SendMessage(m_cTutorialInfo.strBtnAction, oBtn.name);
            }
            else if (true == m_cTutorialInfo.AllCheckBtn.Contains(oBtn.name))
            {
                SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);             //Mark - BUTTONSELECT Location.

                // Only presses accepted through AllCheckBtn record m_oSelectBtn; presses on other
                // buttons are dropped silently.
                m_oSelectBtn = oBtn;

                SendMessage(m_cTutorialInfo.strBtnAction, oBtn.name);
            }
        }
    }

    public virtual void PressSkip()
    {
    }


    /// <summary>
    /// The skip check comes first, so skip works during the press lock and on timed or button-only
    /// steps; other taps advance only plain dialogue steps, once 0.5 seconds have passed.
    /// </summary>
    public void PressTutorial(GameObject oBtn)
    {
        // 스킵이면
        if ("BtnSkip" == oBtn.name)
        {
            SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);               //Mark - BUTTONSELECT Location.

            PressSkip();
            return;
        }


        // 타이머 쓰고있으면 버튼 지우자
        // 넥스트 자동 
        if (true == m_cTutorialInfo.m_bAutoTimeNext) return;
        // 대화만 넘기게 할꺼면
        if (true == m_cTutorialInfo.OnBtn) return;

        // 아주 딜레이 주기
        if (0.5f > m_fCheckTime) return;

        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);                       //Mark - BUTTONSELECT Location.

        SetView();
    }


    // 업데이트로 자동 시간 넘기기
    private void Update()
    {
        m_fCheckTime += Time.deltaTime;

        // 조건이 됬으면
        if (true == m_cTutorialInfo.m_bAutoTimeNext)
        {
            m_fTime += Time.deltaTime;

            // The comparison is strictly greater: with m_fNextTime 2, the step advances on the
            // first frame where the summed deltas exceed 2.
            if (m_cTutorialInfo.m_fNextTime < m_fTime)
            {
                SetView();
            }
        }
    }

    // 처음 그냥나오는 튜토리얼 페이드 인
    protected void FadeinGirl()
    {
        Hashtable ht = new Hashtable();
        // iTween moves the girl back to BaseGirlPos in local space over 0.5 seconds.
        ht["position"] = BaseGirlPos;
        ht["time"] = 0.5f;
        ht["islocal"] = true;

        iTween.MoveTo(m_oGirl, ht);

        m_tGuide.text = string.Format("[000000]{0}[-]", Language.Get(m_cTutorialInfo.strContent, "Tutorial").Replace("\\n", "\n"));
    }


    // 튜토리얼 페이드 아웃
    protected void FadeOutGirl()
    {
        // The text is cleared before the girl slides off to FadeGirlPos.
        m_tGuide.text = string.Empty;

        Hashtable ht = new Hashtable();
        ht["position"] = FadeGirlPos;
        ht["time"] = 0.5f;
        ht["islocal"] = true;

        iTween.MoveTo(m_oGirl, ht);
    }

    // 뒤에 흐리게 페이드인 시키기
    private void BackFadeIn()
    {
        Hashtable ht = new Hashtable();
        ht["from"] = 0.01f;
        ht["to"] = 1.0f;
        ht["time"] = 1.2f;
        // iTween calls UpdateValue on this object with each interpolated value, so all four fades
        // drive only the backdrop alpha; here it goes from 0.01 to 1 over 1.2 seconds.
        ht["onupdate"] = "UpdateValue";
        ht["onupdatetarget"] = gameObject;

        iTween.ValueTo(gameObject, ht);
    }


    protected void BackFadeOutBtn()
    {
        Hashtable ht = new Hashtable();
        ht["from"] = 0.0f;
        // Raises the alpha from 0 to 0.7 in 0.1 seconds; BackFadeInBtn is its exact reverse.
        ht["to"] = 0.7f;
        ht["time"] = 0.1f;
        ht["onupdate"] = "UpdateValue";
        ht["onupdatetarget"] = gameObject;

        iTween.ValueTo(gameObject, ht);
    }

    protected void BackFadeInBtn()
    {
        Hashtable ht = new Hashtable();
        ht["from"] = 0.7f;
        ht["to"] = 0.0f;
        ht["time"] = 0.1f;
        ht["onupdate"] = "UpdateValue";
        ht["onupdatetarget"] = gameObject;

        iTween.ValueTo(gameObject, ht);
    }


    // 뒤에 검정으로 페이드 아웃
    protected void BackFadeOut()
    {
        Hashtable ht = new Hashtable();
        ht["from"] = 1.0f;
        ht["to"] = 0.01f;
        ht["time"] = 0.3f;
        ht["onupdate"] = "UpdateValue";
        ht["onupdatetarget"] = gameObject;

        iTween.ValueTo(gameObject, ht);
    }

    // 페이드인 페이드 아웃 같이 처리하는 함수
    protected void UpdateValue(float fValue)
    {
        // The colour stays white, so only the tweened alpha changes the sprite.
        m_sBack.color = new Color(1.0f, 1.0f, 1.0f, fValue);
    }


    // 화살표 끄기용
    protected void ArrowNonActive()
    {
        m_oArrow.SetActive(false);
    }


    // 네트워크가 실패
    protected void NetLoadingFail(WWWObject wObj)
    {
        GameObject oFail = CreateNetFail();

        NetFailScript sScript = oFail.GetComponent<NetFailScript>();

        m_wNetFail = wObj;

        // Points the panel's CallBack at CallBackReload, which resubmits the request stored just
        // above.
        sScript.CallBack = CallBackReload;
    }

    // 네트워크가 실패했을때 다시 로딩하는것
    protected GameObject CreateNetFail()
    {
        GameObject oNetFail = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));

        oNetFail.transform.localPosition = Vector3.one * 90000;

        oNetFail.transform.localScale = Vector3.one;

        return oNetFail;
    }


    protected void CallBackReload()
    {
        WWWManager.Instance.AddQueue(m_wNetFail);
    }


    protected virtual void EndTutorial()
    {
        // Returns the manager's hierarchy to the UI layer, undoing View layers set during the
        // steps.
        ConstData.ChangeLayersRecursively(m_oManager.transform, "UI");

        Destroy(gameObject);

        // The stage is removed from DicMenuState and recorded as CompleteTutorialMenu; the check
        // below only logs if the key is still present.
        GameManager.Instance.DicMenuState.Remove(m_sGameData.ViewStage);
        GameManager.Instance.CompleteTutorialMenu = m_sGameData.ViewStage;

        if (GameManager.Instance.DicMenuState.ContainsKey(m_sGameData.ViewStage))
        {
            Debug.Log("cibtaasdkfj");
        }


        // Re-enables every UIScrollView under the manager, including ones that SetScroll turned
        // off.
        UIScrollView[] aScroll = m_oManager.GetComponentsInChildren<UIScrollView>();

        for (int i = 0; i < aScroll.Length; i++)
        {
            aScroll[i].enabled = true;
        }
    }


    public virtual void SetInitState()
    {
    }


    protected void SetScroll(GameObject oControl, bool bScroll)
    {
        UIScrollView sScroll = oControl.GetComponent<UIScrollView>();

        // Does nothing when the control has no UIScrollView.
        if (null == sScroll) return;

        sScroll.enabled = bScroll;
    }
}
