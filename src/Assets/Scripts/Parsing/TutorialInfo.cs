// One step of a tutorial (ParsingTutorial).
using System.Collections.Generic;

public class TutorialInfo
{
	public int iId;
	/// <summary>
	/// The text fields start as empty strings rather than null.
	/// </summary>
	public string strContent = string.Empty;
	public string strBtnAction = string.Empty;
	public bool OnBtn;
	public bool IsBtnNamePass;
	public bool m_bAutoTimeNext;
	public float m_fNextTime;
	public bool IsAssistAction;
	public AssistTutorial AssistAction;
	/// <summary>
	/// Both lists start empty rather than null, so parsing can add to them directly.
	/// </summary>
	public List<string> AllCheckBtn = new List<string>();
	public List<string> AllEtcAction = new List<string>();
}
