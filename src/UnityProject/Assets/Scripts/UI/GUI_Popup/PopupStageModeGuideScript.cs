/*
 * Pre-battle popup that explains the selected game mode. Its icon, title and guide texts are keyed
 * by MenuData.GameModeIcon. When the mode list contains LimitNormal, the stage's ProductLimit
 * values are inserted into the sub-guide. Ready closes the popup and switches the manager to the
 * Deck state. Cancel, or Escape outside the menu tutorial, only closes it.
 */
using UnityEngine;

public class PopupStageModeGuideScript : AddPopupBaseScript
{
	public override void OnInit ()
	{
		StageData stageData = Singleton< DataManager >.Instance.GetStageInfo( m_sGameData.SelectStage );
		GameObject oMessageBack = transform.FindChild("MessageBack").gameObject;
		GameObject oTitleBack = oMessageBack.transform.FindChild("TitleBack").gameObject;
		
		UILabel txtTitle = oTitleBack.transform.FindChild("txtTitle").GetComponent<UILabel>();
		UILabel txtTerm = oMessageBack.transform.FindChild("txtTerm").GetComponent<UILabel>();
		UILabel txtGuide = oMessageBack.transform.FindChild("txtGuide").GetComponent<UILabel>();
		UILabel txtSubTerm = oMessageBack.transform.FindChild("txtSubTerm").GetComponent<UILabel>();
		UILabel txtSubGuide = oMessageBack.transform.FindChild("txtSubGuide").GetComponent<UILabel>();
		UISprite sprModeIcon = oTitleBack.transform.FindChild("ModeIcon").GetComponent<UISprite>();

		ConstData.SetBtn( gameObject, "BtnReady", "Press", this );
		ConstData.SetBtn( gameObject, "BtnCancel", "Press", this );

		sprModeIcon.spriteName = MenuData.GameModeIcon;
		txtTerm.text = Language.Get ( "VictoryTerm", "Ui" );
		txtSubTerm.text = Language.Get ( "VictorySubTerm", "Ui" );
		txtTitle.text = Language.Get ( MenuData.GameModeIcon + "Mode", "Ui" );
		txtGuide.text = Language.Get ( MenuData.GameModeIcon + "ModeGuide", "Ui" ).Replace ( "\\n", "\n" );
		if ( MenuData.ListGameMode.Contains( STAGEMODE.LimitNormal ) )
		{
			string strLimit = string.Empty;
			// Sorting puts the numbers in ascending order before they are joined.
			stageData.ProductLimit.Sort();
			for( int i = 0; i < stageData.ProductLimit.Count; ++i )
			{
				// Each value goes through a string, is parsed, and has 1 added. For example,
				// limits [2, 0] sort to [0, 2] and show as "1, 3". An empty list leaves strLimit
				// empty.
				int nLimit = int.Parse( stageData.ProductLimit[ i ].ToString() )+1;
				if ( i == 0 )
				{
					strLimit = nLimit.ToString();
				}
				else
				{
					strLimit = strLimit + ", " + nLimit.ToString();
				}
			}

			// The localized sub-guide holds a format placeholder that receives the joined list.
			txtSubGuide.text = string.Format( Language.Get ( MenuData.GameModeIcon + "ModeSubGuide", "Ui"), strLimit ).Replace ( "\\n", "\n" );
		}
		else
		{
			txtSubGuide.text = Language.Get ( MenuData.GameModeIcon + "ModeSubGuide", "Ui" ).Replace ( "\\n", "\n" );
		}
		transform.FindChild("BtnReady").FindChild("Label").GetComponent<UILabel>().text = Language.Get ( "BtnReadyLabel", "Ui_Btn" );
		transform.FindChild("BtnCancel").FindChild("Label").GetComponent<UILabel>().text = Language.Get ( "BtnCancelLabel", "Ui_Btn" );
	}
	public override void OnPress( GameObject oBtn )
	{
		Singleton< SoundManager >.Instance.PlayBtn( SFXINDEX.BUTTONSELECT );
		if ( "BtnReady" == oBtn.name )
		{
			// The popup closes before the state change to Deck.
			Exit ();

			m_sManager.SetState( STATE.Deck );
		}
		else if ( "BtnCancel" == oBtn.name )
		{
			Exit();
		}
	}
	
	public override void OnExit ()
	{
		Destroy( gameObject );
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
