// Stand-in for Unity's coroutine scheduler: resumes each coroutine in the player-loop phase its yield instruction names.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Coroutines
	{
		static readonly List<Coroutine> running = new List<Coroutine>();
		static int fixedSteps;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			running.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				if (Object.IsNull(co.owner)) { Finish(co, false); return; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Finish(co, false);
					EngineHost.Report(e);
					return;
				}
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co, true); return; }
					continue;
				}
				if (Wait(co, top.Current)) return;
			}
		}

		// Sets how co waits for what it yielded; false when it goes on at once.
		static bool Wait(Coroutine co, object yielded)
		{
			int frame = Time.frameCount;
			EngineHost.Phase phase = EngineHost.phase;
			co.waitingOn = null;
			switch (yielded)
			{
				case WaitForSeconds w:
					co.resumeIn = EngineHost.Phase.Update;
					co.notBeforeFrame = frame + 1;
					co.until = Time.timeD + w.seconds;
					return true;
				case WaitForEndOfFrame _:
					co.resumeIn = EngineHost.Phase.EndOfFrame;
					co.notBeforeFrame = phase == EngineHost.Phase.EndOfFrame || phase == EngineHost.Phase.Idle ? frame + 1 : frame;
					return true;
				case WaitForFixedUpdate _:
					co.resumeIn = EngineHost.Phase.Fixed;
					co.notBeforeFrame = phase == EngineHost.Phase.Fixed ? fixedSteps : fixedSteps + 1;
					return true;
				case Coroutine other:
					if (other.done) return false;
					co.resumeIn = EngineHost.Phase.Idle;
					co.waitingOn = other;
					return true;
				case AsyncOperation op:
					if (op.isDone) return false;
					co.resumeIn = EngineHost.Phase.Update;
					co.notBeforeFrame = frame + 1;
					co.waitingOn = op;
					return true;
				case IEnumerator nested:
					co.stack.Push(nested);
					return false;
				default:
					co.resumeIn = EngineHost.Phase.Update;
					co.notBeforeFrame = frame + 1;
					co.until = 0;
					return true;
			}
		}

		static void Finish(Coroutine co, bool completed)
		{
			co.done = true;
			running.Remove(co);
			if (!completed) return;
			foreach (Coroutine waiter in running.ToArray())
				if (waiter.waitingOn == co && !waiter.done)
				{
					waiter.waitingOn = null;
					Step(waiter);
				}
		}

		internal static void Resume(EngineHost.Phase phase)
		{
			if (phase == EngineHost.Phase.Fixed) fixedSteps++;
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || co.resumeIn != phase) continue;
				if (phase == EngineHost.Phase.Fixed ? fixedSteps < co.notBeforeFrame : Time.frameCount < co.notBeforeFrame) continue;
				if (phase == EngineHost.Phase.Update)
				{
					if (co.waitingOn is AsyncOperation op && !op.isDone) continue;
					if (Time.timeD + 1e-6 < co.until) continue;
				}
				co.until = 0;
				co.waitingOn = null;
				Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co, IEnumerator routine, string methodName)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner && (c == (object)co || (routine != null && c.routine == routine) || (methodName != null && c.methodName == methodName)))
					Finish(c, false);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running.ToArray())
				if (c.owner == (object)owner) Finish(c, false);
		}

		internal static void Clear()
		{
			running.Clear();
			fixedSteps = 0;
		}
	}
}
