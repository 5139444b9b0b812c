/*
 * Base for menu popups. Awake caches the user and game controls and then calls the OnAwake hook.
 * SetManager takes the menu's data, applies fonts and enables input 0.3 s later. Press forwards to
 * OnPress only while m_bTouch is set. SetControl disables the control underneath (an OffTouch
 * message and box colliders turned off), and Exit restores it before calling OnExit, so a popup
 * that uses one should pair it with the other.
 */
using UnityEngine;
using System.Collections;

public class AddPopupBaseScript : MonoBehaviour
{
    protected MainMenuManagerScript m_sManager;
    protected MenuDataScript        MenuData;
    protected NetDataScript         NetData;
    protected ConfigData            Config;
    protected ControlUserInfo m_sUserInfo;
    protected GameData        m_sGameData;

    /// <summary>
    /// Gates Press; it stays false until SetTouch runs or OnTouch is called.
    /// </summary>
    public  bool                    m_bTouch    = false;
    protected GameObject            m_oControl  = null;

    public              void Awake()
    {
        m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
        m_sGameData = Singleton<GameManager>.Instance.ControlGame;

        OnAwake();
    }

    public virtual void OnAwake()
    {
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    IEnumerator SetTouch()
    {
        // Presses arriving within 0.3 s of SetManager are ignored, because m_bTouch is still
        // false.
        yield return new WaitForSeconds( 0.3f);

        OnTouch();
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnTouch()
    {
        m_bTouch = true;
    }

    public virtual void OffTouch()
    {
        m_bTouch = false;
    }

    public virtual void SetManager( MainMenuManagerScript sManager)
    {
        m_sManager  = sManager;
        MenuData    = sManager.MenuData;
        NetData     = sManager.NetData;
        // Config is read from MenuData, so sManager.MenuData must already be set.
        Config      = MenuData.Config;

        Singleton<DataManager>.Instance.SetChildFont( transform);

        StartCoroutine( SetTouch());
    }

    public virtual void SetControl( GameObject oControl)
    {
        if( null != oControl)
        {
            m_oControl = oControl;
            // Only applied when a control is given; with null, Exit later has nothing to restore.
            m_oControl.SendMessage( "OffTouch");
            ConstData.SetEnableBoxCollider( m_oControl, false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init()
    {
        OnInit();
    }

    public virtual void Press( GameObject oBtn)
    {
        if( false == m_bTouch)
        {
            return;
        }

        OnPress( oBtn);
    }

    public virtual void OnPress( GameObject oBtn)
    {
    }

    public void Exit()
    {
        if( null != m_oControl)
        {
            ConstData.SetEnableBoxCollider( m_oControl, true);
            m_oControl.SendMessage( "OnTouch");
        }

        OnExit();
    }

    public virtual void OnExit()
    {
    }
}
