/*
 * Fills one achievement row in the UI from an AchievementData: the icon, localized title and
 * description, category, progress count and gauge, and, in the achievement scene, the reward
 * button and clear marks. Awake caches the icon sprite. Both setup methods store the data and
 * start LoadAsyncTexture, which writes the loaded sprite into that cached icon once the request
 * finishes. SetAllIcon reads the stored data's icon name, so one of the setup methods must run
 * first. Child objects are found by name each time they are needed.
 */
using UnityEngine;
using System.Collections;

public class AchievementSlotScript : MonoBehaviour
{
	/// <summary>
	/// Found under the "icon" child in Awake; LoadAsyncTexture and SetAllIcon both write their
	/// sprite here.
	/// </summary>
	private UI2DSprite			m_sImage;            // 업적 이미지.
	private AchievementData		m_eAchievement;      // 업적 정보.

	/// <summary>
	/// Set only through SetManager, which also takes MenuData and NetData from the manager at that
	/// moment.
	/// </summary>
	private MainMenuManagerScript m_sManager      = null;
	private MenuDataScript        MenuData        = null;
	private NetDataScript         NetData         = null;

	public AchievementData GetAchievement { get { return m_eAchievement; } }

	void Awake()
	{
		m_sImage = transform.FindChild("icon").GetComponent<UI2DSprite>();
	}

	void SetManager( MainMenuManagerScript manager )
	{
		m_sManager = manager;
		MenuData   = m_sManager.MenuData;
		NetData    = m_sManager.NetData;
	}

	// 업적 데이터 초기화.
	void SetViewAchievement(AchievementData aTemp)
	{
		m_eAchievement = aTemp;
		
		// The sprite arrives some frames later, so until then the icon keeps whatever sprite it
		// already had.
		StartCoroutine( LoadAsyncTexture("Common/Icon/Achievement/" + aTemp.IconName));
		
		UILabel uLabel = transform.FindChild("txtContent").GetComponent<UILabel>();
		// The localized description is a format string whose {0} receives DataNum; for example, a
		// text "Clear {0} stages" with DataNum 10 shows "Clear 10 stages".
		uLabel.text = string.Format(Language.Get(aTemp.Description,"Achievement"),aTemp.DataNum);
		transform.FindChild("txtTitle").GetComponent<UILabel>().text = Language.Get(aTemp.Title,"Achievement");
		transform.FindChild("txtType").GetComponent<UILabel>().text = aTemp.m_eCategory.ToString();

		// Count and gauge are updated only when the prefab has a txtCount child, and a ClearGage
		// child is then expected to exist too.
		Transform tTemp = transform.FindChild("txtCount");
		if( tTemp )
		{
			transform.FindChild("txtCount").GetComponent<UILabel>().text = aTemp.TempCount();
			Vector3 vSc = transform.FindChild("ClearGage").transform.localScale;
			// The gauge's x scale is set directly to CompletePercent, so 0.5 halves its width; y
			// and z keep their prefab values.
			vSc.x = aTemp.CompletePercent();
			transform.FindChild("ClearGage").transform.localScale = vSc;
		}
	}

#region [AchievementScene]
	// 모든 아이콘 정보.
	void SetAllIcon(Sprite[] AllAchievemntIcon)
	{
		for(int i=0; i < AllAchievemntIcon.Length; ++i)
		{
			// Takes the preloaded sprite whose name equals the achievement's icon name. With
			// duplicates the last match wins, and with no match the icon is left as it was.
			if( AllAchievemntIcon[i].name == m_eAchievement.IconName )
			{
				m_sImage.sprite2D = AllAchievemntIcon[i];
			}
		}
	}

	// 업적 데이터.
	void SetAchievement(AchievementData aTemp)
	{
		// Same data and icon load as SetViewAchievement, followed by reward and state styling for
		// the achievement scene.
		m_eAchievement = aTemp;
		
		StartCoroutine( LoadAsyncTexture("Common/Icon/Achievement/" + aTemp.IconName));
		
		UILabel uLabel = transform.FindChild("txtContent").GetComponent<UILabel>();

		uLabel.text = string.Format(Language.Get(aTemp.Description,"Achievement"),aTemp.DataNum);

		Transform tGold   = transform.FindChild("BtnBonus");
		Transform tOnMark = tGold.transform.FindChild("OnMark");

		// A Gold value of 0 means the reward is shown as diamonds with the Dp amount; any other
		// value shows the gold amount.
		if( aTemp.Gold == 0 )
		{
			tGold.FindChild("Gold").GetComponent<UISprite>().spriteName = "Diamond";
			tGold.FindChild("Label").GetComponent<UILabel>().text = aTemp.Dp.ToString();
		}
		else
		{
			tGold.FindChild("Gold").GetComponent<UISprite>().spriteName = "Gold";
			tGold.FindChild("Label").GetComponent<UILabel>().text = aTemp.Gold.ToString();
		}

		// OnMark is optional in the prefab; it starts hidden and is shown again only in the
		// reward-ready branch below.
		if( tOnMark )
		{
			tOnMark.gameObject.SetActive(false);
		}

		// 업적
		if( AchievementState.None == aTemp.State )
		{
			// None state: the button gets the not-yet-available sprite and the reward icon is
			// greyed.
			transform.FindChild("BtnBonus").GetComponent<UISprite>().spriteName = "AchievementGetNo";
			tGold.FindChild("Gold").GetComponent<UISprite>().color = Color.grey;
		}
		else if( AchievementState.Clear == aTemp.State )
		{
			// Clear state: the bonus button is hidden and the Clear mark is shown at a scale of
			// 1.2 by 1.4.
			transform.FindChild("BtnBonus").gameObject.SetActive(false);
			tGold.gameObject.SetActive(false);

			GameObject oClear = transform.FindChild("Clear").gameObject;
			oClear.SetActive(true);
			oClear.transform.localScale = new Vector3(1.2f,1.4f,1f);
		}
		else
		{
			// Every other state counts as reward-ready: the button gets the OK sprite and OnMark
			// is shown.
			transform.FindChild("BtnBonus").GetComponent<UISprite>().spriteName = "AchievementGetOk";
			uLabel.color = Color.white;
			if( tOnMark )
			{
				tOnMark.gameObject.SetActive(true);
			}
		}

		transform.FindChild("txtTitle").GetComponent<UILabel>().text = Language.Get(aTemp.Title,"Achievement");
		transform.FindChild("txtType").GetComponent<UILabel>().text  = aTemp.m_eCategory.ToString();

		Transform tCount = transform.FindChild("txtCount");
		if( tCount )
		{
			transform.FindChild("txtCount").GetComponent<UILabel>().text = aTemp.TempCount();
			// Unlike SetViewAchievement, the whole scale is replaced here, so the gauge's y and z
			// are set to 1.
			transform.FindChild("ClearGage").localScale = new Vector3(aTemp.CompletePercent(),1f,1f);
		}

		// DicAchCnt is looked up by achievement type; a count of zero or less greys the title,
		// type, description and reward label.
		if( 0 >= Singleton<GameManager>.Instance.MgrAchievement.DicAchCnt[aTemp.m_eType] )
		{
			transform.FindChild("txtTitle").GetComponent<UILabel>().color = Color.gray;
			transform.FindChild("txtType").GetComponent<UILabel>().color = Color.gray;
			uLabel.color = Color.gray;

			transform.FindChild("BtnBonus").transform.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
		}
		else
		{
			// With a positive count the title is green and the type light blue, while the
			// description stays grey in both branches.
			transform.FindChild("txtTitle").GetComponent<UILabel>().color = Color.green;
			transform.FindChild("txtType").GetComponent<UILabel>().color = new Vector4(0f,0.7f,1f,1f);
			uLabel.color = Color.gray;

			// The reward label is white only for the Clear and ViewClear states.
			if( aTemp.State == AchievementState.Clear || aTemp.State == AchievementState.ViewClear )
			{
				transform.FindChild("BtnBonus").transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
			}
			else
			{
				transform.FindChild("BtnBonus").transform.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
			}
		}
	}
#endregion
	/// <summary>
	/// Polls the request once per frame until it is done, then assigns the result; if nothing loads
	/// at the path, the cast gives null and the icon is cleared.
	/// </summary>
	private IEnumerator LoadAsyncTexture(string filePath)
	{
		ResourceRequest resReq = Resources.LoadAsync<Sprite>(filePath);
		while( !resReq.isDone )
		{
			yield return 0;
		}

		m_sImage.sprite2D = resReq.asset as Sprite;
	}

	// Update is called once per frame
	void Update () 
	{
	}
}
