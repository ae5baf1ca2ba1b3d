// Stand-in for NGUI's EventDelegate: a void() callback, given as a delegate or as a component and method name.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>A callback that NGUI components (tweeners, sliders) and the game run.</summary>
public class EventDelegate
{
	/// <summary>The shape of every callback: no arguments, no result.</summary>
	public delegate void Callback();

	private Callback m_callback;

	/// <summary>Wraps a method group or lambda.</summary>
	public EventDelegate(Callback call)
	{
		m_callback = call;
	}

	/// <summary>Calls the void() method of that name (any access level) on target, as scenes bind it.</summary>
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		if (target == null)
		{
			return;
		}

		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			if (method != null && method.ReturnType == typeof(void))
			{
				m_callback = (Callback)Delegate.CreateDelegate(typeof(Callback), target, method);
				return;
			}
		}

		throw new ArgumentException("EventDelegate: " + target.GetType().Name + " has no void " + methodName + "()");
	}

	/// <summary>Whether this calls the named method of that target.</summary>
	internal bool Calls(object target, string methodName)
	{
		return m_callback != null && m_callback.Target == target && m_callback.Method.Name == methodName;
	}

	/// <summary>Runs the callback; false when there is none or its component has been destroyed.</summary>
	public bool Execute()
	{
		if (m_callback == null)
		{
			return false;
		}

		UnityEngine.Object owner = m_callback.Target as UnityEngine.Object;
		if (!ReferenceEquals(owner, null) && owner == null)
		{
			return false;
		}

		m_callback();
		return true;
	}

	/// <summary>Runs every delegate of the list, in order, over a copy so callbacks may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}

		foreach (EventDelegate del in new List<EventDelegate>(list))
		{
			if (del != null)
			{
				del.Execute();
			}
		}
	}
}
