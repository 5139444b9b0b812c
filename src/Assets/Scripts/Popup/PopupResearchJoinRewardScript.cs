/*
 * Shows one reward taken from the front of the MenuData.TotalReward queue and removes it, so each
 * opening of the popup consumes one entry. The reward's fields are checked in a fixed order (cash,
 * gold, USB, thunder, heart, then DNA), and only the first positive one is shown. Currencies use
 * the Gold panel with a matching icon and count, while DNA uses the Dna panel with its star row. A
 * flash tween and sound play on open. Closing by button or Escape returns to ResearchJoin with the
 * fade restored, or otherwise to MenuData.State.
 */
using UnityEngine;
using System;

public class PopupResearchJoinRewardScript : PopupBaseScript
{
		public override void OnInit ()
		{
				//Common
				m_sManager.BtFade (false);

				//Control
				GameObject oControl = transform.FindChild ("Control").gameObject;
				GameObject oGold = oControl.transform.FindChild ("Gold").gameObject;
				GameObject oDna = oControl.transform.FindChild ("Dna").gameObject;

				//Title
				UILabel tTitle = transform.FindChild ("TitleLine").transform.FindChild ("txtTitle").GetComponent <UILabel> ();
				UILabel tGuide = transform.FindChild ("txtGuide").GetComponent <UILabel> ();
				UILabel tCount = oGold.transform.FindChild ("txtCount").GetComponent <UILabel> ();
				UISprite spIcon = oGold.GetComponent <UISprite> ();
				//OkBtn
				ConstData.SetBtn (gameObject, "BtnOk", "Press", this);
				UILabel tLabelOk = transform.FindChild ("BtnOk").FindChild ("Label").GetComponent <UILabel> ();
				

				//Content
				tTitle.text = Language.Get ("GetReward", "Ui");
				tLabelOk.text = Language.Get ("BtnOkLabel", "Ui_Btn");

				string strText = string.Empty;
				// With an empty queue neither panel is hidden and the guide text ends up empty.
				if (0 < MenuData.TotalReward.Count) {
						RewardInfo info = MenuData.TotalReward [0];
						MenuData.TotalReward.RemoveAt (0);

						//감마석
						if (0 < info.Cash) {
								// Localized strings hold a literal backslash-n sequence, replaced
								// with a real line break here and in the branches below.
								strText = Language.Get ("RewardSocialCash", "Ui").Replace ("\\n", "\n");
								tCount.text = info.Cash.ToString ();
								spIcon.spriteName = "Diamond";
								oDna.SetActive (false);
						} else if (0 < info.Gold) {
								//골드
								strText = Language.Get ("RewardSocialGold", "Ui").Replace ("\\n", "\n");
								tCount.text = info.Gold.ToString ();
								spIcon.spriteName = "Gold";
								oDna.SetActive (false);
						} else if (0 < info.Usb) {
								//USB
								strText = Language.Get ("RewardSocialUsb", "Ui").Replace ("\\n", "\n");
								tCount.text = info.Usb.ToString ();
								spIcon.spriteName = "USB";
								oDna.SetActive (false);
						} else if (0 < info.Thunder) {
								//번개
								strText = Language.Get ("RewardSocialThunder", "Ui").Replace ("\\n", "\n");
								tCount.text = info.Thunder.ToString ();
								spIcon.spriteName = "Thunder";
								oDna.SetActive (false);
						} else if (0 < info.Heart) {
								//하트
								strText = Language.Get ("RewardSocialHeart", "Ui").Replace ("\\n", "\n");
								tCount.text = info.Heart.ToString ();
								spIcon.spriteName = "Heart";
								oDna.SetActive (false);
						} else if (!string.IsNullOrEmpty (info.strType) && !string.IsNullOrEmpty (info.strElement)) {
								//DNA
								DnaInfo infoDna = new DnaInfo ();
								// Enum.Parse throws when strType or strElement is not a member
								// name of DNA or ELEMENT.
								infoDna.eDna = (DNA)Enum.Parse (typeof(DNA), info.strType);
								infoDna.eElement = (ELEMENT)Enum.Parse (typeof(ELEMENT), info.strElement);
								infoDna.eStar = (STAR)info.Grade;
								oDna.SendMessage ("SetDnaInfo", infoDna);
								strText = Language.Get ("RewardSocialDna", "Ui").Replace ("\\n", "\n");
							
								int iMaxCount = 4;
								// Star0 to Star3 are shown while their index is below the star
								// value, e.g. a value of 2 shows Star0 and Star1 and hides the
								// other two.
								for (int i = 0; i < iMaxCount; i++) {
										GameObject oStarControl = oDna.transform.FindChild ("ControlStar").gameObject;
										GameObject oStar = oStarControl.transform.FindChild ("Star" + i).gameObject;
										if ((int)infoDna.eStar > i) {
												oStar.SetActive (true);
										} else {
												oStar.SetActive (false);
										}
								}
								oGold.SetActive (false);
						} else {
								D.log ("Dna Reward error");
						}
				}

				tGuide.text = strText;

				Flash ();
		}

		private void Flash ()
		{
				Singleton<SoundManager>.Instance.Play(SFXINDEX.Gacha_page1, false);
				GameObject oFlash = transform.FindChild ("FlashEffect").gameObject;
				oFlash.SetActive (true);
				// Resetting first makes the alpha tween replay from its start rather than continue
				// from where it last stopped.
				oFlash.GetComponent<TweenAlpha> ().ResetToBeginning ();
				oFlash.GetComponent<TweenAlpha> ().PlayForward ();
		}

		public override void OnPress (GameObject oBtn)
		{
				Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

				if ("BtnOk" == oBtn.name) {
						Exit ();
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
						Exit ();
				}
		}

		public override void OnExit ()
		{
				Destroy (this.gameObject);

				// The fade switched off in OnInit is switched back on only when returning to
				// ResearchJoin.
				if (MenuData.IsState (STATE.ResearchJoin)) {
						m_sManager.SetState (STATE.ResearchJoin);
						m_sManager.BtFade (true);
				} else {
						m_sManager.SetState (MenuData.State);
				}
		}
}
