/*
 * Confirmation popup shown when a currency runs short. The message comes from
 * MenuData.ShopCategory; Yes closes the popup and opens the shop, while No or Escape only closes
 * it. Closing resumes the manager and restores the saved menu state.
 */
using UnityEngine;

public class PopupChargeMessageScript : AddPopupBaseScript 
{
    public override void OnInit()
    {		
		Singleton<DataManager>.Instance.SetChildFont(this.transform.transform);

        GameObject oControl = transform.FindChild("oControl").gameObject;

        GameObject oBtnOk = oControl.transform.FindChild("BtnOk").gameObject;
        GameObject oBtnNo = oControl.transform.FindChild("BtnNo").gameObject;
        oBtnOk.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnYesLabel", "Ui_Btn");
        oBtnNo.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnNoLabel", "Ui_Btn");

        UILabel oTxtContent = oControl.transform.FindChild("txtContent").GetComponent<UILabel>();

        if (MenuData.ShopCategory == ShopCategory.Diamond)
        {
            // Localized text carries line breaks as a literal backslash-n pair, which is turned
            // into real newlines. Categories other than these four leave the label text unchanged.
            oTxtContent.text = Language.Get("DiamondLow", "Ui").Replace("\\n", "\n");
        }
        else if (MenuData.ShopCategory == ShopCategory.USB)
        {
            oTxtContent.text = Language.Get("USBLow", "Ui").Replace("\\n", "\n");
        }
        else if (MenuData.ShopCategory == ShopCategory.Gold)
        {
            oTxtContent.text = Language.Get("IsChargeGold", "Ui").Replace("\\n", "\n");
        }
        else if (MenuData.ShopCategory == ShopCategory.Thunder)
        {
            oTxtContent.text = Language.Get("ThunderLow", "Ui").Replace("\\n", "\n");
        }

        ConstData.SetBtn(this.gameObject, "BtnOk", "Press", this);
        ConstData.SetBtn(this.gameObject, "BtnNo", "Press", this);
    }

    public override void OnPress(GameObject oBtn)
    {
        SoundManager.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

        if ("BtnOk" == oBtn.name)
        {
            // Exit runs first, and the shop is set afterwards: as a full state when the menu is
            // already in Shop, otherwise as a popup.
            Exit();
          
            if (m_sManager.MenuData.IsState(STATE.Shop))
            {
                m_sManager.SetState(STATE.Shop);
                 
            }
            else
            {
                 m_sManager.SetPopupState(PopupState.Shop);
            }
        }
        else if ("BtnNo" == oBtn.name)
        {
            Exit();           
        }
    }

    public override void OnExit()
    {
        // Destroy is deferred to frame end, so Resume and the state restore below still run.
        Destroy(this.gameObject);
        m_sManager.Resume();
        m_sManager.SetState(MenuData.State);
    }
		
    void Update()
    {		
        InputBack();
    }

    /// <summary>
    /// Escape acts like No, but only outside the menu tutorial stage and while m_bTouch is set.
    /// </summary>
    void InputBack()
    {
        // Esc
        if (Input.GetKeyDown(KeyCode.Escape) && !GameManager.Instance.IsMenuTutorialStage && m_bTouch)
        {
            Exit();
        }
    }
}
