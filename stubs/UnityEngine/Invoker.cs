// Stand-in for Unity's Invoke/InvokeRepeating timers and its name-based message calls (found by reflection).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Invoker
	{
		sealed class Timer
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
			public bool cancelled;
		}

		static readonly List<Timer> timers = new List<Timer>();

		internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
		{
			timers.Add(new Timer { owner = owner, method = method, due = Time.timeD + delay, repeat = repeat });
		}

		internal static void Cancel(MonoBehaviour owner, string method)
		{
			foreach (Timer t in timers)
				if (t.owner == (object)owner && (method == null || t.method == method))
					t.cancelled = true;
			timers.RemoveAll(t => t.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return timers.Exists(t => !t.cancelled && t.owner == (object)owner && (method == null || t.method == method));
		}

		internal static void Clear() { timers.Clear(); }

		/// <summary>Calls every timer that is due (repeating ones are rescheduled).</summary>
		internal static void Run()
		{
			foreach (Timer t in timers.ToArray())
			{
				if (t.cancelled || Time.timeD + 1e-5 < t.due)
					continue;
				if (Object.IsNull(t.owner))
				{
					t.cancelled = true;
					continue;
				}
				if (t.repeat > 0f)
					t.due += t.repeat;
				else
					t.cancelled = true;
				Messages.Send(t.owner, t.method, null, false);
			}
			timers.RemoveAll(t => t.cancelled);
		}
	}

	/// <summary>Finds and calls a script's message methods (Awake, Update, names given to SendMessage ...) by reflection.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		/// <summary>The methods of that name declared on the type or its bases (any visibility), most derived first.</summary>
		internal static MethodInfo[] Find(Type type, string name)
		{
			lock (cache)
			{
				MethodInfo[] found;
				if (cache.TryGetValue((type, name), out found))
					return found;
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
							list.Add(m);
				found = list.ToArray();
				cache[(type, name)] = found;
				return found;
			}
		}

		/// <summary>Calls the method (with the value if it takes one argument); false when there is none.</summary>
		internal static bool TryCall(Component target, string name, object value, out object result)
		{
			result = null;
			foreach (MethodInfo m in Find(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				if (ps.Length == 0)
					args = null;
				else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
					args = new object[] { value };
				else if (value == null && ps[0].ParameterType.IsValueType)
					args = new object[] { Activator.CreateInstance(ps[0].ParameterType) };
				else
					continue;
				try
				{
					result = m.Invoke(m.IsStatic ? null : target, args);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				return true;
			}
			return false;
		}

		internal static bool Send(Component target, string name, object value, bool withValue)
		{
			object result;
			bool called = TryCall(target, name, withValue ? value : null, out result);
			// A message method written as a coroutine runs as one.
			if (called && result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
			return called;
		}

		/// <summary>Calls a lifecycle message (no arguments); an IEnumerator result runs as a coroutine.</summary>
		internal static void Call(Component target, string name)
		{
			if (!(target is MonoBehaviour))
				return;
			MethodInfo[] found = Find(target.GetType(), name);
			if (found.Length == 0)
				return;
			foreach (MethodInfo m in found)
			{
				if (m.GetParameters().Length != 0)
					continue;
				object result = null;
				try
				{
					result = m.Invoke(m.IsStatic ? null : target, null);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
				}
				if (result is System.Collections.IEnumerator routine)
					((MonoBehaviour)target).StartCoroutine(routine);
				return;
			}
		}

		internal static bool Has(Type type, string name)
		{
			foreach (MethodInfo m in Find(type, name))
				if (m.GetParameters().Length == 0)
					return true;
			return false;
		}
	}
}
