// Stand-in for Unity's player loop internals: message calls by reflection, the Awake/OnEnable/OnDisable life cycle, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal static readonly object NotFound = new object();
		static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

		// Finds name() when argType is null, else name(x) taking an argType (typeof(object) for a null argument), on the type or its bases.
		internal static MethodInfo Find(Type type, string name, Type argType)
		{
			var key = (type, name, argType);
			MethodInfo found;
			if (cache.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (argType == null ? ps.Length == 0 : ps.Length == 1 && (argType == typeof(object) ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
					{
						found = m;
						break;
					}
				}
			}
			cache[key] = found;
			return found;
		}

		internal static bool Has(object target, string name)
		{
			return Find(target.GetType(), name, null) != null;
		}

		// Calls target.name(arg) or, when there is no such method, target.name().
		internal static object Call(object target, string name, object arg, bool hasArg)
		{
			MethodInfo m = null;
			object[] args = null;
			if (hasArg)
			{
				m = Find(target.GetType(), name, arg == null ? typeof(object) : arg.GetType());
				args = new object[] { arg };
			}
			if (m == null)
			{
				m = Find(target.GetType(), name, null);
				args = null;
			}
			if (m == null)
			{
				return NotFound;
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static void Send(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			object result = Call(target, name, arg, hasArg);
			IEnumerator routine = result as IEnumerator;
			if (routine != null)
			{
				Scheduler.Start(target, routine, null);
			}
		}
	}

	internal static class Lifecycle
	{
		internal static bool InScene(GameObject go)
		{
			return Object.Alive(go) && !go.transform.root.gameObject.isPrefab;
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (Engine.deferWake)
			{
				Engine.pendingWake.Add(mb);
				return;
			}
			GameObject go = mb.gameObject;
			if (!Object.Alive(mb) || !InScene(go) || !go.activeInHierarchy)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Engine.behaviours.Add(mb);
				// An Awake that returns an IEnumerator is started as a coroutine through Send;
				// Unity does not run Awake as a coroutine.
				Messages.Send(mb, "Awake", null, false);
				if (!Object.Alive(mb) || !go.activeInHierarchy)
				{
					return;
				}
			}
			if (mb.enabled && !mb.enableCalled)
			{
				mb.enableCalled = true;
				Messages.Send(mb, "OnEnable", null, false);
			}
		}

		internal static void Sleep(MonoBehaviour mb, bool stopCoroutines)
		{
			if (mb.enableCalled)
			{
				mb.enableCalled = false;
				Messages.Send(mb, "OnDisable", null, false);
			}
			if (stopCoroutines)
			{
				Scheduler.Stop(mb, c => true);
			}
		}

		internal static void WakeTree(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					Wake(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				WakeTree(child.gameObject);
			}
		}

		internal static void SleepTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null)
				{
					Sleep(mb, true);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				SleepTree(child.gameObject);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if ((object)mb == null || (object)mb.gameObject == null)
			{
				return;
			}
			if (b.enabled)
			{
				Wake(mb);
			}
			else
			{
				Sleep(mb, false);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waitFor;
		internal double waitUntil;
		internal int yieldFrame;
		internal bool endOfFrame;

		internal bool Ready()
		{
			if (endOfFrame || Time.frameCount <= yieldFrame)
			{
				return false;
			}
			if (waitFor == null)
			{
				return Engine.time >= waitUntil - 1e-5;
			}
			Coroutine other = waitFor as Coroutine;
			if (other != null)
			{
				return other.done;
			}
			WWW www = waitFor as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			AsyncOperation op = waitFor as AsyncOperation;
			if (op != null)
			{
				return op.isDone;
			}
			return true;
		}
	}

	internal sealed class InvokeEntry
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal double due;
		internal float repeat;
		internal bool cancelled;
	}

	internal static class Scheduler
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName };
			if (!Object.Alive(owner) || !Object.Alive(owner.gameObject) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + ((object)owner == null ? "" : owner.name) + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Advance(Coroutine c)
		{
			c.endOfFrame = false;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.done = true;
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						c.done = true;
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null && !(y is CustomYieldInstruction))
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitFor = null;
				c.waitUntil = 0;
				c.yieldFrame = Time.frameCount;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null)
				{
					c.waitUntil = Engine.time + wait.seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.endOfFrame = true;
				}
				else if (y is CustomYieldInstruction)
				{
					c.stack.Push((IEnumerator)y);
				}
				else if (y is Coroutine || y is WWW || y is AsyncOperation)
				{
					c.waitFor = y;
				}
				return;
			}
		}

		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (endOfFrame ? c.endOfFrame : c.Ready())
				{
					Advance(c);
				}
			}
			running.RemoveAll(c => c.done);
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running)
			{
				if (c.owner == (object)owner && !c.done && match(c))
				{
					c.done = true;
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, methodName = methodName, due = Engine.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in invokes)
			{
				if (e.owner == (object)owner && (methodName == null || e.methodName == methodName))
				{
					e.cancelled = true;
				}
			}
		}

		internal static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled || Engine.time < e.due - 1e-5)
				{
					continue;
				}
				if (!Object.Alive(e.owner))
				{
					e.cancelled = true;
					continue;
				}
				if (e.repeat > 0f)
				{
					e.due += e.repeat;
				}
				else
				{
					e.cancelled = true;
				}
				Messages.Send(e.owner, e.methodName, null, false);
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		internal static void Forget(MonoBehaviour owner)
		{
			Stop(owner, c => true);
			CancelInvoke(owner, null);
		}

		internal static void Clear()
		{
			foreach (Coroutine c in running)
			{
				c.done = true;
			}
			running.Clear();
			invokes.Clear();
		}
	}
}
