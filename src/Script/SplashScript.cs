/*
 * Runs the splash screen. On start it initializes ads, queues a user-collection request when no
 * device id is stored, and sets the language once from the system language. PlayOut leads to Out,
 * which fades the splash texture and schedules NextScene once. NextScene checks the Android
 * phone-state permission, then authenticates and loads Title, or requests the permission and shows
 * a dialog that MultipleButtonsAlertClosed handles.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
	private bool IsNext;
	/// <summary>
	/// Counts permission denials; from the second denial on, the dialog offers Settings instead of
	/// Retry.
	/// </summary>
	private int m_iCnt;
	//------------------------------------------------------

	void Start()
	{
		GameManager.Instance.InitAds();

		SetCollectUdid();

		SetLanguage();
	}

	/// <summary>
	/// Udid 체크
	/// </summary>
	void SetCollectUdid()
	{
		//처음 체크
		if ( System.String.Empty == GameManager.Instance.Udid )
		{
			WWWCollectUser oWWWCollect = new WWWCollectUser();		
			WWWManager.Instance.AddQueue( oWWWCollect );
		}
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	//외부에서 호출 시 아웃 연출 실행
	public void PlayOut()
	{
		// Out runs one second later through Invoke, which finds the method by name.
		Invoke("Out", 1.0f);
	}

	// 시스템 언어로 우선 설정
	void SetLanguage()
	{
		// The saved key marks that a language was already chosen, so later calls from Out and
		// NextScene leave it unchanged.
		if (!PlayerPrefs.HasKey("tempFirtstLanguage"))
		{
			LanguageCode eLanguageCode = Language.LanguageNameToCode(Application.systemLanguage);
			// Only KO, JA and ES (which PS also maps to) are set directly; any other system
			// language falls back to EN.
			if (eLanguageCode == LanguageCode.KO)
			{
				Language.SwitchLanguage(LanguageCode.KO);
			}
			else if (eLanguageCode == LanguageCode.JA)
			{
				Language.SwitchLanguage(LanguageCode.JA);
			}
			else if (eLanguageCode == LanguageCode.ES)
			{
				Language.SwitchLanguage(LanguageCode.ES);
			}
			else if (eLanguageCode == LanguageCode.PS)
			{
				Language.SwitchLanguage(LanguageCode.ES);
			}
			else
			{
				Language.SwitchLanguage(LanguageCode.EN);
			}
			// The detected code is saved even when EN was used as the fallback.
			PlayerPrefs.SetString("tempFirtstLanguage", eLanguageCode.ToString());
		}
	}

	void NextScene()
	{
		SetLanguage();

        // 2016.08.15 유저 동의 체크
        if (!UniAndroidPermission.IsPermitted(AndroidPermission.READ_PHONE_STATE))
        {
            NPBinding.UI.ShowToast(Language.Get("NotiPermission_ReadPhoneState", "Ui"), VoxelBusters.NativePlugins.eToastMessageLength.LONG);
            // The first callback continues like the already-permitted branch; the second counts
            // the failure and shows a dialog.
            UniAndroidPermission.RequestPremission(AndroidPermission.READ_PHONE_STATE,
            delegate {
                GameManager.Instance.AuthenticateUser();
                GameManager.Instance.NextNowScene("Title");
            },
            delegate {
                m_iCnt++;
                if (2 <= m_iCnt)
                {
                    string[] _buttons = new string[2]
                { Language.Get("NotiPermission_CloseApp", "Ui"),
                  Language.Get("NotiPermission_Settings", "Ui")};
                    NPBinding.UI.ShowAlertDialogWithMultipleButtons(Language.Get("NotiPermission_Title", "Ui"),
                        Language.Get("NotiPermission_Content", "Ui"),
                        _buttons, MultipleButtonsAlertClosed);
                }
                else
                {
                    string[] _buttons = new string[2]
                { Language.Get("NotiPermission_CloseApp", "Ui"),
                  Language.Get("NotiPermission_Retry", "Ui")}; 
                    NPBinding.UI.ShowAlertDialogWithMultipleButtons(Language.Get("NotiPermission_Title", "Ui"),
                     Language.Get("NotiPermission_Content", "Ui"),
                     _buttons, MultipleButtonsAlertClosed);
                }
                

            });
        }
        else
        {
            GameManager.Instance.AuthenticateUser();
            GameManager.Instance.NextNowScene("Title");
        }

	}

    #region Permission
    /// <summary>
    /// 2016.08.15
    /// 유저 동의 체크 액티비티 
    /// </summary>
    void PermissionActivity()
    {
        // 2016.08.15 유저 동의 체크 창 호출
        var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        var unityClass = new AndroidJavaClass("com.obsato.mb.monsterbuilderintent.ActivityLauncher");
        unityClass.CallStatic("launchActivity", "com.obsato.mb.monsterbuilderintent.permissionActivity", currentActivity);
    }

    // 2016.08.15 유저 동의 - 창 선택 처리
    private void MultipleButtonsAlertClosed(string _buttonPressed)
    {
        // Buttons are told apart by comparing the pressed label with the same localized strings
        // used to build the dialog.
        if (Language.Get("NotiPermission_CloseApp", "Ui") == _buttonPressed)
        {
            Application.Quit();
        }
        else if (Language.Get("NotiPermission_Retry", "Ui") == _buttonPressed)
        {
            // Retry re-runs NextScene, which asks for the permission again.
            NextScene();
        }
        else if (Language.Get("NotiPermission_Settings", "Ui") == _buttonPressed)
        {
            PermissionActivity();
        }
    }
    #endregion
    void Out()
	{
		TweenColor oTweenColor = transform.FindChild( "Texture" ).GetComponent< TweenColor >();
		oTweenColor.PlayReverse();

		if ( false == IsNext )
		{
			Debug.Log("Out");
			SetLanguage();
			Invoke("NextScene", 3.0f);
			IsNext = true;
		}
	}
}
