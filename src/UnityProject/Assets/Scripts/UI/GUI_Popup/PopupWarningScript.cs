/*
 * Warning popup for a full monster or DNA inventory, chosen by MenuData.WarningState. It shows the
 * current count against the maximum and offers two buttons. Go switches to the matching inventory
 * state. Expansion opens the inventory purchase popup while the maximum is below 200, and
 * otherwise shows a message. The popup also routes the home button's event to this script's Press.
 * Every button press closes the popup before acting.
 */
using UnityEngine;

public class PopupWarningScript : AddPopupBaseScript
{
	public override void OnInit()
	{
		GameObject oControl = transform.FindChild("oControl").gameObject;
		GameObject oBtnGo = oControl.transform.FindChild("BtnGo").gameObject;
		GameObject oBtnExpansion = oControl.transform.FindChild("BtnExpansion").gameObject;

		m_sManager.BtFade( false );
		
		ConstData.SetBtn( gameObject, "BtnGo", "Press", this );
		ConstData.SetBtn( gameObject, "BtnExpansion", "Press", this );

		m_sManager.SetBtnHome( false );
		// The home button's event goes to this popup's Press handler.
		m_sManager.SetBtnHomeEvent( "Press", this );

		oBtnGo.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get ( "BtnOkLabel", "Ui_Btn" );
		oBtnExpansion.transform.FindChild("Label").GetComponent<UILabel>().text = Language.Get ( "BtnInvenExtLabel", "Ui_Btn" );
		
		UILabel txtTitle = oControl.transform.FindChild( "txtTitle" ).GetComponent<UILabel>();
		UILabel txtGuide = oControl.transform.FindChild( "txtGuide" ).GetComponent<UILabel>();
		UILabel txtInventory = oControl.transform.FindChild( "txtInventory" ).GetComponent<UILabel>();
		UILabel txtInvenCount = oControl.transform.FindChild( "txtInvenCount" ).GetComponent<UILabel>();
		UILabel txtGoInven = oBtnGo.transform.FindChild( "txtGoInven" ).GetComponent<UILabel>();
		UILabel txtExpansion = oBtnExpansion.transform.FindChild( "txtExpansion" ).GetComponent<UILabel>();
		
		txtTitle.text = Language.Get( "Warning", "Ui" );
		txtGuide.text = Language.Get( "FullInven", "Ui" ).Replace("\\n","\n");
		if ( MenuData.WarningState == PopupWarning.Inventory )
		{
			int nCount = Singleton< GameManager >.Instance.GetMonsterGroup( MONSTERGROUP.ALL ).Count;
			txtInventory.text = string.Format( "{0} {1}", Language.Get( "Monster", "Ui" ), Language.Get( "Inventory", "Ui" ) );
			// Shows count over maximum, for example "37/50".
			txtInvenCount.text = string.Format( "{0}/{1}", nCount, Singleton< GameManager >.Instance.MaxMonsterInventory ); 
		}
		else if ( MenuData.WarningState == PopupWarning.DnaInventory )
		{
			int nCount = Singleton< GameManager >.Instance.GetDnaGroup( DNAGROUP.ALL ).Count;
			txtInventory.text = string.Format( "{0} {1}", Language.Get( "Dna", "Ui" ), Language.Get( "Inventory", "Ui" ) );
			txtInvenCount.text = string.Format( "{0}/{1}", nCount, Singleton< GameManager >.Instance.MaxDnaInventory ); 
		}
		txtGoInven.text = Language.Get ( "GoInven" , "Ui" );
		// Fills the localized expansion text's placeholder with 5.
		txtExpansion.text = string.Format( Language.Get( "ExpansionInven" , "Ui" ), 5 );
	}

	/// <summary>
	/// A call with true closes the popup and then goes to the matching inventory, just like BtnGo.
	/// A call with false does nothing.
	/// </summary>
	protected void OnPress( bool IsPress )
	{
		if ( IsPress )
		{
			Exit();
			PressGo();
		}
	}

	void PressGo()
	{
		// If WarningState matches neither value, the state is not changed.
		if ( MenuData.WarningState == PopupWarning.Inventory )
		{
			m_sManager.SetState( STATE.MonsterInventory );
		}
		else if ( MenuData.WarningState == PopupWarning.DnaInventory )
		{
			m_sManager.SetState( STATE.DnaInventory );
		}
	}

	public override void OnPress( GameObject oBtn )
	{
		Singleton< SoundManager >.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );
		// Exit runs before any branch, so every press closes the popup first, including a press on
		// BtnMain, which does nothing further.
		Exit();
		if ( "BtnMain" == oBtn.name )
		{
		}
		if ( "BtnGo" == oBtn.name )
		{
			PressGo();
		}
		else if ( "BtnExpansion" == oBtn.name )
		{
			if ( MenuData.WarningState == PopupWarning.Inventory )
			{
				// Below 200 the purchase popup opens for the chosen inventory. At 200 or more, a
				// message appears instead.
				if ( 200 >  Singleton< GameManager >.Instance.MaxMonsterInventory )
				{
					MenuData.SelectInventory = InventoryState.Monster;
					m_sManager.SetPopupState( PopupState.InventoryPurchase );
				}
				else
				{
					string str = Language.Get ( "MoreNotPurchaseInventory", "Ui" ).Replace ( "\\n", "\n" );
					// With no control popup open, the state object is activated and used as the
					// message's parent. Otherwise the message attaches to the open control popup.
					if ( null == m_sManager.m_oControlPopup )
					{
						m_sManager.GetStateObject().SetActive( true );
						m_sManager.CreatePopupMessage( m_sManager.GetStateObject(), str );
					}
					else
					{
						m_sManager.CreatePopupMessage( m_sManager.m_oControlPopup, str );
					}
				}
			}
			else if ( MenuData.WarningState == PopupWarning.DnaInventory )
			{
				if ( 200 >  Singleton< GameManager >.Instance.MaxDnaInventory )
				{
					MenuData.SelectInventory = InventoryState.Dna;
					m_sManager.SetPopupState( PopupState.InventoryPurchase );
				}
				else
				{
					string str = Language.Get ( "MoreNotPurchaseInventory", "Ui" ).Replace ( "\\n", "\n" );
					if ( null == m_sManager.m_oControlPopup )
					{
						m_sManager.GetStateObject().SetActive( true );
						m_sManager.CreatePopupMessage( m_sManager.GetStateObject(), str );
					}
					else
					{
						m_sManager.CreatePopupMessage( m_sManager.m_oControlPopup, str );
					}
				}
			}
			// Runs after either expansion branch whenever the menu is in GachaMain.
			if ( m_sManager.MenuData.IsState ( STATE.GachaMain ) )
			{
				m_sManager.MenuData.ReturnGacha = true;
			}
		}
	}
	
	public override void OnExit ()
	{
		Destroy( gameObject );
	}

}
