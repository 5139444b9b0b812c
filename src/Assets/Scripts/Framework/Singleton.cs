using UnityEngine;

// Base of the game's one-of-a-kind managers: the first use finds the object, or makes one
// (named after T) that is kept across scenes.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance = null;

	public static T Instance
	{
		get
		{
			if (null == m_Instance)
			{
				// An existing one (also the one being woken, when its Awake asks for Instance).
				m_Instance = FindObjectOfType<T>();
			}
			if (null == m_Instance)
			{
				GameObject oObject = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(oObject);
				m_Instance = oObject.AddComponent<T>();
			}
			return m_Instance;
		}
	}
}
