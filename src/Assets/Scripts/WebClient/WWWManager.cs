/*
 * Queues server requests and starts them one per Update call: AddQueue fills a holding list,
 * Update moves its oldest entry to the run list, then starts and removes the run list's first
 * entry. Request objects call MakeHeaders while building their HTTP request.
 */
using System;
using System.Collections.Generic;

public class WWWManager : Singleton<WWWManager>
{
	private const float TIMEOUT = 15f;

	private int m_iId = -1;
	public int ID { get{ return m_iId; } set { m_iId = value; } }
	public string AccessToken = string.Empty;
	List<WWWObject> ListNetCallBack = new List<WWWObject>();
	List<WWWObject> ListTempNetCallBack = new List<WWWObject>();

	public WWWManager()
	{
	}

	private void Awake()
	{
		// Connection attempts give up after 3 seconds; WWWObject resends up to twice on that
		// timeout.
		BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds( 3 );
	}

	public void MakeHeaders(BestHTTP.HTTPRequest request )
	{
		// auth tokn설정
		request.SetHeader( "X-ctf-access-token", AccessToken );
		request.SetHeader( "X-ctf-platform", UnityEngine.Application.platform.ToString() );
		request.SetHeader( "X-ctf-version", PlatformConfig.Version.ToString() );
	}

	public void AddQueue( WWWObject wObj )
	{
		  // 만약 같은 주소로 이미 추가되어있다면 무시한다
		if(!string.IsNullOrEmpty(wObj.strPath) && ContainSameAddress(wObj.strPath))
		{
			UnityEngine.Debug.Log("Error same add");
			return;
		}
		// 요청 큐 리스트에 추가
		ListTempNetCallBack.Add( wObj );

	}

	private bool ContainSameAddress(string strAddress)
	{
		for( int i = 0 ; i < ListTempNetCallBack.Count; ++ i )
		{
			if( ListTempNetCallBack[i].strPath == strAddress )
			{
				return true;
			}
		}
		// Entries leave the run list once started, so a path can be queued again while its request
		// is still in flight.
		for( int i = 0 ; i < ListNetCallBack.Count ; ++ i )
		{
			if( ListNetCallBack[i].strPath == strAddress )
			{
				
				return true;
			}
		}
		return false;
		
	}
	
	private void AddCallBack( WWWObject wObj )
	{
		bool IsFind = false;
		for( int i = 0; i < ListNetCallBack.Count; ++ i )
		{
			if( ListNetCallBack[i] == null )
				continue;

			if( ListNetCallBack[i].www == null )
				continue;

			if( ListNetCallBack[i].strPath == wObj.strPath )
			{
				IsFind = true;
			}
		}
		if( !IsFind )
		{
			ListNetCallBack.Add( wObj );
		}
	}
	
	private void Update()
	{
		if ( 0 < ListTempNetCallBack.Count )
		{
			WWWObject firstObj = ListTempNetCallBack[0];
			if( ListTempNetCallBack.Remove( firstObj ) )
			{
				AddCallBack( firstObj );
			}
		}
		if ( 0 < ListNetCallBack.Count )
		{
			WWWObject firstObj = ListNetCallBack[0];
			// Clears the failure flag before each start, so an object that ran before begins
			// clean.
			firstObj.OnFail = false;
			firstObj.StartLoad();
			ListNetCallBack.Remove( firstObj );
		}
	}

	public bool IsConnected()
	{
		return NPBinding.NetworkConnectivity.IsConnected;
	}
}
