/*
 * Settings panel. OnInit localizes its labels, caches the on/off sprite pairs for BGM, effects and
 * push, and wires its buttons to the base Press; SetImage then shows the current option values.
 * OnPress writes a toggled option to SoundManager or GameManager and refreshes the sprites. The
 * language arrows step through four languages, reload fonts and local textures, and re-enter the
 * Config state so the panel is rebuilt with the new strings. Escape returns to the main menu once
 * touch is enabled, except during the menu tutorial.
 */
using System;

using UnityEngine;

public class PanelConfigScript : PanelBaseScript
{
	/// <summary>
	/// In each on/off pair, the side matching the current value gets the Light sprite and the other
	/// side gets the Dark one.
	/// </summary>
	public Sprite				OnLight;	
	public Sprite				OnDark;
	public Sprite				OffLight;
	public Sprite				OffDark;
	 
	
	private UI2DSprite			m_sOnBgm;
	private	UI2DSprite			m_sOffBgm;
	
	private UI2DSprite			m_sOnEffect;
	private	UI2DSprite			m_sOffEffect;
	
	private	UI2DSprite			m_sOnPush;
	private	UI2DSprite			m_sOffPush;
	/// <summary>
	/// Each FindChild assumes the named child exists; a missing child makes the chained
	/// GetComponent call throw NullReferenceException.
	/// </summary>
	public override void OnInit()
	{
		gameObject.SetActive(true);
		m_sManager.SideFadeIn();
		m_sManager.SetEtcCategoryOn(MenuData.State);
		// Sends the manager's shared side buttons to this panel's Press.
		m_sManager.SetBtnEvent("Press", this);


        GameObject oBottomAnchor    = transform.FindChild("BottomAnchor").gameObject;

        UILabel uiLbVersion         = oBottomAnchor.transform.FindChild("txtVersion").GetComponent<UILabel>();
		uiLbVersion.text = "Ver:"+PlatformConfig.Version;

        GameObject obgm             = transform.FindChild("bgm").gameObject;  
        obgm.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("OptionBgm");
		m_sOnBgm					= obgm.transform.FindChild("onbgm").GetComponent<UI2DSprite>();
        m_sOffBgm                   = obgm.transform.FindChild("offbgm").GetComponent<UI2DSprite>();

        GameObject oeffect          = transform.FindChild("effect").gameObject; 
        oeffect.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("OptionEffect");
		m_sOnEffect					= oeffect.transform.FindChild("oneffect").GetComponent<UI2DSprite>();
        m_sOffEffect                = oeffect.transform.FindChild("offeffect").GetComponent<UI2DSprite>();

        GameObject opush            = transform.FindChild("push").gameObject;                
        opush.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("OptionPush");
		m_sOnPush					= opush.transform.FindChild("onpush").GetComponent<UI2DSprite>();
        m_sOffPush                  = opush.transform.FindChild("offpush").GetComponent<UI2DSprite>();

        GameObject olanguage        = transform.FindChild("language").gameObject;

        olanguage.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("OptionLanguage");
        olanguage.transform.FindChild("txtLanguage").GetComponent<UILabel>().text = Language.Get("Language");

		// Found by a recursive name search instead of a direct FindChild, so it may sit deeper in
		// the hierarchy.
		UILabel oContent			= ConstData.GetChildTransform(transform, "txtContent").GetComponent<UILabel>();
		oContent.text				= Language.Get("OptionContent", "Ui");
		
		GameObject oAccessTerm		= transform.FindChild("BtnAccessTerm").gameObject;
		GameObject oPersonalInfo	= transform.FindChild("BtnPersonalInfo").gameObject;
		
		UILabel oAccessTermLabel	= oAccessTerm.transform.FindChild("Label").GetComponent<UILabel>();
		UILabel oPersonalInfoLabel	= oPersonalInfo.transform.FindChild("Label").GetComponent<UILabel>();
		
		oAccessTermLabel.text		= Language.Get("AccessTerm", "Ui");
		oPersonalInfoLabel.text		= Language.Get("PersonalInfo", "Ui");
		
		ConstData.SetBtn(oAccessTerm, "BtnAccessTerm", "Press", this);
		ConstData.SetBtn(oPersonalInfo, "BtnPersonalInfo", "Press", this);
		
		// Sprites are set after the references above are cached, because SetImage dereferences
		// them.
		SetImage();
		SetGameCenterBtn();
	}
	
	/// <summary>
	/// The guide text turns literal backslash-n pairs from the localization table into real line
	/// breaks.
	/// </summary>
	private void SetGameCenterBtn()
	{
		GameObject oBtnRtAnchor	= transform.FindChild("RightAnchor").gameObject;
		
		GameObject oGameCenter	= oBtnRtAnchor.transform.FindChild("GameCenter").gameObject;
		oGameCenter.SetActive(true);
		
		GameObject oGameCenterBtn	= oGameCenter.transform.FindChild("BtnGameCenter").gameObject;
		UILabel oGuideLabel			= oGameCenter.transform.FindChild("txtGuide").GetComponent<UILabel>();
		
		oGuideLabel.text			= Language.Get("Tip43", "LoadingTip").Replace("\\n", "\n");
		
		ConstData.SetBtn(oGameCenterBtn, "BtnGameCenter", "Press", this);
		
		if(false == Singleton<GameManager>.Instance.IsGamecenterLogin)
		{
			oGameCenter.SetActive(false);
		}
		
		// 사용하지 않기로함.
		oGameCenter.SetActive(false);
	}
	
	/// <summary>
	/// Example: OptionBgm true gives onbgm OnLight and offbgm OffDark; false gives OnDark and
	/// OffLight.
	/// </summary>
	private void SetImage()
	{
		if(Singleton<SoundManager>.Instance.OptionBgm)
		{
			m_sOnBgm.sprite2D = OnLight;
			m_sOffBgm.sprite2D = OffDark;
		}
		else
		{
			m_sOnBgm.sprite2D = OnDark;
			m_sOffBgm.sprite2D = OffLight;
		}
		
		if(Singleton<SoundManager>.Instance.OptionEffect)
		{
			m_sOnEffect.sprite2D = OnLight;
			m_sOffEffect.sprite2D = OffDark;
		}
		else
		{
			m_sOnEffect.sprite2D = OnDark;
			m_sOffEffect.sprite2D = OffLight;
		}
		
		if(Singleton<GameManager>.Instance.OptionPush)
		{
			m_sOnPush.sprite2D = OnLight;
			m_sOffPush.sprite2D = OffDark;
		}
		else
		{
			m_sOnPush.sprite2D = OnDark;
			m_sOffPush.sprite2D = OffLight;
		}
	}
	
	public override void OnPress(GameObject oBtn)
    {
		// The click sound plays before dispatch, for every button including unmatched names.
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
        if("BtnMain" == oBtn.name)
        {
            m_sManager.SetState(STATE.Main);      
        }
        else if("BtnRt0" == oBtn.name)
        {
            m_sManager.SetState(STATE.EtcHelp);
        }
        else if("BtnRt1" == oBtn.name)
        {
            m_sManager.SendPlainTextMail();
        }
        else if("onbgm" == oBtn.name)
        {
			// The option is written before SetImage, which reads it back to choose sprites.
			Singleton<SoundManager>.Instance.OptionBgm = true;
			SetImage();
        }
		else if("offbgm" == oBtn.name)
        {
			Singleton<SoundManager>.Instance.OptionBgm = false;
			SetImage();
        }
		else if("oneffect" == oBtn.name)
        {
			Singleton<SoundManager>.Instance.OptionEffect = true;
			SetImage();
        }
		else if("offeffect" == oBtn.name)
        {
			Singleton<SoundManager>.Instance.OptionEffect = false;
			SetImage();
        }
		else if("onpush" == oBtn.name)
        {
			Singleton<GameManager>.Instance.OptionPush = true;
			SetImage();
        }
		else if("offpush" == oBtn.name)
        {
			Singleton<GameManager>.Instance.OptionPush = false;
			SetImage();
        }
        else if("LtDir" == oBtn.name)
        {
          // Left arrow cycles KO to JA to EN to ES and back to KO. Any other current language is
          // left unchanged, but the panel is still reloaded.
          if (Language.CurrentLanguage() == LanguageCode.KO)
          {
            Language.SwitchLanguage(LanguageCode.JA);
          }
          else if (Language.CurrentLanguage() == LanguageCode.JA)
          {
            Language.SwitchLanguage(LanguageCode.EN);
          }
          else if (Language.CurrentLanguage() == LanguageCode.EN)
          {
            Language.SwitchLanguage(LanguageCode.ES);
          }
          else if (Language.CurrentLanguage() == LanguageCode.ES)
          {
            Language.SwitchLanguage(LanguageCode.KO);
          }
          m_sManager.SetLocalTexture(false);
          Singleton<DataManager>.Instance.SetFont();
          // Re-entering Config rebuilds the panel, so every label is fetched again in the new
          // language.
          m_sManager.SetState(STATE.Config);
        }
        else if("RtDir" == oBtn.name)
        {
          // Right arrow is the reverse cycle: KO to ES to EN to JA to KO.
          if (Language.CurrentLanguage() == LanguageCode.KO)
          {
            Language.SwitchLanguage(LanguageCode.ES);
          }
          else if (Language.CurrentLanguage() == LanguageCode.ES)
          {
            Language.SwitchLanguage(LanguageCode.EN);
          }
          else if (Language.CurrentLanguage() == LanguageCode.EN)
          {
            Language.SwitchLanguage(LanguageCode.JA);
          }
          else if (Language.CurrentLanguage() == LanguageCode.JA)
          {
            Language.SwitchLanguage(LanguageCode.KO);
          }
          Singleton<DataManager>.Instance.SetFont();
          m_sManager.SetLocalTexture(false);
          m_sManager.SetState(STATE.Config);
        }
        else if("BtnAccessTerm" == oBtn.name)
        {
			m_sManager.ShowWebView(WebViewType.AccessTerm);
		}
        else if("BtnPersonalInfo" == oBtn.name)
        {
			m_sManager.ShowWebView(WebViewType.PersonalInfo);
		}
		else if("BtnGameCenter" == oBtn.name)
        {
		}
	}
	
	/// <summary>
	/// Polls the back key every frame.
	/// </summary>
	private void Update()
	{
		InputBack();
	}

	private void InputBack()
	{
		// Escape is ignored during the menu tutorial and while m_bTouch is false.
		if (!Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			if (Input.GetKeyDown(KeyCode.Escape) && m_bTouch == true)
			{
				m_sManager.SetState(STATE.Main);
			}
		}
	}
	
	/// <summary>
	/// Moves the network state to GameOut.
	/// </summary>
	private void CallBackOutOk()
	{
		NetData.SetNetState(NetState.GameOut); 
	}
}
