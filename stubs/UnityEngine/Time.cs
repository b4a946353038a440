// Stand-in for Unity's UnityEngine.Time: a virtual clock of 1/30 s frames driven by EngineLoop.
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime
		{
			get { return 1f / 30f; }
		}

		public static int frameCount { get; internal set; }
	}
}
