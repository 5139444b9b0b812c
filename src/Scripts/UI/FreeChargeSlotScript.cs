/*
 * Shows one free-reward slot for diamonds, DNA or a gacha, built from FreeChargeData. SetData must
 * run before Start, because Start reads the data to choose the icon, name and count and to show
 * either the receive button or the remaining-time button. While IsPlay is false, Update keeps the
 * remaining-time text current. On the first frame IsPlay is true, it restores the receivable look
 * once, using m_bPlay so the work is not repeated.
 */
using UnityEngine;

public class FreeChargeSlotScript : MonoBehaviour
{
	private FreeChargeData		m_fData;
	private UILabel				m_uTime;
	
	private GameObject 			m_oBack;
	private GameObject 			m_oBtnFreeReceive;
	private GameObject 			m_oBtnRemainTime;

	/// <summary>
	/// Set once the receivable look has been applied, and cleared on every frame the data is not
	/// playable, so a later switch applies it again.
	/// </summary>
	private bool m_bPlay = false;

	public void SetData(FreeChargeData fData)
	{
		m_fData = fData;
	}

	// 무료개런 데이터.
	public FreeChargeData GetFreeChargetData { get { return m_fData; } }

	// Use this for initialization
	void Start () 
	{
		m_oBack = transform.FindChild("Back").gameObject;

		GameObject 			oIcon      = m_oBack.transform.FindChild("Icon").gameObject;
		GameObject 			oGachaIcon = m_oBack.transform.FindChild("GachaIcon").gameObject;

		SkeletonAnimation   oEffect    = m_oBack.transform.FindChild("Effect").GetComponent<SkeletonAnimation>();

		m_oBtnFreeReceive  = transform.FindChild("BtnFreeReceive").gameObject;
		m_oBtnRemainTime   = transform.FindChild("BtnRemainTime").gameObject;

		UISprite uIcon     = oIcon.GetComponent<UISprite>();
		UILabel  uName     = m_oBack.transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel  uCount    = m_oBack.transform.FindChild("txtCount").GetComponent<UILabel>();

		m_uTime   		   = m_oBtnRemainTime.transform.FindChild("txtTime").GetComponent<UILabel>();
		
		// 이름.
		m_oBtnFreeReceive.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get("BtnGetFreeLabel", "Ui_Btn");

		bool bGet = false;
		bool bAd  = false;
		if( FreeChargeType.Cash == m_fData.eType )
		{
			// 가챠 아이콘 없앰.
			oGachaIcon.SetActive(false);

			// Name Setting.
				uIcon.spriteName = "Diamond";

				// Shows how many of 5 ad-based diamond rewards remain; for example, an AdCashCount
				// of 3 shows 2, and 5 or more shows 0.
				if( 5 > Singleton<GameManager>.Instance.AdCashCount )
				{
					uName.text = string.Format(Language.Get("AdFreeCashTitle","Ui"),(5 - Singleton<GameManager>.Instance.AdCashCount));
				}
				else
				{
					uName.text = string.Format(Language.Get("AdFreeCashTitle","Ui"),0);
				}
		}
		else if( FreeChargeType.Dna == m_fData.eType )
		{
			// 가챠 아이콘 없앰.
			oGachaIcon.SetActive(false);
			// Name Setting.
				uIcon.spriteName = "IconDna";

				uName.text = Language.Get("AdFreeDnaTitle","Ui");
		}
		else if( FreeChargeType.Gacha == m_fData.eType )
		{
			// Gacha keeps its own GachaIcon child, so the plain icon is hidden instead.
			oIcon.SetActive(false);
			
			uName.text = Language.Get("AdFreeGachaTitle","Ui");
		}

		uCount.text = m_fData.iCnt.ToString();

		// 버튼 온오프 관련.
		if( m_fData.IsPlay )
		{
			// Playable: only the receive button shows, with effect E1. Otherwise the receive
			// button is hidden, the back is faded to 40% alpha and E2 plays.
			m_oBtnRemainTime.SetActive(false);
			oEffect.state.SetAnimation(0, "E1", true);
		}
		else
		{
			m_oBtnFreeReceive.SetActive(false);
			m_oBack.GetComponent<UI2DSprite>().color  = new Vector4(1f,1f,1f,0.4f);
			oEffect.state.SetAnimation(0, "E2", true);
		}
	}

	void Update()
	{
		if( !m_fData.IsPlay )
		{
			m_uTime.text = m_fData.ReplayTimeView;
			m_bPlay = false;
		}
		else if( !m_bPlay )
		{
			// Runs only on the frame IsPlay turns true after Start or after a non-playable frame.
			m_oBack.GetComponent<UI2DSprite>().color  = Vector4.one;

			m_oBtnFreeReceive.SetActive(true);
			m_oBtnRemainTime.SetActive(false);

			SkeletonAnimation   oEffect  = m_oBack.transform.FindChild("Effect").GetComponent<SkeletonAnimation>();
			oEffect.state.SetAnimation(0, "E1", true);
			m_bPlay = true;
		}
	}
}
