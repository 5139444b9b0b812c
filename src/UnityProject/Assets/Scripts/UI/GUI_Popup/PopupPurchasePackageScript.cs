/*
 * Popup that offers an event package for purchase. SetData must store the PaymentData before
 * OnInit, which sets the title and guide text by package category and builds one reward icon per
 * item. On iPhone, Buy turns touch off and gives the callbacks and product id to GameManager
 * before calling PurchaseItem. Success then sets the PurchaseCash net state and destroys the
 * popup, while failure or cancel turns touch back on. Cancel, or Escape outside the menu tutorial,
 * closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupPurchasePackageScript : AddPopupBaseScript
{
	PaymentData m_eData;

	GameObject ITEM;

	public override void OnAwake()
	{
		// The prefab is loaded once here and cloned for each reward in CreateItemList.
		ITEM = Resources.Load( "MainUi/EventPackageItem" ) as GameObject;
	}

	public override void OnInit ()
	{
		InitPurchasePackage();
	}

	public void SetData( PaymentData eData )
	{
		m_eData = eData;
	}

	void InitPurchasePackage()
	{
		GameObject oControl = transform.FindChild("Control").gameObject;
		UILabel title = transform.FindChild("UpLine").transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel price = transform.FindChild("UpLine").transform.FindChild("txtPrice").GetComponent<UILabel>();
		UILabel txt0 = transform.FindChild("txtGuide0").GetComponent<UILabel>();
		UILabel txt1 = transform.FindChild("txtGuide1").GetComponent<UILabel>();
		UILabel txt2 = transform.FindChild("txtGuide2").GetComponent<UILabel>();

		GameObject oBuyBtn = transform.FindChild("BtnBuy").gameObject;
		GameObject oCancelBtn = transform.FindChild("BtnCancel").gameObject;

		UISprite buyBtnSprite = oBuyBtn.transform.FindChild("BtnBack").GetComponent<UISprite>();
		UISprite cancelBtnSprite = oCancelBtn.transform.FindChild("BtnBack").GetComponent<UISprite>();


		ConstData.SetBtn( oBuyBtn, "BtnBuy", "Press", this );
		ConstData.SetBtn( oCancelBtn, "BtnCancel", "Press", this );

		// The sprite names come from the language table, so the button art is localized.
		// MakePixelPerfect then resizes each button to its new sprite.
		buyBtnSprite.spriteName = Language.Get( "BtnTabBuy", "Ui" );
		cancelBtnSprite.spriteName = Language.Get( "BtnCancel", "Ui" );

		buyBtnSprite.MakePixelPerfect();
		cancelBtnSprite.MakePixelPerfect();
		// 문구 초기화.

		txt1.text = string.Empty;
		// Both optional lines are cleared first because each category fills only one of them. A
		// category not in the switch leaves both empty and the title unchanged.
		txt2.text = string.Empty;

		// 패키지 명에 따른 초기화
		oControl.transform.localPosition = new Vector3( 0, 60, 0 );
		// month30 writes to the second guide line, while start, costume and monster write the
		// one-time-goods text to the first.
		switch( m_eData.eCategory )
		{
		case EventPackageCategory.month30:
			title.text = Language.Get( "month30PackageName", "Ui" );
			txt2.text = Language.Get("SubscriptionGuide2", "Ui").Replace ( "\\n", "\n" );
			break;
		case EventPackageCategory.start:
			title.text = Language.Get( "startPackageName", "Ui" );
			txt1.text = Language.Get("OnceGoods", "Ui").Replace ( "\\n", "\n" );
			break;
		case EventPackageCategory.costume:
			title.text = Language.Get( "costumePackageName", "Ui" );
			txt1.text = Language.Get("OnceGoods", "Ui").Replace ( "\\n", "\n" );
			break;
		case EventPackageCategory.monster:
			title.text = Language.Get( "monsterPackageName", "Ui" );
			txt1.text = Language.Get("OnceGoods", "Ui").Replace ( "\\n", "\n" );
			break;
		}

		// 패키지 가격.
		price.text = string.Empty;

		// 보상 문구.
		txt0.text = Language.Get ( "SubscriptionGuide0" , "Ui").Replace ( "\\n", "\n" );

		// 보상 리스트 만들어 주기.
		CreateItemList();
	}

	void CreateItemList()
	{
		GameObject oControl = transform.FindChild("Control").gameObject;
		// Destroy in Unity waits until the end of the frame, so childCount does not shrink during
		// this loop and every index stays valid.
		for( int i = 0; i < oControl.transform.childCount; ++i )
		{
			Destroy( oControl.transform.GetChild(i).gameObject );
		}

		List<EventItemData> listEventItemData = m_eData.ListEventItemData;

		float x = 0;
		float y = 50;

		// Centers the row on zero with 200 units between items. For 3 items, x = -200, giving
		// positions -200, 0 and 200. With no items the loop does not run.
		x = -100 * ( listEventItemData.Count - 1 );
		float offset = 200;

		for( int i = 0; i < listEventItemData.Count; ++i )
		{
			EventItemData data = listEventItemData[ i ];
			GameObject oItem = Instantiate( ITEM );
			oItem.transform.parent = oControl.transform;
			oItem.transform.localPosition = new Vector3( x + i * offset, y, 0 );
			oItem.transform.localScale = Vector3.one;
			oItem.transform.FindChild("txtCount").GetComponent<UILabel>().text = data.ItemCnt.ToString();
			if ( data.eType == EventPackageItemType.COSTUME )	// 코스튬 보상은
			{
				// A costume reward clears the icon sprite and replaces the count text with a
				// localized name. For example, eAssistType 0 looks up "CostumeBouns1".
				oItem.GetComponent<UISprite>().spriteName = null;
				string str = string.Format( "CostumeBouns{0}", ( (int)data.eAssistType + 1 ) );
				oItem.transform.FindChild("txtCount").GetComponent<UILabel>().text = Language.Get( str, "Costume").Replace ( "\\n", "\n" );
			}
			else
			{
				// Non-costume rewards hide the Costume child. A type not matched below keeps the
				// prefab's own sprite.
				oItem.transform.FindChild("Costume").gameObject.SetActive(false);
				if ( data.eType == EventPackageItemType.DIAMOND )	// 다이아
				{
					oItem.GetComponent<UISprite>().spriteName = "Diamond";
				}
				else if ( data.eType == EventPackageItemType.GOLD )	// 골드
				{
					oItem.GetComponent<UISprite>().spriteName = "Gold";
				}
				else if ( data.eType == EventPackageItemType.FREEMONSTER )	// 몬스터
				{
					oItem.GetComponent<UISprite>().spriteName = "PullMonster";
				}
				else if ( data.eType == EventPackageItemType.FREEMONSTER_PREMIUM )	// 프리미엄 몬스터
				{
					oItem.GetComponent<UISprite>().spriteName = "PullMonster_Premium";
				}
				else if ( data.eType == EventPackageItemType.FREEDNA2_3 )	// DNA 2성 이상
				{
					oItem.GetComponent<UISprite>().spriteName = "PullDna2_3";
				}
				else if ( data.eType == EventPackageItemType.FREEDNA3_4 )	// DNA 3성 이상
				{
					oItem.GetComponent<UISprite>().spriteName = "PullDna3_4";
				}
			}
		}
	}

	public override void OnPress( GameObject oBtn )
	{
		if ( "BtnBuy" == oBtn.name )
		{
			D.log( m_eData.eCategory );
			// On other platforms Buy only logs the category.
			if ( Application.platform == RuntimePlatform.IPhonePlayer )
			{
				// Touch stays off until PurchaseDp or PurchaseFail calls OnTouch.
				OffTouch();

				Singleton< GameManager >.Instance.PurchaseCallBack = PurchaseDp;
				Singleton< GameManager >.Instance.PurchaseFail = PurchaseFail;
				// Cancel shares the failure handler, so both only restore touch and leave the
				// popup open.
				Singleton< GameManager >.Instance.PurchaseCancel = PurchaseFail;
				Singleton< GameManager >.Instance.PurchaseId = m_eData.productId;

				Singleton< GameManager >.Instance.PurchaseItem();
			}
		}
		else if ( "BtnCancel" == oBtn.name )
		{
			Exit ();
		}
	}

	public override void OnExit ()
	{
		Destroy( gameObject );
	}
	void PurchaseDp( string strPurchase )
	{
		OnTouch();
		// The net state is set before the popup destroys itself.
		m_sManager.NetData.SetNetState( NetState.PurchaseCash );
		Destroy( gameObject );
	}

	void PurchaseFail()
	{
		OnTouch();
	}
	void Start()
	{

	}
	
	void Update() 
	{
		InputBack();
	}
	void InputBack()
	{
		if ( Input.GetKeyDown ( KeyCode.Escape ))
		{
			// Escape closes the popup only outside the menu tutorial and while m_bTouch is true.
			if ( !Singleton< GameManager >.Instance.IsMenuTutorialStage )
			{
				if ( m_bTouch == true )
				{
					Exit ();
				}
			}
		}
	}
	
}
