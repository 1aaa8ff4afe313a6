// Stand-in for the Unity player's frame loop: the clock, the MonoBehaviour messages, coroutines, pending destroys and scene loads, one frame per RunFrame call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		const BindingFlags kInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		const float kDefaultStep = 1f / 60f;

		static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<(string name, bool additive, AsyncOperation op)> _loads = new List<(string name, bool additive, AsyncOperation op)>();
		static readonly Dictionary<Type, MethodInfo[]> _messages = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] kMessageNames = { "Awake", "OnEnable", "Start", "Update", "LateUpdate", "OnDisable", "OnDestroy" };
		const int kAwake = 0, kOnEnable = 1, kStart = 2, kUpdate = 3, kLateUpdate = 4, kOnDisable = 5, kOnDestroy = 6;

		/// <summary>
		/// Runs one frame: advances the clock by 1/targetFrameRate (1/60 s when unset), calls Start on the
		/// behaviours that have not started, then Update, coroutines, LateUpdate, the coroutines waiting for
		/// the end of the frame, the destroys that are due, and the scene loads asked.
		/// </summary>
		public static void RunFrame()
		{
			Time.Advance(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : kDefaultStep);
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (!mb._started && !mb._destroyed && mb.isActiveAndEnabled)
				{
					mb._started = true;
					if (Send(mb, kStart) is IEnumerator routine)
					{
						StartCoroutine(mb, routine, null);
					}
				}
			}
			RunMessage(kUpdate);
			RunCoroutines(false);
			RunMessage(kLateUpdate);
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
		}

		static void RunMessage(int message)
		{
			foreach (MonoBehaviour mb in _behaviours.ToArray())
			{
				if (mb._started && !mb._destroyed && mb.isActiveAndEnabled)
				{
					Send(mb, message);
				}
			}
		}

		#region Messages
		static MethodInfo[] Messages(Type type)
		{
			if (!_messages.TryGetValue(type, out MethodInfo[] methods))
			{
				methods = new MethodInfo[kMessageNames.Length];
				for (int i = 0; i < methods.Length; i++)
				{
					methods[i] = Find(type, kMessageNames[i], null);
				}
				_messages[type] = methods;
			}
			return methods;
		}

		/// <summary>The instance method of this name up the class chain, taking no argument or one that fits the value.</summary>
		static MethodInfo Find(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(kInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 || (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)))
					{
						return m;
					}
				}
			}
			return null;
		}

		static object Send(MonoBehaviour mb, int message)
		{
			MethodInfo m = Messages(mb.GetType())[message];
			return m == null ? null : CallMethod(mb, m, null);
		}

		/// <summary>Calls the method; an exception is printed and the frame goes on, as in Unity.</summary>
		static object CallMethod(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>SendMessage's call: false if the behaviour has no such method; a coroutine method is started.</summary>
		internal static bool CallMessage(MonoBehaviour mb, string methodName, object value)
		{
			MethodInfo m = Find(mb.GetType(), methodName, value);
			if (m == null)
			{
				return false;
			}
			if (CallMethod(mb, m, value) is IEnumerator routine)
			{
				StartCoroutine(mb, routine, methodName);
			}
			return true;
		}

		/// <summary>Awake, then OnEnable if enabled: when added to an active GameObject, or at its first activation.</summary>
		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				mb._awoken = true;
				_behaviours.Add(mb);
				Send(mb, kAwake);
			}
			if (mb._enabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
			{
				Enable(mb);
			}
		}

		internal static void Enable(MonoBehaviour mb)
		{
			if (!mb._awoken)
			{
				Awaken(mb);
				return;
			}
			if (!mb._onEnabled)
			{
				mb._onEnabled = true;
				Send(mb, kOnEnable);
			}
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (mb._onEnabled)
			{
				mb._onEnabled = false;
				Send(mb, kOnDisable);
			}
		}

		/// <summary>The GameObject has become active in the hierarchy: its behaviours and its active children's wake.</summary>
		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb._destroyed && go.activeInHierarchy)
				{
					Awaken(mb);
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
			{
				Activate(child.gameObject);
			}
		}

		/// <summary>The GameObject has become inactive: OnDisable for its behaviours and its children's, whose coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					Disable(mb);
					StopCoroutines(mb, co => true);
				}
			}
			foreach (Transform child in go.transform._children.ToArray())
			{
				Deactivate(child.gameObject);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine, methodName);
			_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (ReferenceEquals(co._owner, mb) && match(co))
				{
					co._done = true;
					_coroutines.Remove(co);
				}
			}
		}

		/// <summary>Runs the coroutine up to its next yield and notes what it waits for.</summary>
		static void Step(Coroutine co)
		{
			while (!co._done)
			{
				IEnumerator top = co._stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					co._stack.Clear();
				}
				if (!more)
				{
					if (co._stack.Count > 0)
					{
						co._stack.Pop();
					}
					if (co._stack.Count == 0)
					{
						co._done = true;
						_coroutines.Remove(co);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co._stack.Push(nested);
					continue;
				}
				co._waitFor = current;
				co._yieldFrame = Time.frameCount;
				if (current is WaitForSeconds wait)
				{
					co._resumeTime = Time.time + wait._seconds;
				}
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co._waitFor;
			if (w is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame || co._yieldFrame >= Time.frameCount)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= co._resumeTime;
			}
			if (w is Coroutine other)
			{
				return other._done;
			}
			if (w is AsyncOperation op)
			{
				return op.isDone;
			}
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in _coroutines.ToArray())
			{
				if (co._done)
				{
					continue;
				}
				if (co._owner._destroyed || !co._owner.gameObject.activeInHierarchy)
				{
					co._done = true;
					_coroutines.Remove(co);
					continue;
				}
				if (Ready(co, endOfFrame))
				{
					Step(co);
				}
			}
		}
		#endregion

		#region Destroy
		internal static void ScheduleDestroy(Object obj, float t)
		{
			_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, float>> due = _destroys.FindAll(d => d.Value <= Time.time);
			_destroys.RemoveAll(d => d.Value <= Time.time);
			foreach (KeyValuePair<Object, float> d in due)
			{
				DestroyNow(d.Key);
			}
		}

		/// <summary>Destroys now: OnDisable and OnDestroy for the behaviours concerned, then the objects count as null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj._destroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g._components.ToArray())
					{
						if (c is MonoBehaviour mb)
						{
							Disable(mb);
						}
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g._components.ToArray())
					{
						DestroyComponent(c);
					}
					GameObject._all.Remove(g);
					g._destroyed = true;
				}
				go.transform._parent?._children.Remove(go.transform);
				go.transform._parent = null;
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					Disable(mb);
				}
				c._gameObject._components.Remove(c);
				DestroyComponent(c);
			}
			else if (!(obj is Transform))
			{
				obj._destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform._children)
			{
				Collect(child.gameObject, tree);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c._destroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, co => true);
				if (mb._awoken)
				{
					Send(mb, kOnDestroy);
				}
				_behaviours.Remove(mb);
			}
			c._destroyed = true;
		}
		#endregion

		#region Scene loads
		/// <summary>A scene load asked by Application.LoadLevel*: done at the end of the frame (additive or not).</summary>
		internal static void QueueLoad(string name, bool additive, AsyncOperation op)
		{
			_loads.Add((name, additive, op));
		}

		static void RunLoads()
		{
			(string name, bool additive, AsyncOperation op)[] loads = _loads.ToArray();
			_loads.Clear();
			foreach ((string name, bool additive, AsyncOperation op) in loads)
			{
				if (!additive)
				{
					foreach (GameObject go in GameObject._all.ToArray())
					{
						if (go.transform._parent == null)
						{
							DestroyNow(go);
						}
					}
				}
				if (Application.loadLevelHook == null)
				{
					Debug.LogError("Scene '" + name + "' couldn't be loaded: no loadLevelHook.");
				}
				else
				{
					try
					{
						Application.loadLevelHook(name, additive);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				if (op != null)
				{
					op._doneFrame = Time.frameCount + 1;
				}
			}
		}
		#endregion
	}
}
