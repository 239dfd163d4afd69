// Stand-in for Unity's coroutines: Coroutine, YieldInstruction and the wait instructions, with the scheduler that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		static long ticks;

		IEnumerator routine;
		internal MonoBehaviour owner;
		internal bool done;
		object wait;
		int frame;
		long tick;
		double due;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (done) return;
			if (!more) {
				done = true;
				running.Remove(this);
				foreach (Coroutine c in running.ToArray()) if (!c.done && ReferenceEquals(c.wait, this)) c.Step();
				return;
			}
			wait = routine.Current;
			frame = PlayerLoop.frameCount;
			tick = ++ticks;
			if (wait is WaitForSeconds w) due = PlayerLoop.time + w.seconds;
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in running.ToArray()) {
				if (!ReferenceEquals(c.owner, owner)) continue;
				string type = c.routine.GetType().Name;
				// A routine matches when its iterator type's name starts with the method name in
				// angle brackets, so routines started from an IEnumerator stop too, unlike Unity,
				// where a name stops only coroutines started by that method-name string.
				if (methodName == null || type.StartsWith("<" + methodName + ">")) {
					c.done = true;
					running.Remove(c);
				}
			}
		}

		// Phases: 0 after each fixed step, 1 after Update, 2 at the end of the frame.
		internal static void Resume(int phase)
		{
			long start = ++ticks;
			foreach (Coroutine c in running.ToArray()) {
				if (c.done || c.tick >= start) continue;
				bool ready;
				switch (c.wait) {
					case WaitForFixedUpdate _: ready = phase == 0; break;
					case WaitForEndOfFrame _: ready = phase == 2; break;
					case WaitForSeconds _: ready = phase == 1 && PlayerLoop.frameCount > c.frame && PlayerLoop.time >= c.due; break;
					case WWW www: ready = phase == 1 && (www.isDone || !PlayerLoop.realTime && www.WaitDone()); break;
					case Coroutine child: ready = phase == 1 && child.done; break;
					default: ready = phase == 1 && PlayerLoop.frameCount > c.frame; break;
				}
				if (ready) c.Step();
			}
		}
	}
}
