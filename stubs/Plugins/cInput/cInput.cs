// Stand-in for cInput (a key-binding input manager): actions bound to input names; the host presses inputs by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class cInput
{
	static readonly Dictionary<string, string> bindings = new Dictionary<string, string>();
	static readonly HashSet<string> held = new HashSet<string>();
	static readonly HashSet<string> pressedSinceSample = new HashSet<string>();
	static HashSet<string> down = new HashSet<string>();
	static HashSet<string> value = new HashSet<string>();
	static int sampledFrame = -1;
	static string waitingAction;

	/// <summary>Called after ChangeKey has bound an action to a new input.</summary>
	public static event Action OnKeyChanged;

	/// <summary>Removes every binding.</summary>
	public static void Clear()
	{
		bindings.Clear();
		waitingAction = null;
	}

	public static void SetKey(string action, string primary)
	{
		bindings[action] = primary;
	}

	/// <summary>Waits for the next input pressed (see PressKey) and binds it to the action.</summary>
	public static void ChangeKey(string action)
	{
		waitingAction = action;
	}

	/// <summary>The name of the input bound to the action, or "None".</summary>
	public static string GetText(string action)
	{
		string key;
		return bindings.TryGetValue(action, out key) ? key : "None";
	}

	public static bool GetButtonDown(string action)
	{
		Sample();
		string key;
		return bindings.TryGetValue(action, out key) && down.Contains(key);
	}

	// ---- host side ----

	/// <summary>Host: holds an input down (by name, e.g. Keys.Xbox1A). A pending ChangeKey takes it.</summary>
	public static void PressKey(string key)
	{
		if (waitingAction != null)
		{
			bindings[waitingAction] = key;
			waitingAction = null;
			if (OnKeyChanged != null)
			{
				OnKeyChanged();
			}
			return;
		}
		if (held.Add(key))
		{
			pressedSinceSample.Add(key);
		}
	}

	/// <summary>Host: lets an input go.</summary>
	public static void ReleaseKey(string key)
	{
		held.Remove(key);
	}

	/// <summary>Host (tests): no binding, nothing held, nothing waiting.</summary>
	public static void Reset()
	{
		Clear();
		held.Clear();
		pressedSinceSample.Clear();
		down = new HashSet<string>();
		value = new HashSet<string>();
		sampledFrame = -1;
	}

	// Inputs are sampled once per engine frame, on the first read in it.
	static void Sample()
	{
		if (sampledFrame == Time.frameCount)
		{
			return;
		}
		sampledFrame = Time.frameCount;
		HashSet<string> now = new HashSet<string>(held);
		now.UnionWith(pressedSinceSample);
		down = new HashSet<string>();
		foreach (string key in now)
		{
			if (!value.Contains(key))
			{
				down.Add(key);
			}
		}
		value = now;
		pressedSinceSample.Clear();
	}
}
