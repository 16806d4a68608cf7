/*
 * Static debugging helpers for a Unity project: assertions, warnings and stamped log lines, plus
 * plain log pass-throughs and a transform path builder. Every method marked Conditional is removed
 * at compile time, together with the evaluation of its arguments, unless its symbol is defined.
 * Log, LogError, LogWarning and GetFullPathForObject are always compiled in.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class DebugUtils
{
	[Conditional("DEBUG_UTILS")]
	public static void Assert(bool condition, object msg = null)
	{
		if (!condition)
		{
			throw new Exception("ASSERT: " + msg);
		}
	}

	[Conditional("DEBUG_UTILS")]
	public static void SoftAssert(bool condition, object msg = null)
	{
		if (!condition)
		{
			Debug.LogWarning(msg);
		}
	}

	[Conditional("DEBUG_UTILS")]
	public static void Panic(object msg = null)
	{
		throw new Exception("PANIC: " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void NotImplemented()
	{
		throw new NotImplementedException();
	}

	[Conditional("DEBUG_UTILS")]
	public static void Warrning(object msg = null)
	{
		Debug.Log("WARRNING: " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void TimeStamp(object msg = null)
	{
		Debug.Log("T: " + Time.realtimeSinceStartup + " " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void FrameStamp(object msg = null, object prefix = null)
	{
		Debug.Log(prefix + "F: " + Time.frameCount + " " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void Function(object msg = null)
	{
		// Frame 1 is the method that called Function, so the caller's name is logged rather than
		// Function's own.
		StackFrame frame = new StackFrame(1, true);
		Debug.Log(frame.GetMethod().Name + " " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void CallStack(object msg = null, int depth = 3, object prefix = null)
	{
		string str = string.Empty;
		// Frames 1 to depth are joined as "caller < its caller < ...", so depth 3 gives up to
		// three names. Frames with no method, past the top of the stack, are skipped.
		for (int i = 1; i <= depth; i++)
		{
			StackFrame frame = new StackFrame(i, true);
			if (frame == null)
				continue;
			if (frame.GetMethod() == null)
				continue;
			if (!string.IsNullOrEmpty(str))
				str += " < ";
			str += frame.GetMethod().Name;
		}
		Debug.Log(prefix + "F: " + Time.frameCount + " " + str + " " + msg);
	}

	[Conditional("DEBUG_UTILS")]
	public static void RunInDebug(object obj)
	{
	}

	[Conditional("DEBUG_UTILS")]
	public static void ConditionalWarning(bool condition, object msg = null)
	{
		if (condition)
		{
			Debug.LogWarning(msg);
		}
	}

	/// <summary>
	/// Uses its own symbol, so check-mode code can be turned on separately from DEBUG_UTILS.
	/// </summary>
	[Conditional("DEBUG_UTILS_CHECK_FOR_TROUBLES")]
	public static void RunInCheckMode(Action method)
	{
		method();
	}

	public static void Log(object msg)
	{
		UnityEngine.Debug.Log(msg);
	}

	public static void LogError(object msg)
	{
		UnityEngine.Debug.LogError(msg);
	}

	public static void LogWarning(object msg)
	{
		UnityEngine.Debug.LogWarning(msg);
	}

	public static string GetFullPathForObject(Transform t, string separator = "->")
	{
		if (t == null)
			return string.Empty;
		// Recurses up to the root. A null parent yields an empty string, so the result starts with
		// the separator: root "A" with child "B" gives "->A->B".
		return GetFullPathForObject(t.parent, separator) + separator + t.name;
	}
}
