// Stand-in for Unity's coroutine machinery: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	/// <summary>A running coroutine: a stack of enumerators (nested IEnumerators run inside it) and what it waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool finished;
		// What the coroutine waits for before its next step.
		internal int resumeFrame;
		internal double resumeTime;
		internal bool atEndOfFrame;
		internal Coroutine waitCoroutine;
		internal AsyncOperation waitOperation;

		internal bool Ready(bool endOfFrame)
		{
			if (finished || atEndOfFrame != endOfFrame)
				return false;
			if (endOfFrame)
				return resumeFrame <= EngineLoop.FrameCount;
			if (EngineLoop.FrameCount < resumeFrame || Time.timeD + 1e-5 < resumeTime)
				return false;
			if (waitCoroutine != null && !waitCoroutine.finished)
				return false;
			if (waitOperation != null && !waitOperation.isDone)
				return false;
			return true;
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (Object.IsNull(owner) || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && !c.finished && match(c))
					Finish(c);
		}

		internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

		static void Finish(Coroutine c)
		{
			c.finished = true;
			running.Remove(c);
		}

		/// <summary>Resumes every coroutine whose wait is over (endOfFrame: those waiting for the frame's end).</summary>
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.Ready(endOfFrame))
					Advance(c);
			// A coroutine waiting for one that ended during this pass goes on in the same frame.
			bool resumed = true;
			while (resumed)
			{
				resumed = false;
				foreach (Coroutine c in running.ToArray())
					if (c.waitCoroutine != null && c.waitCoroutine.finished && c.Ready(endOfFrame))
					{
						Advance(c);
						resumed = true;
					}
			}
		}

		/// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
		static void Advance(Coroutine c)
		{
			c.waitCoroutine = null;
			c.waitOperation = null;
			c.atEndOfFrame = false;
			c.resumeTime = 0;
			while (!c.finished)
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
					Finish(c);
					return;
				}
				if (c.finished)
					return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.resumeFrame = EngineLoop.FrameCount + 1;
				if (current is WaitForSeconds wait)
				{
					c.resumeTime = Time.timeD + wait.seconds;
					c.resumeFrame = EngineLoop.FrameCount + 1;
				}
				else if (current is WaitForEndOfFrame)
				{
					c.atEndOfFrame = true;
					c.resumeFrame = EngineLoop.inEndOfFrame ? EngineLoop.FrameCount + 1 : EngineLoop.FrameCount;
				}
				else if (current is Coroutine other)
				{
					if (!other.finished)
						c.waitCoroutine = other;
				}
				else if (current is AsyncOperation op)
				{
					c.waitOperation = op;
				}
				else if (current is WWW www)
				{
					// The request is already done; the coroutine goes on next frame.
				}
				return;
			}
		}
	}
}
