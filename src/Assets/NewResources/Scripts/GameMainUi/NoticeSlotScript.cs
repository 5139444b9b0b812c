using UnityEngine;

public class NoticeSlotScript : MonoBehaviour
{
	private NoticeData		m_nData		= null; // 공지사항.

	private UILabel			m_tTitle	= null; // 제목.
	private UILabel			m_tTime		= null; // 시간.

	// Use this for initialization
	void Awake () {
		m_tTitle	= transform.FindChild("txtTitle").GetComponent<UILabel>(); // 제목.
		m_tTime		= transform.FindChild("txtTime").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
	}

	void SetNoticeData(NoticeData nData)
	{
		DataManager.Instance.SetChildFont(transform);

		m_nData			= nData;

		// 외부에서 참조할때마다 호출 되는 일을 막기위해서 값만 할당.
		m_tTitle.text	= m_nData.strTitle;
		m_tTime.text	= nData.GetCreateDateTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public NoticeData GetNoticeData()
	{
		return m_nData;
	}
}
