/*
 * Builds one event package slot in the shop from PaymentData: its name, price, category icon with
 * an optional sub-icon, and an info text listing the package items. SetInit stores the data and
 * runs InitEventSlot, which resets the item-icon counter and then calls SetInfoText. SetInfoText
 * appends one line per item and, for some item types, calls SetItemIcon to place a small copy of
 * the CommonIcon prefab under the main icon. SaleEnd swaps the buy button for a sold-out panel
 * with a localized notice. CommonIcon is loaded in Awake, before any item icon is made.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventSlotScript : MonoBehaviour
{
	/// <summary>
	/// Package shown by this slot; stored by SetInit and read by every setup step.
	/// </summary>
	private PaymentData	m_eData;
	private GameObject	CommonIcon;
	
	/// <summary>
	/// Number of item icons placed so far; it sets each new icon's offset and is reset to 0 at the
	/// start of InitEventSlot.
	/// </summary>
	private int m_iItemIconIdx;

	void Awake()
	{
		CommonIcon= Resources.Load("MainUi/CommonIcon") as GameObject;
	}

	// 상품 초기화.
	void SetInit(PaymentData eData)
	{
		m_eData = eData;
		
		InitEventSlot();
	}

	// 상품 초기화.
	void InitEventSlot()
	{
		m_iItemIconIdx = 0;
		GameObject oBtnSell  = transform.FindChild("BtnSell").gameObject;
		GameObject oInfoBack = transform.FindChild("InfoBack").gameObject;
		GameObject oSoldOut  = transform.FindChild("SoldOut").gameObject;

		UILabel uTxtName= transform.FindChild("txtName").GetComponent<UILabel>();
		UILabel uTxtPirce= oBtnSell.transform.FindChild("txtPrice").GetComponent<UILabel>();
		UILabel uTxtInfo= oInfoBack.transform.FindChild("txtInfo").GetComponent<UILabel>();

		UISprite oIcon		  = transform.FindChild("Icon").GetComponent<UISprite>();
		UISprite oSubIcon     = oIcon.transform.FindChild("SubIcon").GetComponent<UISprite>();
		
		// The name key is the category name followed by "PackageName"; for example, a costume
		// package looks up "costumePackageName" in the Ui table.
		uTxtName.text = Language.Get(string.Format("{0}PackageName",m_eData.eCategory.ToString()),"Ui");
		uTxtPirce.text = m_eData.Exchange.ToString();
		oIcon.spriteName = m_eData.eCategory.ToString();
		oIcon.MakePixelPerfect();

		// The sub-icon is cleared first and gets a sprite only for costume and monster packages;
		// every other category deactivates it.
		oSubIcon.spriteName = string.Empty;

		if( m_eData.eCategory == EventPackageCategory.costume )
		{
			oSubIcon.spriteName = "costumeSubIcon";
			oSubIcon.MakePixelPerfect();
		}
		else if( m_eData.eCategory == EventPackageCategory.monster )
		{
			oSubIcon.spriteName = "monsterSubIcon";
			oSubIcon.MakePixelPerfect();
		}
		else
		{
			oSubIcon.gameObject.SetActive(false);
		}

		if( m_eData.eCategory == EventPackageCategory.month30 )
		{
			// Thirty-day packages tint the slot yellow: red 1, green 1, blue about 0.35.
			GetComponent<UI2DSprite>().color = new Vector4(255f/255f, 255f/255f, 90f/255f, 255f/255f);
		}

		SetInfoText(uTxtInfo);

		// The sold-out panel starts hidden; only SaleEnd shows it.
		oSoldOut.SetActive(false);
	}

	// 할인 종료.
	void SaleEnd()
	{
		// Hides the buy button and shows the sold-out panel with the not-purchasable notice,
		// turning literal backslash-n into line breaks.
		GameObject oBtnSell = transform.FindChild("BtnSell").gameObject;
		GameObject oSoldOut= transform.FindChild("SoldOut").gameObject;
		
		oSoldOut.SetActive(true);
		oSoldOut.transform.FindChild("NotPurchase").GetComponent<UILabel>().text = Language.Get("NotPurchase","Ui").Replace("\\n", "\n");
		oBtnSell.SetActive(false);
	}

	// 아이템 아이콘 표시.
	void SetItemIcon(GameObject oIcon, string SpriteName)
	{
		float cFloat = 55f; // 55f = Icon w,h

		GameObject  NewIcon           = (GameObject)GameObject.Instantiate(CommonIcon);
		NewIcon.transform.parent      = oIcon.transform;
		// Each new icon sits further left: the first at x 50, the second at -5 and the third at
		// -60, all at y -50 under the main icon.
		NewIcon.transform.localPosition= new Vector3(50f - m_iItemIconIdx * cFloat ,-50f,0f);
		NewIcon.transform.localScale = Vector3.one * 0.4f;
		NewIcon.GetComponent<UISprite>().spriteName= SpriteName;
		NewIcon.GetComponent<UISprite>().depth     = 10;
		// Incremented after placement so the next icon takes the next position.
		m_iItemIconIdx++;
	}


	// 아이템 이름 표시.
	void SetInfoText(UILabel tLabel)
	{
		GameObject oIcon = transform.FindChild("Icon").gameObject;

		string strInfo = string.Empty;
		List<EventItemData> tempList = m_eData.ListEventItemData;
		// Each item adds a line of the form "name xcount", where the [FFFF00FF]...[-] markup shows
		// the count in yellow.
		for( int i=0; i < tempList.Count; ++i)
		{
			EventItemData eItem = tempList[i];
			if( EventPackageItemType.Diamond == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("Diamond","Ui"), eItem.ItemCnt);
				// Diamond and gold items always get an icon. Monster tickets get one only in
				// monster packages, and DNA tickets and costumes add text only.
				SetItemIcon(oIcon, "Diamond");
			}
			else if( EventPackageItemType.GOLD == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("Gold","Ui"), eItem.ItemCnt);
				SetItemIcon(oIcon, "Gold");
			}
			else if( EventPackageItemType.FREEMONSTER == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("FreeMonster","Ui"), eItem.ItemCnt);
				if( m_eData.eCategory == EventPackageCategory.monster )
				{
					SetItemIcon(oIcon, "PullMonster");
				}
			}
			else if( EventPackageItemType.FREEMONSTER_PREMIUM == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("PremiumHeroTicket","Ui"), eItem.ItemCnt);
				if( m_eData.eCategory == EventPackageCategory.monster )
				{
					SetItemIcon(oIcon, "PullMonster_Premium");
				}
			}
			else if( EventPackageItemType.FREEDNA2_3 == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("DnaTicket","Ui"), eItem.ItemCnt);
			}
			else if( EventPackageItemType.FREEDNA3_4 == eItem.eType )
			{
				strInfo += string.Format("{0} x[FFFF00FF]{1}[-]\n", Language.Get("PremiumDnaTicket","Ui"), eItem.ItemCnt);
			}
			else if( EventPackageItemType.COSTUME == eItem.eType )
			{
				string strType = string.Format("CostumeName{0}", (int)eItem.eAssistType + 1); 

				string strRingLeaderType = "PackageRingLeader";

				// Costume items show a fixed ring-leader name, then a bracketed type label and the
				// count on a second line.
				strInfo += string.Format("{0}\n({1}) x[FFFF00FF]{2}[-]\n", Language.Get("PackageRingLeader1","Ui"), Language.Get(strRingLeaderType,"Ui"), eItem.ItemCnt);
			}
		}

		// Thirty-day packages add two more lines, the second in red.
		if( m_eData.eCategory == EventPackageCategory.month30 )
		{
			strInfo += Language.Get("ThirtiethDiamond1","Ui") + "\n";
			strInfo += "[FF0000]" + Language.Get("ThirtiethDiamond2","Ui") + "[-]\n";
		}

		// Literal backslash-n sequences from the localized strings become real line breaks before
		// the text is shown.
		tLabel.text = strInfo.Replace("\\n", "\n");
	}

	void Start () 
	{
	}

	void Update () 
	{
	}
}
