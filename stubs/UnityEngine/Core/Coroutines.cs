// Stand-in for the Unity engine (headless): coroutines, yield instructions and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// Anything yielded from a coroutine that implements this waits until keepWaiting is false (WWW, AsyncOperation).
	public interface IHeadlessWait
	{
		/// <summary>
		/// Unity has no IHeadlessWait interface; its custom waits derive from
		/// CustomYieldInstruction, whose keepWaiting is an abstract property.
		/// </summary>
		bool keepWaiting { get; }
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool finished;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction, IHeadlessWait
	{
		public bool isDone { get; internal set; }

		/// <summary>
		/// Unity's AsyncOperation has no keepWaiting; this stub adds it so that coroutines can wait
		/// on the operation through IHeadlessWait.
		/// </summary>
		public bool keepWaiting
		{
			get { return !isDone; }
		}

		internal void Finish()
		{
			isDone = true;
		}
	}

	internal static class Coroutines
	{
		enum WaitKind
		{
			None,
			Frame,
			Seconds,
			EndOfFrame,
			Routine,
			Custom
		}

		sealed class Running
		{
			public MonoBehaviour owner;
			public IEnumerator root;
			public string methodName;
			public Coroutine handle;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public WaitKind wait;
			public int waitFrame;
			public float waitUntil;
			public Coroutine waitRoutine;
			public IHeadlessWait waitCustom;
			public bool done;
		}

		static List<Running> running = new List<Running>();

		internal static void Reset()
		{
			running = new List<Running>();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Running r = new Running();
			r.owner = owner;
			r.root = routine;
			r.methodName = methodName;
			r.handle = new Coroutine();
			r.stack.Push(routine);
			running.Add(r);
			Step(r);
			return r.handle;
		}

		// Runs the routine until it yields something to wait for, or ends.
		static void Step(Running r)
		{
			r.wait = WaitKind.None;
			while (!r.done)
			{
				if (r.owner.destroyed || r.owner.owner is null || !r.owner.owner.activeInHierarchy)
				{
					Finish(r);
					return;
				}
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(r);
					return;
				}
				if (r.done)
				{
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0)
					{
						Finish(r);
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y == null)
				{
					r.wait = WaitKind.Frame;
					r.waitFrame = Time.frameCount;
					return;
				}
				if (y is WaitForSeconds ws)
				{
					r.wait = WaitKind.Seconds;
					r.waitUntil = Time.time + ws.seconds;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					r.wait = WaitKind.EndOfFrame;
					return;
				}
				if (y is Coroutine c)
				{
					if (c.finished)
					{
						continue;
					}
					r.wait = WaitKind.Routine;
					r.waitRoutine = c;
					return;
				}
				if (y is IHeadlessWait hw)
				{
					if (!hw.keepWaiting)
					{
						r.wait = WaitKind.Frame;
						r.waitFrame = Time.frameCount;
						return;
					}
					r.wait = WaitKind.Custom;
					r.waitCustom = hw;
					return;
				}
				if (y is IEnumerator nested)
				{
					r.stack.Push(nested);
					continue;
				}
				// Any other value (numbers...) waits one frame.
				r.wait = WaitKind.Frame;
				r.waitFrame = Time.frameCount;
				return;
			}
		}

		static void Finish(Running r)
		{
			r.done = true;
			r.handle.finished = true;
			running.Remove(r);
		}

		static bool Ready(Running r)
		{
			switch (r.wait)
			{
				case WaitKind.Frame:
					return Time.frameCount > r.waitFrame;
				case WaitKind.Seconds:
					return Time.time >= r.waitUntil;
				case WaitKind.Routine:
					return r.waitRoutine.finished;
				case WaitKind.Custom:
					return !r.waitCustom.keepWaiting;
				default:
					return false;
			}
		}

		// The per-frame resume after Update (endOfFrame: the WaitForEndOfFrame ones).
		internal static void Resume(bool endOfFrame)
		{
			foreach (Running r in running.ToArray())
			{
				if (r.done)
				{
					continue;
				}
				if (r.owner.destroyed || r.owner.owner is null || !r.owner.owner.activeInHierarchy)
				{
					Finish(r);
					continue;
				}
				bool go = endOfFrame ? r.wait == WaitKind.EndOfFrame : r.wait != WaitKind.EndOfFrame && Ready(r);
				if (go)
				{
					Step(r);
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine, string methodName, Coroutine handle)
		{
			foreach (Running r in running.ToArray())
			{
				if (!ReferenceEquals(r.owner, owner))
				{
					continue;
				}
				if ((routine != null && ReferenceEquals(r.root, routine)) || (methodName != null && r.methodName == methodName) || (handle != null && ReferenceEquals(r.handle, handle)))
				{
					Finish(r);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Running r in running.ToArray())
			{
				if (ReferenceEquals(r.owner, owner))
				{
					Finish(r);
				}
			}
		}

		internal static void StopAllOn(GameObject go)
		{
			foreach (Running r in running.ToArray())
			{
				if (ReferenceEquals(r.owner.owner, go))
				{
					Finish(r);
				}
			}
		}
	}
}
