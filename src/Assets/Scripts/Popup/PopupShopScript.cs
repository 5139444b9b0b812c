/*
 * Builds the shop from every payment entry except event items, placing one card prefab per entry
 * from left to right. It then scrolls to a preset spot for MenuData.ShopCategory. A card press
 * parses the card's number into MenuData.SelectPay. Entry 0 starts an ad-offer request with a cash
 * bonus; any other entry closes the shop and opens the Charge popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupShopScript : PopupBaseScript
{
		private GameObject SHOP;

		public override void OnAwake ()
		{
				// The card prefab is loaded once here and cloned for each entry in OnInit.
				SHOP = (GameObject)Resources.Load ("MainUi/ShopCardSlot");
		}

		public override void OnInit ()
		{
				//Common
				m_sManager.BtFadeIn ();

				GameObject oSlot = transform.FindChild ("Panel").gameObject;

				UILabel tContent = ConstData.GetChildTransform (transform, "txtContent").GetComponent <UILabel> ();

				// 상점 설명
				tContent.text = Language.Get("SubscriptionGuide0", "Ui").Replace("\\n", "\n");

				for (int i = 0; i < oSlot.transform.childCount; i++) {
						Destroy (oSlot.transform.GetChild (i).gameObject);
				}

				float iStartOffSetX = 0.0f;
				int iIndex = 0;
				List<PaymentData> aPaymentTotal = Singleton <DataManager>.Instance.GetAllPayment ();
				for (int i = 0; i < aPaymentTotal.Count; i++) {
						PaymentData data = aPaymentTotal[i];

						// Exclude Event Item
						if (data.Catergory == PaymentCategory.event1) {
							continue;
						}

						// The name uses i, the index in the full payment list, while the position
						// uses iIndex, the count of placed cards, so names skip the numbers of
						// excluded event items and OnPress still recovers the list index.
						GameObject oCard = Instantiate (SHOP) as GameObject;
						oCard.name = string.Format ("ShopCard{0}", i);

						oCard.transform.parent = transform.FindChild ("Panel").transform;
						// Cards sit 285 apart starting at x -430, e.g. -430, -145, 140.
						oCard.transform.localPosition = new Vector3 (iStartOffSetX + (285 * iIndex) - 430.0f, 20.0f, 0.0f);
						oCard.transform.localScale = Vector3.one;

						//Btn Event
						oCard.transform.FindChild ("BtnCost").GetComponent <UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oCard);
						oCard.transform.FindChild ("BtnFree").GetComponent <UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oCard);

						if (data.Catergory == PaymentCategory.Free) {
								oCard.SendMessage ("SetFreePayment", data);
						} else {
								oCard.SendMessage ("SetPayment", data);
						}
						
						iIndex++;
				}

				// scroll position by category
				if (MenuData.ShopCategory == ShopCategory.None) {
						transform.FindChild ("ScrollBar").GetComponent <UIScrollBar> ().value = 0.0f;
				} else if (MenuData.ShopCategory == ShopCategory.Gold) {
						transform.FindChild ("ScrollBar").GetComponent <UIScrollBar> ().value = 0.0f;
				} else if (MenuData.ShopCategory == ShopCategory.Thunder) {
						transform.FindChild ("ScrollBar").GetComponent <UIScrollBar> ().value = 0.587f;
				} else if (MenuData.ShopCategory == ShopCategory.USB) {
						transform.FindChild ("ScrollBar").GetComponent <UIScrollBar> ().value = 0.922f;
				}
		}

		public override void OnPress (GameObject oBtn)
		{
				Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

				if ("BtnMain" == oBtn.name) {
						Exit ();
				}

				if (oBtn.name.Contains ("ShopCard")) {
						string str = oBtn.name.Replace ("ShopCard", string.Empty);
						int iId = int.Parse (str);
						MenuData.SelectPay = iId;
						if (0 == iId) {
								MenuData.NetAdBonus = AdBonus.Cash;
								Singleton <GameManager>.Instance.requestMBEOffers(false);
						} else {
								gameObject.SetActive (false);
								Destroy (this.gameObject);
								m_sManager.SetPopupState (PopupState.Charge);
						}
				}
		}

		public override void OnExit ()
		{
				Destroy (this.gameObject);
				m_sManager.SetState(m_sManager.MenuData.State);
		}

		private void Start ()
		{
		}

		private void Update ()
		{
				InputBack ();
		}

		private void InputBack ()
		{
				if (Input.GetKeyDown (KeyCode.Escape) && 
						!Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {
						Exit ();
				}
		}
}
