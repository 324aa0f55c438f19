// Part of the NGUI replacement (nothing is drawn; widgets hold their values): EventDelegate and UIEventListener.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>A method of a MonoBehaviour, named as in the inspector; called by reflection with no arguments.</summary>
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool isValid { get { return mTarget != null && !string.IsNullOrEmpty(mMethodName); } }

	MethodInfo FindMethod()
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(flags))
				if (m.Name == mMethodName && m.GetParameters().Length == 0) return m;
		return null;
	}

	/// <summary>Calls the method; false when the target is gone or has no such method.</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		MethodInfo m = FindMethod();
		if (m == null)
		{
			Debug.LogWarning("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + "()");
			return false;
		}
		try { m.Invoke(m.IsStatic ? null : mTarget, null); }
		catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
		return true;
	}

	/// <summary>Adds the delegate unless the list already calls the same method on the same target.</summary>
	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		foreach (EventDelegate d in list)
			if (d != null && d.mTarget == del.mTarget && d.mMethodName == del.mMethodName) return;
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null) list[i].Execute();
	}

	public override string ToString()
	{
		return mTarget == null ? mMethodName : mTarget.GetType().Name + "." + mMethodName;
	}
}

/// <summary>Per-object event hooks; OnClick (sent as the "OnClick" message, or called directly) raises onClick.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
