/*
 * Popup that lists sort options for either the DNA inventory or the monster inventory, chosen by
 * the current menu state. OnInit clones a button prefab for each enum value. It names each clone
 * BtnSort plus the value's integer and lays them out in a three-column grid. OnPress parses that
 * integer back, stores the chosen sort on GameManager, closes the popup and sends OnInit to
 * m_oControl.
 */
using UnityEngine;

public class PopupSortListScript : AddPopupBaseScript
{
	GameObject BTNSORT;

	public override void OnAwake()
	{
		BTNSORT = Resources.Load( "MainUi/BtnList" ) as GameObject;
	}

	public override void OnInit ()
	{
		GameObject oControl = transform.FindChild("Control").gameObject;
		ConstData.SetBtn( gameObject, "BtnMain", "OnPress", this );

		SkeletonAnimation oSkill = transform.FindChild( "BtnBack" ).GetComponent<SkeletonAnimation>();
		oSkill.state.SetAnimation ( 0, "buttonG_change" , false );

		float x = -300;
		float y = 170;
		float offset = 300;
		float height = 100;
		int nCount = 0;
		if ( m_sManager.MenuData.IsState ( STATE.DnaInventory ) )
		{
			// Covers every value from Elemental up to, but not including, Size.
			for (DnaSortState i = DnaSortState.Elemental; i < DnaSortState.Size; ++i)
			{
				GameObject oItem = Instantiate( BTNSORT ) as GameObject;
				Singleton< DataManager >.Instance.SetChildFont( oItem.transform );
				// The enum's integer is stored in the object name so OnPress can recover it.
				oItem.name = string.Format("BtnSort{0}", (int)i);
				oItem.transform.parent = oControl.transform;
				oItem.transform.FindChild("BtnName").GetComponent<UILabel>().text = Language.Get( i.ToString(), "Ui" );
				// Uses column nCount % 3 and row nCount / 3. For example, nCount 4 gives x = -300
				// + 300 = 0 and y = 170 - 100 = 70.
				oItem.transform.localPosition = new Vector3( x + offset * ( nCount % 3 ), y - height * ( nCount / 3 ), 0 );
				oItem.transform.localScale = Vector3.one;
				oItem.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate( this, "Press", oItem );
				
				nCount++;
			}
		}
		else
		{
			for (MonsterSortState i = MonsterSortState.Elemental; i < MonsterSortState.Size; ++i)
			{
				GameObject oItem = Instantiate( BTNSORT ) as GameObject;
				Singleton< DataManager >.Instance.SetChildFont( oItem.transform );
				oItem.name = string.Format("BtnSort{0}", (int)i);
				oItem.transform.parent = oControl.transform;
				oItem.transform.FindChild("BtnName").GetComponent<UILabel>().text = Language.Get( i.ToString(), "Ui" );
				oItem.transform.localPosition = new Vector3( x + offset * ( nCount % 3 ), y - height * ( nCount / 3 ), 0 );
				oItem.transform.localScale = Vector3.one;
				oItem.GetComponent<UIEventTrigger>().onClick = ConstData.CreateDelegate( this, "Press", oItem );
				
				nCount++;
			}
		}
	}

	public override void OnPress( GameObject oBtn )
	{
		Singleton< SoundManager >.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );
		if ( "BtnMain" == oBtn.name )
		{
			Exit();
		}
		else if ( oBtn.name.Contains( "BtnSort" ) )
		{
			// For example, "BtnSort2" parses to 2. Any name containing BtnSort reaches this
			// branch, so the rest of the name must be an integer.
			int nKind = int.Parse ( oBtn.name.Replace ( "BtnSort", string.Empty ) );

			if ( m_sManager.MenuData.IsState ( STATE.DnaInventory ) )
			{
				DnaSortState eSort = (DnaSortState)nKind;
				Singleton< GameManager >.Instance.DnaSortState = eSort;
			}
			else
			{
				MonsterSortState eSort = (MonsterSortState)nKind;
				Singleton< GameManager >.Instance.MonsterSortState = eSort;
			}

			Exit();
			// Runs after the new sort value is stored, so m_oControl's OnInit sees it.
			m_oControl.SendMessage( "OnInit" );
		}
	}
   
	public override void OnExit ()
	{
		Destroy( gameObject );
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
