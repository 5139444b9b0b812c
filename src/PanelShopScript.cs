/*
 * Builds the in-app shop panel. OnInit clears the old card slots under Panel, then creates one
 * ShopCardSlot for each payment entry that is not event1. It then resets the scroll view and sets
 * the scrollbar from MenuData.ShopCategory. Each card is named ShopCard plus its index in the full
 * payment list, and OnPress parses that number back into MenuData.SelectPay. Index 0 requests
 * ad-bonus offers; any other index opens the charge popup. SHOP must be loaded in Awake before
 * OnInit instantiates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelShopScript : PanelBaseScript
{
	/// <summary>
	/// Card prefab loaded once in Awake and instantiated once for each shown payment entry.
	/// </summary>
	GameObject SHOP;

	void Awake()
	{
		SHOP = (GameObject)Resources.Load( "MainUi/ShopCardSlot" );
	}
	
	/// <summary>
	/// 초기화.
	/// </summary>
	public override void OnInit()
	{
		GameManager.Instance.ViewPlacement( "In App Shop" );

		gameObject.SetActive( true );
		
		m_sManager.SideFadeIn();

        //옆탭 이미지.
        m_sManager.SetShopCategoryOn( MenuData.State );
		
		//버튼 이벤트 셋팅.
		m_sManager.SetBtnEvent( "Press", this );
		
		GameObject objControl = transform.FindChild( "Panel" ).gameObject;
		
		UILabel txtContent = ConstData.GetChildTransform( transform, "txtContent" ).GetComponent<UILabel>();
		// The stored text holds line breaks as a backslash followed by n, so they are turned into
		// real newlines here.
		txtContent.text = Language.Get( "SubscriptionGuide0", "Ui" ).Replace( "\\n", "\n" );
		
		//컨트롤 하위 설정.
		for ( int i = 0; i < objControl.transform.childCount; ++i )
		{
			// Destroy is deferred to the end of the frame, so the children stay in place while the
			// loop walks them by index.
			Destroy( objControl.transform.GetChild( i ).gameObject );
		}
		
		// Counts only the cards actually created, so skipped event1 entries leave no gap in the
		// row.
		int iLocalIdx = 0;
		
		List<PaymentData> pPayData = DataManager.Instance.GetAllPayment();
		
		for ( int i = 0; i < pPayData.Count; ++i )
		{
			PaymentData pData = pPayData[i];
			
			if ( PaymentCategory.event1 == pData.Catergory )
			{
				continue;
			}
			
			GameObject objTemp = Instantiate( SHOP ) as GameObject;
			// The name uses i, not iLocalIdx, so it keeps the entry's position in the full payment
			// list; OnPress reads this number back.
			objTemp.name = string.Format( "ShopCard{0}", i );
			objTemp.transform.parent = transform.FindChild( "Panel" ).transform;
			// Cards sit 285 units apart starting at x = -430: card 0 at -430, card 1 at -145, card
			// 2 at 140.
			objTemp.transform.localPosition = new Vector3( 285 * iLocalIdx - 430, 20, 0 );
			objTemp.transform.localScale = Vector3.one;
			
			objTemp.transform.FindChild( "BtnCost" ).GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate( this, "Press", objTemp );
			objTemp.transform.FindChild( "BtnFree" ).GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate( this, "Press", objTemp );
			
			ShopCardSlotScripts sSlot = objTemp.GetComponent<ShopCardSlotScripts>();
			
			if ( PaymentCategory.Free == pData.Catergory )
			{
				sSlot.SetFreePayment( pData );
			}
			else
			{
				sSlot.SetPayment( pData );
			}
			
			iLocalIdx++;
		}
		
		transform.FindChild( "Panel" ).GetComponent<UIScrollView>().ResetPosition();
		
		// Energy and Gold set the scrollbar to 0, while Thunder and USB set fixed further values;
		// any other category keeps the position left by ResetPosition.
		if ( ShopCategory.Energy == MenuData.ShopCategory )
		{
			transform.FindChild( "ScrollBar" ).GetComponent<UIScrollBar>().value = 0;
		}
		else if ( ShopCategory.Gold == MenuData.ShopCategory )
		{
			transform.FindChild( "ScrollBar" ).GetComponent<UIScrollBar>().value = 0;
		}
		else if ( ShopCategory.Thunder == MenuData.ShopCategory )
		{
			transform.FindChild( "ScrollBar" ).GetComponent<UIScrollBar>().value = 0.591f;
		}
		else if ( ShopCategory.USB == MenuData.ShopCategory )
		{
			transform.FindChild( "ScrollBar" ).GetComponent<UIScrollBar>().value = 0.923f;
		}
	}
	
	/// <summary>
	/// 버튼 클릭.
	/// </summary>
	/// <param name="oBtn">버튼 오브젝트.</param>
	public override void OnPress( GameObject oBtn )
	{
		SoundManager.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );

		//메인 메뉴.
		if ( "BtnMain" == oBtn.name )
		{
			m_sManager.SetState( STATE.Main );
		}
		//가챠 메뉴.
		else if ( "BtnRt0" == oBtn.name )
		{
			m_sManager.SetState( STATE.GachaMain );
		}
		//코스츔 메뉴.
		else if ( "BtnRt1" == oBtn.name )
		{
			m_sManager.SetState( STATE.Costume );
		}

		else if ( "BtnRt3" == oBtn.name )
		{
			m_sManager.SetState( STATE.FreeCharge );
		}

		// The menu checks above do not return, so this check runs on every press.
		if ( oBtn.name.Contains( "ShopCard" ) )
		{
			string szIndex = oBtn.name.Replace( "ShopCard", string.Empty );
			// For example, ShopCard3 gives 3. int.Parse throws if the rest of the name is not a
			// plain number.
			int iValue = int.Parse( szIndex );
			MenuData.SelectPay = iValue;

            //무료 보상
            if (0 == iValue)
            {
				// Index 0 of the payment list takes the ad-bonus path instead of the charge popup.
				MenuData.NetAdBonus = AdBonus.Cash;
				Singleton<GameManager>.Instance.requestMBEOffers(false);

            }
			//일반 상품.
			else
			{
				gameObject.SetActive( false );
				m_sManager.SetPopupState( PopupState.Charge );
			}
		}
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	private void Update()
	{
		InputBack();
	}
	
	/// <summary>
	/// 키 입력.
	/// </summary>
	private void InputBack()
	{
		//키 입력.
		if ( Input.GetKeyDown( KeyCode.Escape ) &&
			false == GameManager.Instance.IsMenuTutorialStage && m_bTouch )
		{
			// Escape returns to main only outside the menu tutorial and while m_bTouch is set.
			m_sManager.SetState( STATE.Main );
		}
	}
}
