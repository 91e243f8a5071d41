// Stand-in for the Unity engine's player loop: lifecycle messages, coroutines and end-of-frame destruction, on a fixed time step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static List<Object> destroyQueue = new List<Object> ();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		public static bool quitting { get; private set; }

		public static void Reset ()
		{
			for (int pass = 0; pass < 2; pass++) {
				foreach (GameObject go in GameObject.all.ToArray ()) {
					if (go.transform.parent == null) {
						go.DestroyNow ();
					}
				}
			}
			GameObject.all.Clear ();
			behaviours.Clear ();
			destroyQueue.Clear ();
			quitting = false;
			Application.quitRequested = false;
			Time.Reset ();
			Input.downFrame = Input.upFrame = -1;
		}

		public static int Run (int maxFrames)
		{
			int n = 0;
			while (n < maxFrames && !quitting) {
				Frame ();
				n++;
			}
			return n;
		}

		public static void Frame ()
		{
			Time.Advance ();
			MonoBehaviour[] list = behaviours.ToArray ();
			foreach (MonoBehaviour b in list) {
				if (Live (b) && !b.started) {
					b.started = true;
					Invoke (b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in list) {
				if (Live (b) && b.started) {
					Invoke (b, "Update", null);
				}
			}
			StepCoroutines (false);
			foreach (MonoBehaviour b in list) {
				if (Live (b) && b.started) {
					Invoke (b, "LateUpdate", null);
				}
			}
			StepCoroutines (true);
			foreach (Object o in destroyQueue.ToArray ()) {
				o.DestroyNow ();
			}
			destroyQueue.Clear ();
			if (Application.quitRequested && !quitting) {
				SendAll ("OnApplicationQuit", null);
				quitting = true;
			}
		}

		public static void SendAll (string message, object arg)
		{
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (!b.destroyed) {
					Invoke (b, message, arg == null ? null : new object[] { arg });
				}
			}
		}

		static bool Live (MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void StepCoroutines (bool endOfFrame)
		{
			foreach (MonoBehaviour b in behaviours.ToArray ()) {
				if (b.destroyed || !b.gameObject.activeInHierarchy) {
					continue;
				}
				foreach (Coroutine c in b.coroutines.ToArray ()) {
					if (!c.done && c.Ready (endOfFrame)) {
						c.Step ();
					}
				}
			}
		}

		internal static void Awaken (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || b.awoken) {
				return;
			}
			b.awoken = true;
			behaviours.Add (b);
			Invoke (b, "Awake", null);
			if (b.enabled && !b.destroyed) {
				Invoke (b, "OnEnable", null);
			}
		}

		internal static void ActiveChanged (GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) {
					continue;
				}
				if (active) {
					if (!b.awoken) {
						Awaken (b);
					} else if (b.enabled) {
						Invoke (b, "OnEnable", null);
					}
				} else if (b.awoken) {
					b.StopAllCoroutines ();
					if (b.enabled) {
						Invoke (b, "OnDisable", null);
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				if (child.gameObject.activeSelf) {
					ActiveChanged (child.gameObject, active);
				}
			}
		}

		internal static void Dispose (Component c, bool live)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && !b.destroyed) {
				b.StopAllCoroutines ();
				if (live && b.enabled) {
					Invoke (b, "OnDisable", null);
				}
				Invoke (b, "OnDestroy", null);
				behaviours.Remove (b);
			}
			c.destroyed = true;
		}

		public static object Invoke (object target, string name, object[] args)
		{
			int n = args == null ? 0 : args.Length;
			Type type = target.GetType ();
			string key = type.FullName + ":" + name + ":" + n;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == name && mi.GetParameters ().Length == n) {
							m = mi;
							break;
						}
					}
				}
				methods [key] = m;
			}
			if (m == null) {
				return null;
			}
			try {
				return m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}
	}

	public partial class YieldInstruction
	{
	}

	public partial class Coroutine : YieldInstruction
	{
		internal IEnumerator root;
		Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		MonoBehaviour owner;
		object wait;
		float until;
		internal bool done;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			root = routine;
			if (routine != null) {
				stack.Push (routine);
			} else {
				done = true;
			}
		}

		internal bool Ready (bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) {
				return endOfFrame;
			}
			if (endOfFrame) {
				return false;
			}
			if (wait is WaitForSeconds) {
				return Time.time >= until;
			}
			if (wait is Coroutine) {
				return ((Coroutine)wait).done;
			}
			if (wait is AsyncOperation) {
				return ((AsyncOperation)wait).isDone;
			}
			if (wait is CustomYieldInstruction) {
				return !((CustomYieldInstruction)wait).keepWaiting;
			}
			return true;
		}

		internal void Step ()
		{
			while (stack.Count > 0 && !done) {
				IEnumerator top = stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					more = false;
					stack.Clear ();
				}
				if (!more) {
					if (stack.Count > 0) {
						stack.Pop ();
					}
					continue;
				}
				wait = top.Current;
				if (wait is IEnumerator) {
					stack.Push ((IEnumerator)wait);
					continue;
				}
				if (wait is WaitForSeconds) {
					until = Time.time + ((WaitForSeconds)wait).seconds;
				}
				return;
			}
			done = true;
			owner.coroutines.Remove (this);
		}
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext () { return keepWaiting; }
		public void Reset () { }
	}

	public partial class AsyncOperation : YieldInstruction
	{
		bool _done;
		float _progress;
		/// <summary>
		/// Settable here so a run can finish an operation itself; in Unity isDone and progress are
		/// read-only and the engine updates them. Once isDone is set, progress reads 1 whatever was
		/// stored.
		/// </summary>
		public virtual bool isDone { get { return _done; } set { _done = value; } }
		public virtual float progress { get { return _done ? 1f : _progress; } set { _progress = value; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
