// Stand-in for Unity's UnityEngine.MonoBehaviour: script base with coroutines and Invoke timers.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Routes coroutines to Coroutines and Invoke timers to Invoker, both keyed by this script; a
	/// named coroutine starts only when Messages.TryCall finds a method returning an IEnumerator,
	/// else an error is logged and null returned.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// <summary>Starts the coroutine method of that name; only these can be stopped with StopCoroutine(string).</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result;
			if (!Messages.TryCall(this, methodName, value, out result) || !(result is IEnumerator routine))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.root == routine); }

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }

		public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

		public void Invoke(string methodName, float time) { Invoker.Add(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invoker.Add(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Invoker.Cancel(this, null); }

		public void CancelInvoke(string methodName) { Invoker.Cancel(this, methodName); }

		public bool IsInvoking() { return Invoker.IsInvoking(this, null); }

		public bool IsInvoking(string methodName) { return Invoker.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
