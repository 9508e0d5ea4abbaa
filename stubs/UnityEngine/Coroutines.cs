// Stand-in for Unity's coroutine scheduler (YieldInstruction, WaitForSeconds, Coroutine) and MonoBehaviour.Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
		// Polled by the coroutine runner once a frame: the coroutine resumes when it turns false.
		public virtual bool keepWaiting { get { return false; } }
	}

	// Counts scaled time (Time.time) from the moment it is yielded.
	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float m_Seconds;
		double m_Until;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
			Begin();
		}

		internal void Begin()
		{
			m_Until = Time.s_Time + m_Seconds;
		}

		public override bool keepWaiting { get { return Time.s_Time < m_Until - 1E-05; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Current;
		internal int m_YieldFrame;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, string methodName)
		{
			m_Owner = owner;
			m_MethodName = methodName;
		}

		// A coroutine that yields this one waits until it has finished.
		public override bool keepWaiting { get { return !m_Done; } }
	}

	internal static class Coroutines
	{
		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal double due;
			internal float repeatRate;
		}

		static readonly List<Coroutine> s_Running = new List<Coroutine>();
		static readonly List<Invocation> s_Invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, methodName);
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine Start(MonoBehaviour owner, string methodName, object value, bool hasValue)
		{
			MethodInfo method = Messages.Find(owner.GetType(), methodName, hasValue);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object result;
			if (!Messages.Call(owner, method, value, hasValue, out result))
			{
				return null;
			}
			return Start(owner, result as IEnumerator, methodName);
		}

		// Runs the coroutine up to its next yield: nested IEnumerators run inside it, an exception ends it.
		static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					PlayerLoop.Report(e);
					co.m_Done = true;
					break;
				}
				if (co.m_Done)
				{
					break;
				}
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						co.m_Done = true;
					}
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
				{
					wait.Begin();
				}
				co.m_Current = yielded;
				co.m_YieldFrame = Time.s_FrameCount;
				return;
			}
			s_Running.Remove(co);
		}

		// The coroutine phase of a frame: each coroutine that yielded in an earlier frame resumes once its instruction stops waiting.
		internal static void Tick()
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Done || co.m_YieldFrame == Time.s_FrameCount)
				{
					continue;
				}
				YieldInstruction instruction = co.m_Current as YieldInstruction;
				if (instruction != null && instruction.keepWaiting)
				{
					continue;
				}
				Advance(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Running.ToArray())
			{
				if (co.m_Owner == (object)owner && (methodName == null || co.m_MethodName == methodName))
				{
					co.m_Done = true;
					s_Running.Remove(co);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
		{
			Invocation inv = new Invocation();
			inv.owner = owner;
			inv.methodName = methodName;
			inv.due = Time.s_Time + time;
			inv.repeatRate = repeatRate;
			s_Invokes.Add(inv);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string methodName)
		{
			s_Invokes.RemoveAll(inv => inv.owner == (object)owner && (methodName == null || inv.methodName == methodName));
		}

		// The Invoke phase of a frame: calls whose time has come (scaled time); repeating ones are rescheduled.
		internal static void TickInvokes()
		{
			foreach (Invocation inv in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(inv) || inv.due > Time.s_Time + 1E-05)
				{
					continue;
				}
				if (inv.repeatRate > 0f)
				{
					inv.due += inv.repeatRate;
				}
				else
				{
					s_Invokes.Remove(inv);
				}
				if (inv.owner.m_Destroyed)
				{
					s_Invokes.Remove(inv);
					continue;
				}
				MethodInfo method = Messages.Find(inv.owner.GetType(), inv.methodName, false);
				if (method == null)
				{
					Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
					continue;
				}
				object result;
				Messages.Call(inv.owner, method, null, false, out result);
			}
		}

		// Drops what belongs to destroyed scripts (and, for a deactivated object, its coroutines).
		internal static void Forget(MonoBehaviour owner, bool invokesToo)
		{
			Stop(owner, null);
			if (invokesToo)
			{
				CancelInvoke(owner, null);
			}
		}

		internal static void Clear()
		{
			foreach (Coroutine co in s_Running)
			{
				co.m_Done = true;
			}
			s_Running.Clear();
			s_Invokes.Clear();
		}
	}
}
