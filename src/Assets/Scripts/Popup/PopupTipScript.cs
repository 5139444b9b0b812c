/*
 * Shows one of four tips, picked by TipDia modulo 4, and blocks closing until the popup has been
 * open six seconds. Closing raises the tipDia net state when CanGetTipDia is true, and otherwise
 * restores the menu state.
 */
using UnityEngine;

public class PopupTipScript : PopupBaseScript
{
		private UILabel m_tTip;
		private float m_fTime = 0.0f;

		public override void OnAwake ()
		{
				//오브젝트
				SpriteRenderer spBg = transform.FindChild ("a").GetComponent <SpriteRenderer> ();
			
				string[] asTip = new string[]
			{
						"a", "b", "c", "d"
				};

				string[] asDatabase = new string[]
			{
						"Tip45",	// 캐릭터 가이드 북
						"Tip46",	// 심해
						"Tip48",	// 보스
						"Tip47",	// 현혹
				};

				// asTip and asDatabase are parallel arrays, so one index picks both the sprite and
				// its text, e.g. TipDia 6 gives index 2, sprite c and key Tip48.
				int i = m_sUserInfo.TipDia % 4;	// max tip lv

				spBg.sprite = Resources.Load <Sprite> ("Textures/Tip/" + asTip [i]);

				UILabel tBtnLabel = transform.FindChild ("BtnExit").FindChild ("Label").GetComponent <UILabel> ();
				tBtnLabel.text = Language.Get ("BonusOk", "Ui");
			
				m_tTip = transform.FindChild ("Label").GetComponent <UILabel> ();
				m_tTip.text = Language.Get( asDatabase [i], "LoadingTip");
		}

		public override void OnSide ()
		{
				m_sManager.FadeUpBar (true);
				m_sManager.BtFade (false);
		}

		public override void OnInit ()
		{
				ConstData.SetBtn (gameObject, "BtnExit", "Press", this);
				Singleton<SoundManager>.Instance.PlaySfxAudioSource(GetComponent<AudioSource>(), true);
		}

		public override void OnPress (GameObject oBtn)
		{
				if (6.0f > m_fTime) {
						return;
				}

				if ("BtnExit" == oBtn.name) {
						Exit ();
				}
		}

		public void FinishText ()
		{
				// Stops the AudioSource that OnInit started playing.
				GetComponent <AudioSource> ().Stop ();
		}

		public override void OnExit ()
		{
				Destroy (this.gameObject);

				if (m_sUserInfo.CanGetTipDia) {
						NetData.SetNetState (NetState.tipDia);
				} else {
						m_sManager.SetState (m_sManager.MenuData.State);
				}
		}

		private void Update ()
		{
				// m_fTime grows by frame time and gates both OnPress and Escape at six seconds.
				m_fTime += Time.deltaTime;
				InputBack ();
		}

		private void InputBack ()
		{
				if (6.0f > m_fTime) {
						return;
				}

				if (Input.GetKeyDown (KeyCode.Escape) && 
						!Singleton<GameManager>.Instance.IsMenuTutorialStage && m_bTouch) {
						Exit ();
				}
		}
}
