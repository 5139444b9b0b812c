/*
 * Fills a user profile popup with two panels. The right panel lists the player's level,
 * experience, cleared stages and PvP record. The left panel shows the leader monster from
 * TitleHeroInfo with its type, element, stars, level, idle animation and experience gauge. Both
 * panels are filled once from OnInit, and the back button, main button or Escape close the popup
 * and restore MenuData.State.
 */
using UnityEngine;

public class PopupUserInfoScript : PopupBaseScript
{
		public override void OnInit ()
		{
				InitUser ();
		}

		public override void OnSide ()
		{
				m_sManager.FadeUpBar (true);
		}

		private void InitUser ()
		{
				GameObject oExit = transform.FindChild ("BackBtn").gameObject;
				// The back button is wired straight to Press with itself as argument, so OnPress
				// receives BackBtn.
				oExit.GetComponent <UIEventTrigger> ().onClick = ConstData.CreateDelegate (this, "Press", oExit);

				//User
				SetLt ();
				SetRt ();
		}

		private void SetRt ()
		{
				GameObject oRtBack = transform.FindChild ("RtBack").gameObject;
				UI2DSprite spGageFront = oRtBack.transform.FindChild ("GageFront").GetComponent <UI2DSprite> ();
				UILabel tExpNum = spGageFront.transform.FindChild ("txtExp").GetComponent <UILabel> ();

				float fPercent = m_sUserInfo.GetExpPercent ();
				spGageFront.fillAmount = fPercent;
				// The percent is truncated, not rounded, e.g. 0.456 fills the gauge to 0.456 and
				// shows 45%.
				tExpNum.text = string.Format ("{0}%", (int)(fPercent * 100.0f));

				oRtBack.transform.FindChild ("txtUserLv").GetComponent <UILabel> ().text = Language.Get ("User", "Ui");
				oRtBack.transform.FindChild ("txtUserCurExp").GetComponent <UILabel> ().text = Language.Get ("CurrentExp", "Ui");
				oRtBack.transform.FindChild ("txtUserRemainExp").GetComponent <UILabel> ().text = Language.Get ("RemainExp", "Ui");
				oRtBack.transform.FindChild ("txtUserClearStage").GetComponent <UILabel> ().text = Language.Get ("ClearStage", "Ui");
				oRtBack.transform.FindChild ("txtUserPvpWin").GetComponent <UILabel> ().text = Language.Get ("PvpWin", "Ui");

				// The stored level is shown plus one, e.g. LEVEL 0 reads LV 1; cleared stages are
				// shown as ViewStage minus one.
				oRtBack.transform.FindChild ("txtUserLvNum").GetComponent <UILabel> ().text = string.Format ("LV {0}", (m_sUserInfo.LEVEL + 1));
				oRtBack.transform.FindChild ("txtUserCurExpNum").GetComponent <UILabel> ().text = string.Format ("{0}", m_sUserInfo.EXP);
				oRtBack.transform.FindChild ("txtUserRemainExpNum").GetComponent <UILabel> ().text = string.Format ("{0}", m_sUserInfo.GetExpRemanant ());
				oRtBack.transform.FindChild ("txtUserClearStageNum").GetComponent <UILabel> ().text = string.Format ("{0}", m_sGameData.ViewStage - 1);

				// The localized format takes total, wins and losses as its arguments 0, 1 and 2.
				string str = string.Format (Language.Get ("PvpWinScore", "Ui"), m_sUserInfo.PvpTotal, m_sUserInfo.PvpWin, m_sUserInfo.PvpLose);
				oRtBack.transform.FindChild ("txtUserPvpWinNum").GetComponent <UILabel> ().text = str;
		}

		private void SetLt ()
		{
				MonsterInfo infoTitle = Singleton <GameManager>.Instance.TitleHeroInfo;
				MonsterData data = infoTitle.GetMonsterData ();

				GameObject oLtBack = transform.FindChild ("LtBack").gameObject;
				GameObject oMonsterControl = oLtBack.transform.FindChild ("MonsterControl").gameObject;
				GameObject oControlStar = oLtBack.transform.FindChild ("ControlStar").gameObject;
				UI2DSprite spGageFront = oLtBack.transform.FindChild ("GageFront").GetComponent <UI2DSprite> ();
				UISprite spTypeIcon = oLtBack.transform.FindChild ("TypeIcon").GetComponent <UISprite> ();
				UISprite spElementIcon = oLtBack.transform.FindChild ("ElementIcon").GetComponent <UISprite> ();
				UILabel tUserName = oLtBack.transform.FindChild ("txtName").GetComponent <UILabel> ();
				UILabel tLeaderLvNum = oLtBack.transform.FindChild ("txtLvNum").GetComponent <UILabel> ();
				UILabel tElementCount = spElementIcon.transform.FindChild ("txtElementCount").GetComponent <UILabel> ();
				UILabel tTypeName = spTypeIcon.transform.FindChild ("txtTypeName").GetComponent <UILabel> ();
				UILabel tMonsterExpPercent = spGageFront.transform.FindChild ("txtExp").GetComponent <UILabel> ();
				UILabel tMonsterName = spGageFront.transform.FindChild ("txtMonsterName").GetComponent <UILabel> ();
				UILabel tMonsterDnaDesc = spTypeIcon.transform.FindChild ("txtTypeDNA").GetComponent <UILabel> ();

				tUserName.text = m_sUserInfo.NAME;
				spTypeIcon.spriteName = string.Format ("TypeIcon_{0}", data.BaseDna);
				spElementIcon.spriteName = data.GetElementIcon ();
				// The element count is shown as e.g. x2 only when it is above one, otherwise left
				// empty.
				if (1 < data.GetElementCount) {
						tElementCount.text = string.Format ("x{0}", data.GetElementCount);
				} else {
						tElementCount.text = string.Empty;
				}
				tMonsterDnaDesc.text = data.strDnaType;
				tTypeName.text = data.GetTribe ();
				tLeaderLvNum.text = (data.Lv + 1).ToString ();
				tLeaderLvNum.transform.FindChild ("txtLeader").GetComponent <UILabel> ().text = Language.Get ("LeaderMonster", "Ui");

				//Star
				int iEndStar = (int)data.Grade + 1;
				float fStarOffSetX = -170.0f;
				const float fSTAROFFSET = 20.0f;
				for (int i = 0; i < iEndStar; i++) {
						GameObject oStar = (GameObject)Instantiate (Resources.Load ("Common/Star"));
						oStar.transform.parent = oControlStar.transform;
						oStar.transform.localPosition = new Vector3 (fStarOffSetX + (i * fSTAROFFSET), 0.0f, 0.0f);
						oStar.transform.localScale = Vector3.one;
				}

				//Monster
				GameObject oMonster = m_sManager.CreateMonster (data);
				GameObject oAni = (GameObject)Instantiate (
						oMonster.transform.FindChild ("Animation").gameObject);
				oAni.transform.parent = oMonsterControl.transform;
				oAni.transform.localPosition = new Vector3 (0.0f, -70.0f, 0.0f);
				oAni.transform.localScale = Vector3.one;
				// The copy is moved to the UI sorting layer with order 10 and loops its idle
				// animation.
				oAni.GetComponent <Renderer> ().sortingLayerName = "UI";
				oAni.GetComponent <SkeletonAnimation> ().state.SetAnimation (0, "idle", true);
				oAni.GetComponent <SkeletonAnimation> ().GetComponent <MeshRenderer> ().sortingOrder = 10;
				Destroy (oMonster);

				//Gage
				int iRequireExp = Singleton <DataManager>.Instance.GetMonsterLevelExp (data.Grade, true, infoTitle.Lv);
				// The gauge is the leader's exp over the exp required at its grade and level, e.g.
				// 150 of 300 gives 0.5 and shows 50%.
				float fExpPercent = (float)infoTitle.Exp / (float)iRequireExp;
				spGageFront.fillAmount = fExpPercent;
				tMonsterExpPercent.text = string.Format ("{0}%", (int)(fExpPercent * 100.0f));

				//Monster Name
				tMonsterName.text = data.GetName;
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

		public override void OnPress (GameObject oBtn)
		{
				Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);

				if ("BtnMain" == oBtn.name || "BackBtn" == oBtn.name) {
						Exit ();
				}
		}

		/// <summary>
		/// Opens the hero picture book for the current deck's title hero only when its view type is
		/// HERO, destroying this popup and hiding the home button first; other types just log.
		/// </summary>
		private void LongPressUserInfo (GameObject oData)
		{
				MonsterData data = Singleton <GameManager>.Instance.CurrentDeck.TitleHero.GetMonsterData ();
				if (data.ViewType == MONSTERTYPE.HERO) {
						Destroy (this.gameObject);
						m_sManager.MenuData.InfoMonsterData = data;
						m_sManager.SetBtnHome (false);
						m_sManager.SetPopupState (PopupState.PictureBookHero);
				} else {
						D.log ("Not Hero Data");
				}
		}

		public override void OnExit ()
		{
				Destroy (this.gameObject);
				m_sManager.SetState (MenuData.State);
		}
}
