// Stand-in for Unity's built-in components the scripts touch: Collider, BoxCollider, Animation (no physics, no clips).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class Animation : Behaviour
	{
		/// <summary>There are no clips here: nothing plays.</summary>
		public bool Play(string animation)
		{
			return false;
		}

		public bool isPlaying
		{
			get { return false; }
		}
	}
}
