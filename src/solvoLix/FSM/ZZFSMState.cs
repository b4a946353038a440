using UnityEngine;

namespace solvoLix.FSM
{
	/// <summary>
	/// A state of the scene's state machine: a component on the scene object that ZZScene.SetState
	/// enables and starts, or ends and disables.
	/// </summary>
	public class ZZFSMState : MonoBehaviour
	{
		public ZZFSMState()
		{
		}

		/// <summary>
		/// Called by SetState right after this state is enabled.
		/// </summary>
		public virtual void StateStart()
		{
		}

		/// <summary>
		/// Called by SetState before this state is disabled for the next one.
		/// </summary>
		public virtual void StateEnd()
		{
		}
	}
}
