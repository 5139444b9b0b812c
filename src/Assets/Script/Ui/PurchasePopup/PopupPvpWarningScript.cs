/*
 * Plays a Spine warning animation before entering PvP and offers to continue or give up. Each
 * frame, Update copies the alpha of four skeleton slots onto two labels and two button sprites, so
 * the NGUI widgets fade in step with the animation. OK starts the PvpList network state. No and
 * the Back key both open a give-up confirmation, which on OK destroys the popup and returns to
 * STATE.MonsterTeam.
 */
using UnityEngine;

public class PopupPvpWarningScript : PopupBaseScript {

	/// <summary>
	/// Skeleton slots whose alpha drives the matching UI widgets in Update.
	/// </summary>
	private Spine.Slot m_sText0;
	private Spine.Slot m_sText1;
	private Spine.Slot m_sBtn0;
	private Spine.Slot m_sBtn1;

	UILabel m_tGuide0;
	UILabel m_tGuide1;
	UI2DSprite m_sBtnOk;
	UI2DSprite m_sBtnNo;

	public override void OnInit() {
		m_sManager.TotalFade(true);

		GameObject oBtnOk = ConstData.GetChildTransform(transform, "BtnOk").gameObject;
		GameObject oBtnNo = ConstData.GetChildTransform(transform, "BtnNo").gameObject;
		m_tGuide0 = ConstData.GetChildTransform(transform, "txtGuide0").GetComponent<UILabel>();
		m_tGuide1 = ConstData.GetChildTransform(transform, "txtGuide1").GetComponent<UILabel>();
		m_sBtnOk = oBtnOk.GetComponent<UI2DSprite>();
		m_sBtnNo = oBtnNo.GetComponent<UI2DSprite>();

		UISprite sOk = oBtnOk.transform.FindChild("BtnName").GetComponent<UISprite>();
		UISprite sNo = oBtnNo.transform.FindChild("BtnName").GetComponent<UISprite>();

		SkeletonAnimation ani = transform.FindChild("Animation").GetComponent<SkeletonAnimation>();
		m_sText0 = ani.skeleton.FindSlot("text1");
		m_sText1 = ani.skeleton.FindSlot("text2");
		m_sBtn0 = ani.skeleton.FindSlot("button1");
		m_sBtn1 = ani.skeleton.FindSlot("button2");

		ConstData.SetBtn(oBtnOk, "BtnOk", "Press", this);
		ConstData.SetBtn(oBtnNo, "BtnNo", "Press", this);

		m_tGuide0.text = Language.Get("BossGuide0", "Ui").Replace("\\n", "\n");
		m_tGuide1.text = Language.Get("BossGuide1", "Ui").Replace("\\n", "\n");
		// Button captions are sprites, so the localized string gives a sprite name.
		sOk.spriteName = Language.Get("BtnYes", "Ui");
		sNo.spriteName = Language.Get("BtnNo", "Ui");

		// "A" plays once as the intro, then "B" loops with no delay.
		ani.state.SetAnimation(0, "A", false);
		ani.state.AddAnimation(0, "B", true, 0f);

		Singleton<SoundManager>.Instance.Play(SFXINDEX.Warning, true);
	}

	public override void OnPress(GameObject oBtn) {
		if ("BtnOk" == oBtn.name) {
			NetData.SetNetState(NetState.PvpList);
		}
		else if ("BtnNo" == oBtn.name) {
			m_sManager.CreatePopupException(gameObject, PvpWarningOk, OnTouch, Language.Get("BossGiveupMessage", "Ui"));
		}
	}

	void PvpWarningOk() {
		Destroy(gameObject);
		m_sManager.SetState(STATE.MonsterTeam);
	}

	void Update() {
		// Only alpha comes from the slot; the base colour stays fixed, white for the buttons and
		// first guide and yellow for the second guide.
		Color color0 = new Color();
		color0 = Color.white;
		color0.a = m_sText0.a;
		m_tGuide0.color = color0;

		Color color1 = new Color();
		color1 = Color.yellow;
		color1.a = m_sText1.a;
		m_tGuide1.color = color1;

		Color color2 = new Color();
		color2 = Color.white;
		color2.a = m_sBtn0.a;
		m_sBtnOk.color = color2;

		Color color3 = new Color();
		color3 = Color.white;
		color3.a = m_sBtn1.a;
		m_sBtnNo.color = color3;

		InputBack();
	}

	void InputBack() {
		// Back behaves like No, but only outside the menu tutorial and while m_bTouch allows
		// input.
		if (Input.GetKeyDown(KeyCode.Escape) && Singleton<GameManager>.Instance.IsMenuTutorialStage == false && m_bTouch) {
			m_sManager.CreatePopupException(gameObject, PvpWarningOk, OnTouch, Language.Get("BossGiveupMessage", "Ui"));
		}
	}
}
