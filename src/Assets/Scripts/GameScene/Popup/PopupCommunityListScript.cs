/*
 * Shows a community popup whose buttons open forum, Facebook or YouTube web views through the
 * manager. OnInit fades the screen in, hides the home button and routes every button to Press on
 * this script. OnPress picks an action by button name and then always calls Exit. Update also
 * closes the popup on Escape.
 */
using UnityEngine;

/// <summary>
/// 커뮤니티 리스트 팝업을 처리하는 스크립트
/// </summary>
public class PopupCommunityListScript : AddPopupBaseScript
{
    /// <summary>
    /// 메뉴의 팝업창 초기화
    /// </summary>
    public override void OnInit()
    {
        m_sManager.TotalFade(true);
        m_sManager.BtFade(true);
        m_sManager.SetBtnHome(false);
        // Makes this popup the target of the manager's button events before the three child
        // buttons are wired to the same handler.
        m_sManager.SetBtnEvent("Press", this);

        GameObject Forum = transform.FindChild("BtnForum").gameObject;
        GameObject Facebook = transform.FindChild("BtnFacebook").gameObject;
        GameObject Youtube = transform.FindChild("BtnYoutube").gameObject;

        ConstData.SetBtn(Forum, "BtnForum", "Press", this);
        ConstData.SetBtn(Facebook, "BtnFacebook", "Press", this);
        ConstData.SetBtn(Youtube, "BtnYoutube", "Press", this);
    }

    /// <summary>
    /// 뒤로가기, 커뮤니티 버튼 이벤트 처리
    /// </summary>
    /// <param name="oBtn"></param>
    public override void OnPress(GameObject oBtn)
    {
        // Matching is by GameObject name, so a button with any other name does nothing here but
        // still reaches Exit.
        if ("BtnMain" == oBtn.name) // 메뉴로 가기
        {
            m_sManager.TotalFade(false);
            m_oControl.GetComponent<PanelMainScript>().SetMainBtn();
        }
        else if ("BtnForum" == oBtn.name)
        {
            m_sManager.ShowWebView(WebViewType.Forum);
        }
        else if ("BtnFacebook" == oBtn.name)
        {
            m_sManager.ShowWebView(WebViewType.Facebook);
        }
        else if ("BtnYoutube" == oBtn.name)
        {
            m_sManager.ShowWebView(WebViewType.YouTube);
        }

        // This runs after every branch, so opening a web view also closes the popup.
        Exit();
    }

    /// <summary>
    ///  팝업창 Exit
    /// </summary>
    public override void OnExit()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 업데이트
    /// </summary>
    private void Update()
    {
        InputBack();
    }

    /// <summary>
    /// 뒤로가기 버튼
    /// </summary>
    private void InputBack()
    {
        // Escape does nothing during the menu tutorial stage or while m_bTouch is false.
        if (Input.GetKeyDown(KeyCode.Escape) && (false == Singleton<GameManager>.Instance.IsMenuTutorialStage))
        {
            if (true == m_bTouch)
            {
                // This clears the fade like BtnMain does, but it does not restore the main
                // buttons.
                m_sManager.TotalFade(false);
                Exit();
            }
        }
    }
}
