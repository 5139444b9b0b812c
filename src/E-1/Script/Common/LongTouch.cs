/*
 * Detects a long press. OnPress stamps the real time when a press begins, and Update fires
 * CallBackParam with this object once the press has lasted over 0.25 s. The flag is then cleared,
 * so it fires once per press. Release, drag-over or a menu tutorial stage cancels or skips it.
 */
using UnityEngine;

public class LongTouch : MonoBehaviour {

	public bool m_bPress= false;
	public WWWObject.CompleteCallBack    CallBack;
	public WWWObject.CompleteCallBackParam    CallBackParam;

	
	private float _longClickDuration = 0.25f;
	private float _lastPress = -1.0f;

	public void OnPress(bool bPress){
		
        if (Singleton<GameManager>.Instance.IsMenuTutorialStage)
        {
            return;
        }
		
		if (true == bPress) {
			bool bOldPress = m_bPress ;
			// A repeated true event keeps the first timestamp, so the timer does not restart.
			if(false == bOldPress){
				_lastPress = Time.realtimeSinceStartup;
			}
			m_bPress = true;
		}else{
			m_bPress = false;
		}
		
	}
	void OnDragOver(){
		m_bPress = false;
	}
	public void OnRelease(){
		m_bPress = false;
	}
	void Update(){
		if ((true == m_bPress) && (Time.realtimeSinceStartup - _lastPress > _longClickDuration)) {
			m_bPress = false;
			if(null != CallBackParam){
				CallBackParam(gameObject);
			}
			
		}
	}
}
