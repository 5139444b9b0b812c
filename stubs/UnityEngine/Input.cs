// Stand-in for UnityEngine.Input: keys pressed through Engine.PressKey, no touches.
namespace UnityEngine
{
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.downKeys.Contains(key);
		}

		public static bool GetKey(KeyCode key)
		{
			return Engine.downKeys.Contains(key);
		}

		/// <summary>
		/// Always false, unlike Unity, which reports whether that mouse button is held.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch GetTouch(int index)
		{
			return new Touch();
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Moved
	}

	public enum KeyCode
	{
		Escape = 27,
		A = 97, B, C, D, M = 109, S = 115, T,
		UpArrow = 273,
		DownArrow = 274
	}
}
