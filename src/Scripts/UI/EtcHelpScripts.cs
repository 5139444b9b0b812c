/*
 * Holds one help entry. SetEtcHelp puts the localized category title on txtTitle and keeps the
 * localized guide text for GetGuide, and PageOpen flips the open flag exposed through IsOpen.
 */
using UnityEngine;

public class EtcHelpScripts : MonoBehaviour
{
	private MainMenuManagerScript m_sManager;
	private string				  m_tGuide;
	private bool				  m_IsOpen;

	public bool IsOpen {get{return m_IsOpen;} set{m_IsOpen = value;}}

	void Start () 
	{
	}

	public void SetManager(MainMenuManagerScript sManager) 
	{ 

		m_sManager = sManager; 
	}

	public void SetEtcHelp(EtcHelpData eEtcHelp)
	{
		Singleton<DataManager>.Instance.SetChildFont(transform);

		UILabel uTxtTitle = transform.FindChild("txtTitle").GetComponent<UILabel>();
		uTxtTitle.text = Language.Get(eEtcHelp.CategoryIdx.ToString(),"Help");
		// Literal backslash-n sequences in the localized text become real line breaks.
		m_tGuide = Language.Get(eEtcHelp.Idx ,"Help").Replace("\\n", "\n");
	}

	public string GetGuide() {return m_tGuide;}

	/// <summary>
	/// Each call inverts the flag.
	/// </summary>
	public void PageOpen()
	{
		if ( m_IsOpen )
		{
			m_IsOpen = false;
		}
		else
		{
			m_IsOpen = true;
		}
	}
}
