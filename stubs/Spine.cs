// Stand-in for the Spine runtime (Spine and Spine.Unity), a skeletal animation renderer that no
// registry serves: a plain stand-in that draws nothing, plays animations of one set length and
// raises their events and ends, as the scripts rely on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Event
	{
		string name;
		public Event(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Skeleton
	{
		public bool flipX;
		public float a = 1;
	}

	public class AnimationState
	{
		public event Action<AnimationState, int, int> Complete;
		public event Action<AnimationState, int, Spine.Event> Event;
		internal string current;
		bool loop, fired;
		float time;

		public void SetAnimation(int trackIndex, string animationName, bool loop)
		{
			current = animationName;
			this.loop = loop;
			time = 0;
			fired = false;
		}

		public override string ToString() { return current; }

		// Events come halfway through; a looping animation starts over, a finished one stays current.
		internal void Update(float delta, float length, Dictionary<string, string[]> events)
		{
			if (current == null || (!loop && time >= length)) return;
			time += delta;
			string[] names;
			if (!fired && time >= length / 2 && events.TryGetValue(current, out names))
			{
				fired = true;
				foreach (string name in names)
					if (Event != null) Event(this, 0, new Spine.Event(name));
			}
			if (time < length) return;
			if (loop) { time = 0; fired = false; }
			if (Complete != null) Complete(this, 0, 1);
		}
	}
}

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public const float animationLength = 0.5f;
		public Spine.AnimationState state = new Spine.AnimationState();
		public Spine.Skeleton skeleton = new Spine.Skeleton();
		/// <summary>Placeholder skeleton data: the event names that each animation raises.</summary>
		public Dictionary<string, string[]> events = new Dictionary<string, string[]>();

		public string AnimationName { get { return state.current; } }

		void Update() { state.Update(Time.deltaTime, animationLength, events); }
	}
}
