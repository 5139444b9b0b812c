/*
 * Sends the stage-clear request after a game, then moves to the main menu. Start raises the
 * net-loading state, clears fake monsters and deck, and queues a PvP or normal clear request.
 * Success runs ads, drops loading and loads MainMenu. On failure a retry panel is shown: retry
 * re-queues the same failed request, and exit goes on through the success path regardless.
 */
using UnityEngine;
using System.Collections;

public class EmptyLoadManagerScript : MonoBehaviour {

    WWWObject m_wNetFail = null;

	GameData m_sControlGame = null;

    /// <summary>
    /// Runs as a coroutine. The request is queued before the first yield.
    /// </summary>
    IEnumerator Start () {

        // The game data is cached here because SendNetWork branches on its GameType.
        m_sControlGame = Singleton<GameManager>.Instance.ControlGame;



        Singleton<GameManager>.Instance.SetNetLoading(true);
		Singleton<GameManager>.Instance.ClearFakeHaveMonster();
		Singleton<GameManager>.Instance.ClearFakeDeck();
        // 웹 처리
        SendNetWork();
        yield return null;
    }

    /// <summary>
    /// 서버 패킷 준비
    /// </summary>
    void SendNetWork()
    {

		if(m_sControlGame.GameType == StageType.pvp){

            WWWPvpClear oGachaReq = new WWWPvpClear();
            oGachaReq.CallBack = CompleteCallback;
            oGachaReq.CallBackFail = NetLoadingFail;

            Singleton<WWWManager>.Instance.AddQueue(oGachaReq);
		}else{
	        WWWClearStage oGachaReq = new WWWClearStage();
	        oGachaReq.CallBack = CompleteCallback;
	        oGachaReq.CallBackFail = NetLoadingFail;
	
	        Singleton<WWWManager>.Instance.AddQueue(oGachaReq);
		}

    }
    /// <summary>
    /// 서버 패킷 완료
    /// </summary>
    void CompleteCallback()
    {
        // Order: ads, then loading off, then the scene change, then the open animation.
        Singleton<GameManager>.Instance.PlayGameAds();
        Singleton<GameManager>.Instance.SetNetLoading(false);

		Singleton<GameManager>.Instance.NextScene("MainMenu");
        Singleton<GameManager>.Instance.OpenAnimation(true);
    }



    GameObject CreateNetFail()
    {
        GameObject oFail = (GameObject)Instantiate(Resources.Load("Common/PanelNetFail"));
        // The panel is placed at 90000 on every axis.
        oFail.transform.localPosition = Vector3.one * 90000.0f;
        oFail.transform.localScale = Vector3.one;
        return oFail;
    }

    void NetLoadingFail(WWWObject wObj)
    {
        GameObject oFail = CreateNetFail();
        NetFailScript sFail = oFail.GetComponent<NetFailScript>();
        // The failed request is kept so CallBackReload can queue that exact object again.
        m_wNetFail = wObj;

        sFail.CallBack = CallBackReload;
        sFail.CallBackFail = CallBackFail;
    }
    void CallBackFail()
    {
        CompleteCallback();
    }
    void CallBackReload()
    {
        Singleton<WWWManager>.Instance.AddQueue(m_wNetFail);
    }

}
