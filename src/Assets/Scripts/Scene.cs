using UnityEngine;

// Base of the scene manager scripts: takes the game and user data from GameManager, then calls OnAwake.
public class Scene : MonoBehaviour
{
	protected GameData m_sGameData;
	protected ControlUserInfo m_sUserInfo;

	void Awake()
	{
		m_sGameData = Singleton<GameManager>.Instance.ControlGame;
		m_sUserInfo = Singleton<GameManager>.Instance.ControlUser;
		OnAwake();
	}

	public virtual void OnAwake()
	{
	}
}
