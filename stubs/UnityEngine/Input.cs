// Stand-in for Unity's UnityEngine.Input and KeyCode; the host presses keys with Input.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public static class Input
	{
		static HashSet<KeyCode> pending = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		/// <summary>Host API: GetKeyDown(key) answers true during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			pending.Add(key);
		}

		internal static void BeginFrame()
		{
			down = pending;
			pending = new HashSet<KeyCode>();
		}

		internal static void EndFrame()
		{
			down.Clear();
		}

		internal static void Clear()
		{
			pending.Clear();
			down.Clear();
		}
	}
}
