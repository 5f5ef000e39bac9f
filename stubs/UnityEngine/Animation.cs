// Stand-in for the Unity engine: legacy Animation with its states, and Animator. No pose is computed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[Serializable]
	public class AnimationState
	{
		public string name;
		public int layer;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;
		public bool enabled;
		public float weight;
		public float normalizedTime;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		// A List, so Instantiate gives the copy its own states.
		public List<AnimationState> states = new List<AnimationState>();

		// A state is made for a clip name the first time it is asked for.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s = states.Find(x => x.name == name);
				if (s == null)
				{
					s = new AnimationState { name = name };
					states.Add(s);
				}
				return s;
			}
		}
	}

	public class Animator : Behaviour
	{
		public bool inPlayback { get; private set; }
		public void StartPlayback() { inPlayback = true; }
	}
}
