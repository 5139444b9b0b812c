/*
 * Confirms a PvP start that depends on the player's USB count, which is shown on the USB button.
 * Yes with at least one USB fades out and raises the PvpStart net state. Yes with none reopens the
 * screen underneath and adds the charge message with the shop category set to USB. The USB button
 * opens the shop on that category, and No or Escape restores the screen underneath, its home
 * button and its fades.
 */
using UnityEngine;

public class PopupUseUsbScript : PopupBaseScript
{
		public override void OnInit ()
		{
				GameObject oControl = transform.FindChild ("Control").gameObject;
				GameObject oBtnUsb = oControl.transform.FindChild ("BtnUsb").gameObject;
				GameObject oBtnOk = oControl.transform.FindChild ("BtnOk").gameObject;
				GameObject oBtnNo = oControl.transform.FindChild ("BtnNo").gameObject;

				UILabel tContent = oControl.transform.FindChild ("txtPopupContent").GetComponent <UILabel> ();
				UILabel tUsbCount = oControl.transform.FindChild ("BtnUsb").transform.FindChild ("txtUsbCount").GetComponent <UILabel> ();

				ConstData.SetBtn (gameObject, "BtnUsb", "Press", this);
				ConstData.SetBtn (gameObject, "BtnOk", "Press", this);
				ConstData.SetBtn (gameObject, "BtnNo", "Press", this);

				oBtnOk.transform.FindChild ("Label").GetComponent <UILabel> ().text = Language.Get ("BtnYesLabel", "Ui_Btn");
				oBtnNo.transform.FindChild ("Label").GetComponent <UILabel> ().text = Language.Get ("BtnNoLabel", "Ui_Btn");
				tContent.text = Language.Get ("UseUsbContent", "Ui");
				tUsbCount.text = m_sUserInfo.Usb.ToString ();
		}

		public override void OnPress (GameObject oBtn)
		{
				if ("BtnOk" == oBtn.name) {
						if (0 < m_sUserInfo.Usb) {
								Exit ();
								m_sManager.TotalFade (true);
								NetData.SetNetState (NetState.PvpStart);
						} else {
								Exit ();
								Destroy (this.gameObject);
								m_sManager.GetStateObject ().SetActive (true);
								MenuData.ShopCategory = ShopCategory.USB;
								m_sManager.AddPopup (m_sManager.GetStateObject (), AddPopup.ChargeMessage);
						}
				} else if ("BtnNo" == oBtn.name) {
						BtnNo ();
				} else if ("BtnUsb" == oBtn.name) {
						// Setting the category first lets the shop open scrolled to its USB cards.
						MenuData.ShopCategory = ShopCategory.USB;
						m_sManager.SetPopupState (PopupState.Shop);	
				}
		}

		private void Update ()
		{
				InputBack ();
		}

		private void InputBack ()
		{
				if (Input.GetKeyDown (KeyCode.Escape) && 
						!Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {
						BtnNo ();
				}
		}

		private void BtnNo ()
		{
				// Points the home button back at the screen underneath before this popup goes
				// away, then reactivates that screen and turns both fades back on.
				m_sManager.SetBtnHomeEvent ("Press", m_sManager.GetStateObject ().GetComponent <MonoBehaviour> ());
				Destroy (this.gameObject);
				Exit ();
				m_sManager.GetStateObject ().SetActive (true);
				m_sManager.TotalFade (true);
				m_sManager.BtFade (true);
		}
}
