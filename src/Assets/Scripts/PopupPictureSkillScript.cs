/*
 * Shows the name, description and icon of the skill whose id is in MenuData.PictureSkill, looked
 * up in DataManager's skill dictionary. DragBack, a BtnMain button or Escape destroys the popup
 * and returns to the picture book state.
 */
using UnityEngine;

using Spine;

public class PopupPictureSkillScript : PopupBaseScript 
{
	void Start()
	{
		m_sManager.FadeUpBar(true);
	}

	public override void OnStartSetTouch()
	{
		ConstData.SetEnableBoxCollider(this.gameObject, false);
	}
	public override void OffStartSetTouch()
	{
		ConstData.SetEnableBoxCollider(this.gameObject, true);
	}
	
	//State 타입의 초기화을 합니다.
	void InitStatePictureSkill()
	{
		GameObject oBack = this.transform.FindChild("DragBack").gameObject;
		// MenuData.PictureSkill must be set before OnInit, because it is the dictionary key and
		// also gives the icon id.
		MonsterSkillData monsterSkill = Singleton<DataManager>.Instance.DicMonsterSkill[MenuData.PictureSkill];
		
		Transform titleBack = this.transform.FindChild("TitleBack");
		
		ConstData.SetBtn(oBack, "DragBack", "OnPress", this);
		
		// The title flattens escaped line breaks to spaces, while the comment text turns them into
		// real line breaks.
		titleBack.FindChild("txtTitle").GetComponent<UILabel>().text = monsterSkill.GetSkillName.Replace("\\n", " ");
		this.transform.FindChild("txtComment").GetComponent<UILabel>().text = monsterSkill.GetSkillComment.Replace("\\n", "\n");
		
		UI2DSprite sSkillIcon = this.transform.FindChild("Icon").GetComponent<UI2DSprite>();

		string strIconId = MenuData.PictureSkill.ToString();
		sSkillIcon.sprite2D = Singleton<DataManager>.Instance.GetNormalSkill(strIconId);
	}

	
	//데이터를 바인딩합니다.
	//버튼을 바인드합니다.
	
	public override void OnInit ()
	{
		InitStatePictureSkill();
	}
	
	public override void OnPress (GameObject oBtn)
	{
		Singleton<SoundManager>.Instance.PlayBtn(SFXINDEX.BUTTONSELECT);
		
		if(oBtn.name.Contains("BtnMain") || oBtn.name == "DragBack")
		{
			Destroy(this.gameObject);
			m_sManager.SetState(STATE.PictureBook);
		}
	}
	
	//ESC 버튼을 사용합니다.
	void Update()
	{
		//Popup창이 떠있지 않을 때만.
		InputBack();
	}
	
	void InputBack()
	{
		// Same exit as OnPress, skipped during the menu tutorial or while m_bTouch is false.
		if(Input.GetKeyDown(KeyCode.Escape) && !Singleton<GameManager>.Instance.IsMenuTutorialStage)
		{
			if(m_bTouch)
			{
				Destroy(this.gameObject);
				m_sManager.SetState(STATE.PictureBook);
			}
		}
	}
}
