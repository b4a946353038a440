// Stand-in for Unity's UnityEngine.MonoBehaviour (the engine is not rebuilt here): coroutines and Invoke on the virtual clock.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield now; the frame loop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineLoop.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (!EngineLoop.CallMessage(this, methodName, value))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			}
			return null;
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.AddTimer(this, methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineLoop.AddTimer(this, methodName, time, repeatRate);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
