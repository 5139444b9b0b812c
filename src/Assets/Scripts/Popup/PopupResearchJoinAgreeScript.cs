/*
 * Shows a confirmation popup for joining the research held in MenuData.ResearchJoinInfo. OnInit
 * copies that research and lays out its DNA as display-only slots. It then counts the entries in
 * the user's ListFriendResearch and checks whether any of them carries the GameManager's Id, which
 * decides whether the join button is live or greyed out. Pressing join hands the research back
 * through MenuData and raises the ResearchJoinStart net state. The main button or Escape returns
 * to the ResearchJoin state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupResearchJoinAgreeScript : PopupBaseScript 
{
		private ResearchInfo m_sInfo;
		private int m_iJoinCount;

		public override void OnInit ()
		{
				//Common
				m_sInfo = MenuData.ResearchJoinInfo;

				InitResearchJoin ();
		}

		private void InitResearchJoin ()
		{
				// Routes the manager's shared button to this popup so its presses reach OnPress.
				m_sManager.SetBtnEvent ("Press", this);

				GameObject oSlot = transform.FindChild ("Control").gameObject;
				GameObject oBtnSend = transform.FindChild ("BtnJoin").gameObject;
				UILabel tJoinCount = transform.FindChild ("txtJoinCount").GetComponent <UILabel> ();
				UILabel tIsJoin = transform.FindChild ("txtIsJoin").GetComponent <UILabel> ();
				UILabel tGuide = transform.FindChild ("txtGuide").GetComponent <UILabel> ();
				//OkBtn
				UILabel tActiveOk = oBtnSend.transform.FindChild ("Label").GetComponent <UILabel> ();
				tActiveOk.text = Language.Get ("BtnOkLabel", "Ui_Btn");
				ConstData.SetBtn (oBtnSend, "BtnJoin", "Press", this);

				//Child
				List<DnaInfo> asTotal = m_sInfo.ListDna;

				// Destroy is deferred to the end of the frame, so childCount does not shrink
				// during this loop and every old slot is removed.
				for (int i = 0; i < oSlot.transform.childCount; i++) {
						Destroy (oSlot.transform.GetChild (i).gameObject);
				}

				const float fOffSetX = 130.0f;
				float fDnaOffSetX = -130.0f;
				const float fOffSetY = 100.0f;
				// With up to three DNA the row starts at x -130 (e.g. -130, 0, 130); with four or
				// more it starts further left at -200 (-200, -70, 60, 190), each 130 apart at
				// height 100.
				if (3 < asTotal.Count) {
						fDnaOffSetX = -200.0f;
				}
				for (int i = 0; i <asTotal.Count; i++) {
						DnaInfo data = asTotal[i];
						GameObject oSlotObject = (GameObject)Instantiate (Resources.Load ("Game/Dna"));
						oSlotObject.name = string.Format ("Slot{0}", i);
						oSlotObject.transform.parent = oSlot.transform;
						oSlotObject.transform.localPosition = new Vector3 (fDnaOffSetX + (i * fOffSetX), fOffSetY, 0.0f);
						oSlotObject.transform.localScale = Vector3.one;
						oSlotObject.SendMessage ("SetDnaInfo", data);
						oSlotObject.GetComponent <BoxCollider> ().enabled = false;
				}

				//Join Count
				List<ResearchInfo> asFriendTotal = m_sUserInfo.ListFriendResearch;
				m_iJoinCount = 0;
				bool IsJoin = false;
				// Every entry increments the count and rewrites the label, e.g. two entries give
				// 2/2; with an empty list the label keeps its prefab text.
				for (int i = 0; i < asFriendTotal.Count; i++) {
						ResearchInfo info = asFriendTotal[i];
						//Count
						if (Singleton <GameManager>.Instance.Id == info.FriendInfo.iId) {
							IsJoin = true;
						}
						m_iJoinCount++;
						tJoinCount.text = string.Format ("{0}/{1}", m_iJoinCount, 2);
				}

				// 참가 가능한 데이터
				tGuide.text = Language.Get ("ResearchJoinPopupGuide", "Ui");
				tIsJoin.text = Language.Get ("ResearchJoinPopupContent", "Ui");

				// 연구 참여 완료
				if (IsJoin) {
						oBtnSend.GetComponent <UISprite> ().spriteName = "BtnOffTab";
						oBtnSend.transform.FindChild ("Label").GetComponent <UILabel> ().text = Language.Get ("BtnResearchingLabel", "Ui_Btn");
						oBtnSend.GetComponent<BoxCollider> ().enabled = false;
				} else {
						// 연구 참가 가능
						oBtnSend.GetComponent <UISprite> ().spriteName = "BtnOnTab";
						oBtnSend.transform.FindChild ("Label").GetComponent <UILabel> ().text = Language.Get ("BtnJoinOkLabel", "Ui_Btn");
						oBtnSend.GetComponent<BoxCollider> ().enabled = true;
				}
		}

		public override void OnPress (GameObject oBtn)
		{
				if ("BtnMain" == oBtn.name) {
						Destroy (this.gameObject);
						m_sManager.SetState (STATE.ResearchJoin);
				} else if ("BtnJoin" == oBtn.name) {
						// Writes the research back to MenuData before raising the net state and
						// destroying the popup.
						MenuData.ResearchJoinInfo = m_sInfo;

						NetData.SetNetState (NetState.ResearchJoinStart);
						Destroy (this.gameObject);

						//Quest
						if (Singleton <GameManager>.Instance.IsQuestIng) {
								Singleton <GameManager>.Instance.ControlQuest.QuestResearchJoin ++;
						}
				}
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
				// Escape behaves like the main button, but not during the menu tutorial stage or
				// while m_bTouch is false.
				if (Input.GetKeyDown (KeyCode.Escape) && 
						!Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {
						Destroy (this.gameObject);
						m_sManager.SetState (STATE.ResearchJoin);
				}
		}
}
