/*
 * Runs the loading screen before a stage. Start picks a random loading tip with matching text,
 * image and character animation. It then either marks loading as finished at once (in PvP, or
 * while the sample stage is not yet cleared) or queues a start-stage network request. Network
 * success lands in CompleteAssetLoad. Failure or timeout opens a retry panel whose choices re-send
 * the stored request, download the stage background bundle, or return to the main menu. Update
 * waits until both m_bForceNext and m_bBackLoad are set, fills the gauge over two seconds and then
 * switches to the Game scene.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class LoadingManagerScript : Scene
{
    GameObject  m_oControlTip   = null;

    WWWObject.CompleteCallBack    CompleteBack;
    WWWObject m_wNetFail;
    WWWObject m_wAssetBundle;
    /// <summary>
    /// Maps a tip index (0 to 55) to the name of the character animation played beside that tip; an
    /// index without an entry leaves the animation unchanged.
    /// </summary>
    Dictionary< int, AssistLoading> DicLoading = new Dictionary<int, AssistLoading>()
    {
        { 0, AssistLoading.Smile},
        { 1, AssistLoading.Smile},
        { 2, AssistLoading.Fun},
        { 3, AssistLoading.Fun},
        { 4, AssistLoading.Smile},
        { 5, AssistLoading.Smile},
        { 6, AssistLoading.Smile},
        { 7, AssistLoading.Smile},
        { 8, AssistLoading.Fun},
        { 9, AssistLoading.Smile},
        { 10, AssistLoading.Angry2},
        { 11, AssistLoading.Smile},
        { 12, AssistLoading.Smile},
        { 13, AssistLoading.Smile},
        { 14, AssistLoading.Smile},
        { 15, AssistLoading.Smile},
        { 16, AssistLoading.Smile},
        { 17, AssistLoading.Angry2},
        { 18, AssistLoading.Smile},
        { 19, AssistLoading.Smile},
        { 20, AssistLoading.Smile},
        { 21, AssistLoading.Angry2},
        { 22, AssistLoading.Smile},
        { 23, AssistLoading.Smile},
        { 24, AssistLoading.Fun},
        { 25, AssistLoading.Base},
        { 26, AssistLoading.Fun},
        { 27, AssistLoading.Fun},
        { 28, AssistLoading.Smile},
        { 29, AssistLoading.Fun},
        { 30, AssistLoading.Smile},
        { 31, AssistLoading.Smile},
        { 32, AssistLoading.Fun},
        { 33, AssistLoading.Smile},
        { 34, AssistLoading.Smile},
        { 35, AssistLoading.Smile},
        { 36, AssistLoading.Fun},
        { 37, AssistLoading.Smile},
        { 38, AssistLoading.Smile},
        { 39, AssistLoading.Fun},
        { 40, AssistLoading.Fun},
        { 41, AssistLoading.Fun},
        { 42, AssistLoading.Smile},
        { 43, AssistLoading.Fun},
        { 44, AssistLoading.Smile},
        { 45, AssistLoading.Fun},
        { 46, AssistLoading.Smile},
        { 47, AssistLoading.Fun},
        { 48, AssistLoading.Smile},
        { 49, AssistLoading.Fun},
        { 50, AssistLoading.Fun},
        { 51, AssistLoading.Smile},
        { 52, AssistLoading.Fun},
        { 53, AssistLoading.Fun},
        { 54, AssistLoading.Smile},
        { 55, AssistLoading.Fun},
    };

    LoadingGae  m_sLoadingGage = null;
    float       m_fTime = 0.0f;
    AudioSource m_aLoading  = null;
    /// <summary>
    /// Set once the stage request succeeds or loading is skipped; Update counts toward the scene
    /// change only while this and m_bForceNext are both true.
    /// </summary>
    bool        m_bBackLoad = false;
    /// <summary>
    /// Read through IsNext; set when network loading is skipped, and cleared once the scene change
    /// has been requested so that it fires only once.
    /// </summary>
    bool        m_bForceNext= false;

    int         m_iStartLoad    = 0;

	
    // Use this for initialization
    void Start()
    {
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;
        Time.timeScale = 1.0f;

        Singleton<DataManager>.Instance.SetChildFont( transform);

        StageData sInfo = Singleton<DataManager>.Instance.GetStageInfo( m_sGameData.SelectStage);

        m_aLoading = GetComponent<AudioSource>();
        Singleton<SoundManager>.Instance.PlaySfxAudioSource( m_aLoading, false);

        // The default tip is a random index from 0 to 49, since the integer Range excludes its
        // upper bound; a non-empty stage tip list overrides it with one of its entries.
        int iTipIndex = UnityEngine.Random.Range( 0, 50);

        if( 0 < sInfo.TipList.Count)
        {
            int iRemoveIndex = UnityEngine.Random.Range(0, sInfo.TipList.Count);
            iTipIndex = sInfo.TipList[iRemoveIndex];
        }

        // Index 43 is swapped for 55 before the text, image and animation are chosen, so all three
        // use 55.
        if (iTipIndex == 43)
        {
            iTipIndex = 55;
        }

        m_sLoadingGage = Singleton<GameManager>.Instance.m_sLoadingGage;
        m_sLoadingGage.gameObject.SetActive( true);
        m_sLoadingGage.InitGage();

        //팁이미지뿌려줌
        m_oControlTip = transform.FindChild( "ControlTip").gameObject;

        GameObject oImgTip = m_oControlTip.transform.GetChildTransform( "MessageBack").gameObject;

        UILabel sTextTip    = oImgTip.transform.FindChild( "txtTip").GetComponent< UILabel>();
        // The text key is "Tip" plus the index, e.g. "Tip7"; escaped "\n" sequences from the table
        // become real line breaks.
        sTextTip.text       = Language.Get( "Tip" + iTipIndex.ToString(), "LoadingTip").Replace("\\n", "\n");


        // Image files are numbered from 1 with two digits, so index 7 loads
        // "Textures/LoadingTip/08".
        string strTipImg = "Textures/LoadingTip/" + string.Format( "{0:D2}", iTipIndex + 1); //1번부터
        SpriteRenderer sTipImg = oImgTip.transform.FindChild( "ImgTip").GetComponent< SpriteRenderer>();
        sTipImg.sprite = Resources.Load< Sprite>(strTipImg);

        //카르마 랜덤으로 교체
        SkeletonAnimation sGirlAnim = m_oControlTip.transform.FindChild( "GirlControl").transform.FindChild( "Girl").GetComponent< SkeletonAnimation>();
        // The enum value's name is used as the animation name, looping on track 0.
        if( DicLoading.ContainsKey( iTipIndex))
        {
            AssistLoading eLoading = DicLoading[iTipIndex];
            sGirlAnim.state.SetAnimation( 0, eLoading.ToString(), true);
        }

        

        if( Singleton<GameManager>.Instance.IsPvp)
        {
            //pvp는 네트검사를 하지않고 패스.
            m_bForceNext = true;
            // m_bForceNext is set first so that CompleteAssetLoad sees IsNext as true and resets
            // the timer instead of starting the gauge animation.
            CompleteAssetLoad();
            return;
        }

        if( false == Singleton<GameManager>.Instance.IsClearSampleStage)
        {
            //네트를 사용하지않고 바로실행해야하는 가이드 스테이지.
            m_bForceNext = true;
            CompleteAssetLoad();
            return;
        }

        StartNet();
    }

    void StartNet()
    {
        WWWStartStage sStage = new WWWStartStage();

        if( null != Singleton<GameManager>.Instance.SelectHelper)
        {
            // A helper id is sent only when a helper was chosen.
            sStage.HelperId = Singleton<GameManager>.Instance.SelectHelper.iId.ToString();
        }
        // Success, failure and timeout all call back into this object; the request itself is
        // handled by the WWWManager queue.
        sStage.CallBack           = CompleteAssetLoad;
        sStage.CallBackFail       = LoadNetFail;
        sStage.CallBackFailTimeOver = LoadTimeOut;
        Singleton<WWWManager>.Instance.AddQueue( sStage);
    }

    GameObject CreateNetFail()
    {
        GameObject oObject = (GameObject)Instantiate( Resources.Load( "Common/PanelNetFail"));
        oObject.transform.localPosition = Vector3.one * 90000;
        oObject.transform.localScale    = Vector3.one;

        return oObject;
    }

    void LoadNetFail( WWWObject wObj)
    {
        m_aLoading.Stop();
        GameObject oObject = CreateNetFail();
        NetFailScript sScript = oObject.GetComponent<NetFailScript>();

        // Kept so that CallBackReload can retry this same request.
        m_wNetFail = wObj;
        sScript.CallBack = CallBackReload;
        sScript.CallBackFail = CallBackFail;
    }

    void CallBackFail()
    {
        Singleton<GameManager>.Instance.OpenAnimation( true);
        Singleton<GameManager>.Instance.NextScene( "MainMenu");
    }

    void CallBackReload()
    {
        // A request flagged OnAsset is retried by downloading the stage background bundle; any
        // other request is put back on the queue unchanged.
        if( m_wNetFail.OnAsset)
        {
            StartCoroutine( AssetBackLoad());
            return;
        }

        Singleton<WWWManager>.Instance.AddQueue( m_wNetFail);
    }

    /// <summary>
    /// A timeout is handled exactly like a failure: the loading sound stops, the panel is shown and
    /// the request is kept for a retry.
    /// </summary>
    void LoadTimeOut( WWWObject wObj)
    {
        m_aLoading.Stop();
        GameObject oObject = CreateNetFail();
        NetFailScript sScript = oObject.GetComponent<NetFailScript>();

        m_wNetFail = wObj;
        sScript.CallBack = CallBackReload;
        sScript.CallBackFail = CallBackFail;
    }

    void CompleteAssetLoad()
    {
        m_bBackLoad = true;

        //다됬는지 체크.
        if( false == IsNext())
        {
            //다안됬으면 게이지 처리해줌.
            m_sLoadingGage.StartLoadingAni();
        }
        else
        {
            m_fTime = 0.0f;
        }
    }

    IEnumerator AssetBackLoad()
    {
        // PvP uses the DataManager's PvP stage; other modes look up the selected stage.
        StageData sInfo = Singleton<DataManager>.Instance.m_sPvpStage;
        if (!Singleton<GameManager>.Instance.IsPvp)
        {
            sInfo = Singleton<DataManager>.Instance.GetStageInfo( m_sGameData.SelectStage);
        }
        AssetBundleData aData = Singleton<DataManager>.Instance.GetDataAsset( sInfo.BackGround);

        m_wAssetBundle          = new WWWObject();
        m_wAssetBundle.strPath  = aData.strAddress;
        m_wAssetBundle.iVer     = aData.iVer;
        m_wAssetBundle.CallBack = CompleteBack;
        // A failed download opens the retry panel again through LoadNetFail.
        m_wAssetBundle.CallBackFail = LoadNetFail;

        yield return StartCoroutine( AssetBundleManager.downloadAssetBundle(m_wAssetBundle));
    }

    // Update is called once per frame
    void Update()
    {
        if( IsNext() && m_bBackLoad)
        {
            m_fTime += Time.deltaTime;
            // The gauge fill is m_fTime / 2, so 1 s gives 0.5; past 2 s the time is clamped, so
            // the fill stays at 1 while the scene switches.
            if( 2.0f < m_fTime)
            {
                m_fTime = 2.0f;
                Singleton<GameManager>.Instance.OpenAnimation( true);
                Singleton<GameManager>.Instance.NextScene("Game");
                // Clearing the flag stops Update from requesting the scene change again on later
                // frames.
                m_bForceNext = false;
            }

            m_sLoadingGage.SetGage( m_fTime / 2.0f);
        }
    }

    public bool IsNext()
    {
        // Readiness depends only on m_bForceNext.
        return m_bForceNext;
    }
}
