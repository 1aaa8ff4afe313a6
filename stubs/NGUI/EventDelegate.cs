// Stand-in for NGUI, the UI plug-in: EventDelegate (a call to a C# callback or to a target's method by name) and UIEventListener.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback, or a method of a target named by methodName that gets the parameters' values.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>One argument of the target's method.</summary>
	[Serializable]
	public class Parameter
	{
		public object value;
	}

	MonoBehaviour _target;
	string _methodName;
	Parameter[] _parameters;
	Callback _callback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		_target = target;
		_methodName = methodName;
	}

	public MonoBehaviour target
	{
		get { return _target; }
		set
		{
			_target = value;
			_parameters = null;
		}
	}

	public string methodName
	{
		get { return _methodName; }
		set
		{
			_methodName = value;
			_parameters = null;
		}
	}

	/// <summary>One per parameter of the target's method, made when first asked for.</summary>
	public Parameter[] parameters
	{
		get
		{
			if (_parameters == null)
			{
				MethodInfo method = Method();
				_parameters = new Parameter[method == null ? 0 : method.GetParameters().Length];
				for (int i = 0; i < _parameters.Length; i++)
				{
					_parameters[i] = new Parameter();
				}
			}
			return _parameters;
		}
	}

	/// <summary>The target's instance method of that name, its own or inherited, public or not.</summary>
	MethodInfo Method()
	{
		if (_target == null || string.IsNullOrEmpty(_methodName))
		{
			return null;
		}
		for (Type t = _target.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == _methodName)
				{
					return m;
				}
			}
		}
		return null;
	}

	/// <summary>Calls the callback, or the target's method with the parameters' values; false if there is nothing to call.</summary>
	public bool Execute()
	{
		if (_callback != null)
		{
			_callback();
			return true;
		}
		MethodInfo method = Method();
		if (method == null)
		{
			return false;
		}
		object[] args = new object[parameters.Length];
		for (int i = 0; i < args.Length; i++)
		{
			args[i] = _parameters[i].value;
		}
		method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; list != null && i < list.Count; i++)
		{
			list[i]?.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		list.Add(ev);
	}
}

/// <summary>Delegates called when the object gets a click or a press (the OnClick/OnPress messages).</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	[NonSerialized] public VoidDelegate onClick;
	[NonSerialized] public BoolDelegate onPress;

	void OnClick()
	{
		onClick?.Invoke(gameObject);
	}

	void OnPress(bool isPressed)
	{
		onPress?.Invoke(gameObject, isPressed);
	}
}
