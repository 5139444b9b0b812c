/*
 * Shows a badge with a count of new items. SetCount must run before Start. InitNewBack then picks
 * the background and label, or destroys the badge when the count is zero or less. Disabling the
 * object also destroys it.
 */
using UnityEngine;

public class NewBackScript : MonoBehaviour
{
	int m_iNewCount = 0;

	// Use this for initialization
	void Start ()
	{	
		InitNewBack();
	}

	void SetCount(int iCnt)
	{
		m_iNewCount = iCnt;
	}

	void InitNewBack()
	{
		if(0 < m_iNewCount) {
			GameObject oBack			= transform.FindChild("Back").gameObject;
			GameObject oNewCount		= transform.FindChild("txtNewCount").gameObject;
			
			// N 개수만큼 표기한다.
			// 100개이상일경우
			// +99
			if(10 > m_iNewCount) {
				oBack.GetComponent<UISprite>().spriteName	= "NewBack0";
			}
			
			if(10 <= m_iNewCount) {
				oBack.GetComponent<UISprite>().spriteName	= "NewBack1";
			}
			
			oBack.GetComponent<UISprite>().MakePixelPerfect();
			
			oNewCount.GetComponent<UILabel>().text	= m_iNewCount.ToString();
			// For example, 150 shows "+99" on a 1.5× NewBack1 background, and 9 shows "9" on
			// NewBack0.
			if(99 < m_iNewCount) {
				oBack.transform.localScale	= Vector3.one * 1.5f; // 크기 조절.
				oNewCount.GetComponent<UILabel>().text	= "+99"; // 더 크므로 99.
			}
		}
		else {
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnDisable()
	{
		Destroy(gameObject);
	}
}
