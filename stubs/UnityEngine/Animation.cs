// Stand-in for UnityEngine's legacy Animation, AnimationState, AnimationCurve, Keyframe and WrapMode (Unity 4 API): clips keep their state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		ClampForever = 8
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name)
		{
			this.name = name;
		}

		public string name { get; private set; }

		// True while the clip is the one playing.
		public bool enabled { get; set; }

		// Clips are not loaded: every clip lasts 1 s unless the level table says otherwise.
		public float length { get; set; } = 1f;

		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		internal AnimationState Copy()
		{
			AnimationState copy = new AnimationState(name);
			copy.enabled = enabled;
			copy.length = length;
			copy.speed = speed;
			copy.time = time;
			copy.wrapMode = wrapMode;
			return copy;
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		// The state of the clip of that name (made on first use).
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				AnimationState added = new AnimationState(name);
				m_States.Add(added);
				return added;
			}
		}

		public bool Play(string animation)
		{
			AnimationState playing = this[animation];
			foreach (AnimationState state in m_States)
			{
				state.enabled = state == playing;
			}
			playing.time = 0f;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}

		internal override void CopyFrom(Component original, Func<object, object> remap)
		{
			base.CopyFrom(original, remap);
			foreach (AnimationState state in ((Animation)original).m_States)
			{
				m_States.Add(state.Copy());
			}
		}
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public sealed class AnimationCurve
	{
		readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			AnimationCurve curve = new AnimationCurve();
			curve.AddKey(new Keyframe(timeStart, valueStart, 0f, tangent));
			curve.AddKey(new Keyframe(timeEnd, valueEnd, tangent, 0f));
			return curve;
		}

		// Keys stay sorted by time; a key at a time already taken is refused (-1), as in Unity.
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < m_Keys.Count && m_Keys[index].time < key.time)
			{
				index++;
			}
			if (index < m_Keys.Count && m_Keys[index].time == key.time)
			{
				return -1;
			}
			m_Keys.Insert(index, key);
			return index;
		}

		// Hermite interpolation between the keys around time, clamped at the ends.
		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			Keyframe last = m_Keys[m_Keys.Count - 1];
			if (time >= last.time)
			{
				return last.value;
			}
			int i = 1;
			while (m_Keys[i].time < time)
			{
				i++;
			}
			Keyframe a = m_Keys[i - 1];
			Keyframe b = m_Keys[i];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * dt * a.outTangent
				+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}
}
