// Stand-in for the Unity engine: coroutines and yield instructions.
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

	// keepWaiting is asked once per frame, after Update.
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		readonly List<Coroutine> waiters = new List<Coroutine>();
		int readyFrame;            // resume no earlier than this frame
		double readyTime;          // WaitForSeconds: game time to reach
		CustomYieldInstruction custom;
		Coroutine inner;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			root = routine;
			this.methodName = methodName;
			stack.Push(routine);
		}

		internal void Stop()
		{
			done = true;
			Engine.coroutines.Remove(this);
		}

		// Called in the coroutine phase of each frame.
		internal void Resume()
		{
			if (done || inner != null) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Stop(); return; }
			if (Engine.frameCount < readyFrame) return;
			if (Time.timeAsDouble < readyTime - 1e-6) return;
			if (custom != null && custom.keepWaiting) return;
			Step();
		}

		// Runs the routine up to its next yield and records what it waits for.
		internal void Step()
		{
			custom = null;
			inner = null;
			readyTime = 0;
			readyFrame = Engine.frameCount + 1;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Stop(); return; }
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds w)
					readyTime = Time.timeAsDouble + w.seconds;
				else if (y is Coroutine c)
				{
					if (c.done) continue;
					inner = c;
					c.waiters.Add(this);
				}
				else if (y is CustomYieldInstruction cy)
					custom = cy;
				else if (y is IEnumerator e)
				{
					stack.Push(e);
					continue;
				}
				return;
			}
		}

		void Finish()
		{
			Stop();
			foreach (Coroutine w in waiters)
				if (!w.done && w.inner == this)
				{
					w.inner = null;
					if (!w.owner.destroyed && w.owner.gameObject.activeInHierarchy) w.Step();
				}
		}
	}
}
