// Stand-in for the Unity player's frame loop (host API, not Unity API): frames, messages, coroutines, Invoke timers, destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		sealed class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object waitFor;
			public int yieldFrame;
			public float resumeAt;
			public bool done;
		}

		sealed class Timer
		{
			public MonoBehaviour owner;
			public string methodName;
			public float due;
			public float period;
		}

		const float Epsilon = 0.0001f;

		/// <summary>Scene objects in creation order (Resources prefabs are not among them).</summary>
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;

		/// <summary>How many times Reset ran; plug-in singletons that are not objects start afresh after one.</summary>
		internal static int resets;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Timer> timers = new List<Timer>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>One frame of 1/30 s: Start, Update, LateUpdate, coroutines, Invoke timers, end-of-frame coroutines, destroys, a pending scene load.</summary>
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.time = Time.frameCount / 30f;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					CallMessage(mb, "Start", null);
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
			{
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
					{
						CallMessage(mb, message, null);
					}
				}
			}
			RunRoutines(false);
			RunTimers();
			RunRoutines(true);
			foreach (var entry in doomed.ToArray())
			{
				if (entry.Value <= Time.time + Epsilon)
				{
					doomed.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			Input.EndFrame();
			LoadPendingLevel();
		}

		/// <summary>Runs frames until s seconds of virtual time have passed.</summary>
		public static void RunSeconds(float s)
		{
			int frames = (int)Math.Ceiling(s * 30f - 0.001f);
			for (int i = 0; i < frames; i++)
			{
				RunFrame();
			}
		}

		/// <summary>Destroys every object (kept ones too), drops coroutines, timers and a pending load, and sets the clock to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					DestroyNow(go);
				}
			}
			objects.Clear();
			routines.Clear();
			timers.Clear();
			doomed.Clear();
			pendingLevel = null;
			Input.Clear();
			Time.frameCount = 0;
			Time.time = 0f;
			Application.loadedLevelName = "";
			resets++;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray()).ToArray();
		}

		static void LoadPendingLevel()
		{
			if (pendingLevel == null)
			{
				return;
			}
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			Application.loadedLevelName = level;
			Application.SceneLoader?.Invoke(level);
		}

		// ---- Messages: methods found by name, private ones too, the most derived class first.

		static MethodInfo[] Candidates(Type type, string name)
		{
			if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters));
				}
				found = list.ToArray();
				methodCache[(type, name)] = found;
			}
			return found;
		}

		/// <summary>Calls the named method on the script: without the argument when it takes none. Returns false when there is no such method.
		/// An IEnumerator result starts as a coroutine; an exception is logged.</summary>
		internal static bool CallMessage(MonoBehaviour target, string name, object arg)
		{
			MethodInfo[] candidates = Candidates(target.GetType(), name);
			MethodInfo method = candidates.FirstOrDefault(m => arg != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
				?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
				?? candidates.FirstOrDefault();
			if (method == null)
			{
				return false;
			}
			object[] args = null;
			if (method.GetParameters().Length == 1)
			{
				Type type = method.GetParameters()[0].ParameterType;
				args = new[] { arg == null && type.IsValueType ? Activator.CreateInstance(type) : arg };
			}
			try
			{
				if (method.Invoke(target, args) is IEnumerator routine)
				{
					target.StartCoroutine(routine);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
			return true;
		}

		internal static void Deliver(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool answered = false;
			foreach (GameObject go in targets)
			{
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					answered |= CallMessage(mb, name, arg);
				}
			}
			if (!answered && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// ---- Coroutines.

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator enumerator)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var routine = new Routine { owner = owner };
			routine.stack.Push(enumerator);
			routines.Add(routine);
			Step(routine);
			return new Coroutine();
		}

		// Runs the routine to its next yield; a yielded IEnumerator runs to its end before the outer one goes on.
		static void Step(Routine routine)
		{
			while (true)
			{
				IEnumerator top = routine.stack.Peek();
				try
				{
					if (!top.MoveNext())
					{
						routine.stack.Pop();
						if (routine.stack.Count == 0)
						{
							routine.done = true;
							return;
						}
						continue;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					routine.done = true;
					return;
				}
				if (top.Current is IEnumerator nested)
				{
					routine.stack.Push(nested);
					continue;
				}
				routine.waitFor = top.Current;
				routine.yieldFrame = Time.frameCount;
				routine.resumeAt = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
				return;
			}
		}

		// Resumes what is due: null and WaitForSeconds in the coroutine phase, WaitForEndOfFrame at the end of the frame.
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.done)
				{
					continue;
				}
				if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
				{
					routine.done = true;
					continue;
				}
				if (routine.waitFor is WaitForEndOfFrame)
				{
					if (endOfFrame)
					{
						Step(routine);
					}
				}
				else if (!endOfFrame && routine.yieldFrame < Time.frameCount && Time.time >= routine.resumeAt - Epsilon)
				{
					Step(routine);
				}
			}
			routines.RemoveAll(routine => routine.done);
		}

		// ---- Invoke / InvokeRepeating.

		internal static void AddTimer(MonoBehaviour owner, string methodName, float time, float period)
		{
			timers.Add(new Timer { owner = owner, methodName = methodName, due = Time.time + time, period = period });
		}

		static void RunTimers()
		{
			foreach (Timer timer in timers.OrderBy(t => t.due).ToArray())
			{
				if (!timers.Contains(timer) || timer.due > Time.time + Epsilon)
				{
					continue;
				}
				if (timer.owner == null)
				{
					timers.Remove(timer);
					continue;
				}
				if (timer.period > 0f)
				{
					timer.due += timer.period;
				}
				else
				{
					timers.Remove(timer);
				}
				if (!CallMessage(timer.owner, timer.methodName, null))
				{
					Debug.LogError("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.methodName + " couldn't be called.");
				}
			}
		}

		// ---- Destroy.

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		/// <summary>Destroys at once: children first, OnDestroy on each script, then the object leaves the scene.</summary>
		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				go.transform.parent = null;
				foreach (Component component in go.components.ToArray())
				{
					DestroyNow(component);
				}
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			var destroyedComponent = (Component)obj;
			if (destroyedComponent is MonoBehaviour mb)
			{
				CallMessage(mb, "OnDestroy", null);
			}
			destroyedComponent.gameObject.components.Remove(destroyedComponent);
			destroyedComponent.destroyed = true;
		}
	}
}
