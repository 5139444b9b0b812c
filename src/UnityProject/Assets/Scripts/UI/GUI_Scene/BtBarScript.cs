/*
 * Drives the main bar button. A Spine skeleton plays the fade in and fade out, and an NGUI sprite
 * and label switch between the back, home and battle looks. SetManager and SetObject must run
 * before the other methods, because they fill the references those methods use. Every animation
 * start plays the navigation sound.
 */
using UnityEngine;
using System.Collections;
using Spine;
 
public class BtBarScript : MonoBehaviour
{
	private MainMenuManagerScript m_sManager;
	private MenuDataScript		  MenuData;
	public SkeletonAnimation m_sBt;
	Slot	m_sBtSlot;
	public UISprite m_sBtMain;
	UILabel m_tBt;


	/// <summary>
	/// Holds the BtnMain object added in SetObject. SetBtnSpineEffect fires the effect on each
	/// entry.
	/// </summary>
	ArrayList m_arrBtnSpineEffect = new ArrayList();             // 버튼 나올때 이펙트

	string BTFADEIN = "buttonG_fade_in";
	string BTFADEOUT = "buttonG_fade_out";


	public void SetManager( MainMenuManagerScript sManager )
	{
		m_sManager = sManager;
		MenuData = sManager.MenuData;
	}
	void Start()
	{
		
	}
	public void SetObject()
	{
		m_sBt = GetComponent< SkeletonAnimation >();
		
		m_sBtSlot = m_sBt.skeleton.FindSlot ("c_button");
		m_sBtMain = ConstData.GetChildTransform( transform, "BtnMain" ).FindChild( "Spr" ).GetComponent< UISprite >();
		m_tBt = m_sBtMain.transform.FindChild( "BtnRt0Name" ).GetComponent<UILabel>();

		// Each call to SetObject adds another entry and another Start handler.
		m_arrBtnSpineEffect.Add(ConstData.GetChildTransform(transform, "BtnMain").gameObject);

		// Fires whenever any track starts an animation, including both fades.
		m_sBt.state.Start += ( state, trackIndex ) =>
		{
            Singleton<SoundManager>.Instance.Play( SFXINDEX.Navi, false );
		};
	}

	void Update()
	{
	}
	public void Fade( bool bIn )
	{
		if ( bIn )
		{
			// Setting AnimationName switches the skeleton to that animation.
			m_sBt.AnimationName = BTFADEIN;
		}
		else
		{
			m_sBt.AnimationName = BTFADEOUT;
		}
	}

	public void SetBtnBack()
	{
		m_sBtMain.spriteName = "BtnBack";
		// Resizes the sprite to its new image before the label is set.
		m_sBtMain.MakePixelPerfect();
		m_tBt.text = Language.Get ( "BtnBackLabel", "Ui_Btn" );
	}
	public void SetBtnHome()
	{
		m_sBtMain.spriteName = "BtnHome";
		m_sBtMain.MakePixelPerfect();
		m_tBt.text = Language.Get ( "BtnHomeLabel", "Ui_Btn" );
	}
	public void SetBtnBattle()
    {
        m_sBtMain.spriteName = "BtnBattle";
        m_sBtMain.MakePixelPerfect();
        m_tBt.text = Language.Get("BtnTabBattleLabel", "Ui_Btn");
    }
	public void SetBtn( string strFunc, MonoBehaviour bMono )
	{
		// Routes clicks on BtnMain to the named method on the given behaviour.
		ConstData.SetBtn( m_sBt.gameObject, "BtnMain", strFunc, bMono );
	}

	public void SetBtnSpineEffect()
	{
		for (int i = 0; i < m_arrBtnSpineEffect.Count; i++)
		{
			GameObject goBtnMain = (GameObject)m_arrBtnSpineEffect[i];
			GameObject goEffect = goBtnMain.transform.FindChild("BtnSpineEffect").gameObject;
			goEffect.GetComponent<BtnEffect>().OnEffect();
		}
	}
}
