/*
 * Shows the currently selected notice from MenuData in a popup, filling the title and body text on
 * init and, when the notice has an image URL, downloading that image in a coroutine and moving the
 * body text below it. Pressing BtnMain or Escape destroys the popup and puts the menu manager back
 * into the Notice state.
 */
using UnityEngine;
using System.Collections;

public class PopupNoticeScript : PopupBaseScript
{
    private UILabel m_tContent;

    public override void OnInit()
    {
        InitNotice();
    }

    #region OnInit Func
    private void InitNotice()
    {
        UILabel uTitle = ConstData.GetChildTransform(this.transform, "txtTitle").GetComponent<UILabel>();
        m_tContent = ConstData.GetChildTransform(this.transform, "txtContent").GetComponent<UILabel>();

        uTitle.text = MenuData.SelectNotice.strTitle;
        m_tContent.text = MenuData.SelectNotice.strContent;
        // Without an image the body text sits high in the popup; LoadTexture moves it down only
        // after a download finishes.
        m_tContent.transform.localPosition = new Vector3(-408,200,0);

        if (string.IsNullOrEmpty(MenuData.SelectNotice.strImage) == false)
            StartCoroutine(LoadTexture(MenuData.SelectNotice.strImage));
    }

    IEnumerator LoadTexture(string strUrl)
    {       
        WWW www = new WWW(MenuData.SelectNotice.strImage);
        yield return www;

        UITexture uImage = ConstData.GetChildTransform(this.transform, "Texture").GetComponent<UITexture>();
        uImage.mainTexture = www.texture;
        uImage.MakePixelPerfect();
        // Moves the text from y 200 to y -85 so it sits below the newly sized image.
        m_tContent.transform.localPosition = new Vector3(-408, -85, 0);

    }

    #endregion


    void Update()
    {
        InputBack();
    }


    #region Button Func
    void InputBack()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
                return;
            // Escape is ignored while the menu tutorial runs or until the base class allows touch
            // input.
            if (m_bTouch == false)
                return;

            Destroy(this.gameObject);
            m_sManager.SetState(STATE.Notice);
        }
    }
    public override void OnPress(GameObject oBtn)
    {
        Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if ("BtnMain" == oBtn.name)
        {
            Destroy(this.gameObject);
            m_sManager.SetState(STATE.Notice);
        }
    }
    #endregion
}
