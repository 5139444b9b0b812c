// Stand-in for UnityEngine.Time: the game clock of the Engine's fixed-step frame loop.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;

		public static float unscaledDeltaTime
		{
			// A fixed frame length here. In Unity it is the measured real time of the last frame.
			get { return Engine.FrameTime; }
		}

		// The unscaled game time of the frames run so far (each frame lasts Engine.FrameTime).
		public static float realtimeSinceStartup
		{
			get { return (float)Engine.realTime; }
		}

		public static int frameCount
		{
			get { return Engine.frameCount; }
		}
	}
}
