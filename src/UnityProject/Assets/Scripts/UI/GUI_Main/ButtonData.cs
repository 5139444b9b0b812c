/*
 * Returns button sprites for a screen state and a sprite name, drawn from four sprite sets loaded
 * per language. SetDictionary maps each of four states to a lookup method, and each lookup does a
 * linear search over its own array. InitButtonData fills the arrays from Resources paths ending in
 * the current language code, but only when forced or when the language differs from the stored
 * one. GetButton needs SetDictionary and a load to have run first. Before that, the dictionary is
 * empty and the arrays are null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonData
{
	delegate Sprite ButtonDelegate( string strName );

	Dictionary< STATE, ButtonDelegate > DicBtn = new Dictionary< STATE, ButtonDelegate >();

	bool		m_bInit;

	/// <summary>
	/// Starts at KO, so calling InitButtonData(false) while the current language is KO loads
	/// nothing.
	/// </summary>
	private LanguageCode	m_eLanguageCode = LanguageCode.KO;


	STATE			m_eState = STATE.Main;

	Sprite[]		AllNoticeScene;
	Sprite[]		AllMainScene;
	Sprite[]		AllMEssageScene;
	Sprite[]		AllHelpScene;

	public Sprite GetButton( STATE eState, string strName )
	{
		Sprite BtSprite;
		// Indexing a state that SetDictionary never added throws KeyNotFoundException. A name that
		// is not found returns null from the lookup.
		BtSprite = DicBtn[ eState ]( strName );
		return BtSprite;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so a second call to this method throws.
	/// </summary>
	public void SetDictionary()
	{
		DicBtn.Add( STATE.Notice, new ButtonDelegate( GetNoticeTexture ) );
		DicBtn.Add( STATE.Main, new ButtonDelegate( GetMainUiTexture ) );
		DicBtn.Add( STATE.Message, new ButtonDelegate( GetMessageTexture ) );
		DicBtn.Add( STATE.EtcHelp, new ButtonDelegate( GetHelpTexture ) );
	}
	void LoadButtonSprite()
	{
		m_eLanguageCode = Language.CurrentLanguage();

		// The language code is appended to the folder path, for example "Textures/Notice/Notice"
		// plus KO gives "Textures/Notice/NoticeKO".
		AllNoticeScene = Resources.LoadAll<Sprite>( "Textures/Notice/Notice" + m_eLanguageCode.ToString() );
		AllMainScene = Resources.LoadAll<Sprite>( "Textures/MainUi/MainUiTab" + m_eLanguageCode.ToString() );
		AllMEssageScene = Resources.LoadAll<Sprite>( "Textures/Message/Message" + m_eLanguageCode.ToString() );
		AllHelpScene = Resources.LoadAll<Sprite>( "Textures/Help/Help" + m_eLanguageCode.ToString() );
	}
	Sprite GetNoticeTexture( string strName )
	{
		// Returns the first sprite whose name matches exactly, or null when none matches.
		for( int i = 0; i < AllNoticeScene.Length; i++ )
		{
			if( AllNoticeScene[i].name == strName )
				return AllNoticeScene[i];
		}
		
		return null;
	}
	Sprite GetMainUiTexture( string strName )
	{
		for( int i = 0; i < AllMainScene.Length; i++ )
		{
			if( AllMainScene[i].name == strName )
				return AllMainScene[i];
		}
		
		return null;
	}
	Sprite GetMessageTexture( string strName )
	{
		for( int i = 0; i < AllMEssageScene.Length; i++ )
		{
			if( AllMEssageScene[i].name == strName )
				return AllMEssageScene[i];
		}
		
		return null;
	}
	Sprite GetHelpTexture( string strName )
	{
		for( int i = 0; i < AllHelpScene.Length; i++ )
		{
			if( AllHelpScene[i].name == strName )
				return AllHelpScene[i];
		}
		
		return null;
	}

	#region // template

	public void InitButtonData( bool bForceInit )
	{
		bool bInit = false;
		
		if( bForceInit == true )
		{
			bInit = true;
		}
		
		// Reloading on a language change keeps the stored code and the loaded sprites in step.
		if( m_eLanguageCode != Language.CurrentLanguage() )
		{
			bInit = true;
		}
		
		
		if( bInit == true )
		{
			LoadButtonSprite();
		}
	}

	#endregion

}
