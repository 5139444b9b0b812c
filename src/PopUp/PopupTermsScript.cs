using UnityEngine;

public class PopupTermsScript : PopupBaseScript
{
	public override void OnInit()
	{
		//화면 페이드 아웃 사용
		m_sManager.TotalFade( true );
		m_sManager.BtFade( true );
		
		m_sManager.SetBtnHome( false );
		//버튼 이벤트 연결
		m_sManager.SetBtnEvent( "Press", this );
	}	
	
	public override void OnPress( GameObject oBtn )
	{
		if ( "BtnMain" == oBtn.name )
		{
			//윈도우 닫기
			Exit();
		}		
	}

	public override void OnExit()
	{
		Destroy( gameObject );
		
		//팝업 번호가 철회되며 이전 팝업이 표시된다.
		m_sManager.SetState( MenuData.State );
	}

	// Update is called once per frame
	void Update()
	{
		InputBack();
	}	


	// -------------------------------------------------------------------
	void InputBack()
	{
		if ( Input.GetKeyDown( KeyCode.Escape ) && !GameManager.Instance.IsMenuTutorialStage )
		{
			if ( m_bTouch )
			{
				Exit();
			}
		}
	}
}
