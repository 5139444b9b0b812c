// Stand-in for NGUI's EventDelegate: a call to a named method of a MonoBehaviour (private ones too), with its parameters, or to a plain callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public UnityEngine.Object obj;
		public object value;
	}

	MonoBehaviour mTarget;
	string mMethodName;
	[NonSerialized] Callback mCallback;
	public Parameter[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		MethodInfo method = FindMethod();
		int count = method == null ? 0 : method.GetParameters().Length;
		parameters = new Parameter[count];
		for (int i = 0; i < count; i++)
		{
			parameters[i] = new Parameter();
		}
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
		parameters = new Parameter[0];
	}

	MethodInfo FindMethod()
	{
		if ((object)mTarget == null || string.IsNullOrEmpty(mMethodName))
		{
			return null;
		}
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == mMethodName)
				{
					return m;
				}
			}
		}
		return null;
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null)
		{
			return false;
		}
		MethodInfo method = FindMethod();
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
			return false;
		}
		ParameterInfo[] info = method.GetParameters();
		object[] args = new object[info.Length];
		for (int i = 0; i < info.Length; i++)
		{
			Parameter p = i < parameters.Length ? parameters[i] : null;
			if (p != null)
			{
				args[i] = p.value != null ? p.value : (object)p.obj;
			}
			else if (info[i].ParameterType.IsValueType)
			{
				args[i] = Activator.CreateInstance(info[i].ParameterType);
			}
		}
		try
		{
			method.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}

	public override bool Equals(object other)
	{
		EventDelegate del = other as EventDelegate;
		if (del == null)
		{
			return false;
		}
		if (mCallback != null || del.mCallback != null)
		{
			return Equals(mCallback, del.mCallback);
		}
		return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
	}

	public override int GetHashCode()
	{
		return mCallback != null ? mCallback.GetHashCode() : (mMethodName == null ? 0 : mMethodName.GetHashCode());
	}

	public override string ToString()
	{
		if (mCallback != null)
		{
			return mCallback.Method.Name;
		}
		return ((object)mTarget == null ? "" : mTarget.GetType().Name + "/") + mMethodName;
	}
}
