/*
 * Shows a minutes:seconds countdown to the game's progress bonus time and destroys its own object
 * when the time is up. SetStageData must run before the first Update, because it parses the end
 * time and finds the txtTime label.
 */
using UnityEngine;

public class MapAnimation : MonoBehaviour
{
	private StageData m_sData;
	private System.DateTime m_sDate;
	private UILabel m_tTime;

	public void SetStageData(StageData sData)
	{
		m_sData = sData;
		
		GameData gData = Singleton<GameManager>.Instance.ControlGame;
		m_sDate = System.DateTime.Parse(gData.ProgressBonusTime);
		m_tTime = ConstData.GetChildTransform(transform, "txtTime").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () 
	{
	}

	void Update()
	{
		System.TimeSpan nTime = (m_sDate - UnbiasedTime.Instance.Now());
		m_tTime.text = string.Format( "{0:D2}:{1:D2}",  nTime.Minutes, nTime.Seconds );
		if( 0 >= nTime.Minutes && 0 >= nTime.Seconds ) Destroy(gameObject);
	}
}
