// Stand-in for Spine's AnimationState: with no skeleton data, each animation lasts a fixed time, fires one event named after itself halfway, then Complete and End (a looping one repeats).
using System.Collections.Generic;
using System.Text;

namespace Spine
{
	public class AnimationState
	{
		public const float AnimationDuration = 1f;

		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event EventDelegate Event;
		public event CompleteDelegate Complete;

		public float TimeScale = 1f;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(animationName, loop);
			SetCurrent(trackIndex, entry);
			return entry;
		}

		// A queued animation starts "delay" seconds after the one before it starts; delay <= 0 means when that one ends.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry(animationName, loop);
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null)
			{
				SetCurrent(trackIndex, entry);
				return entry;
			}
			while (last.next != null)
			{
				last = last.next;
			}
			last.next = entry;
			if (delay <= 0f)
			{
				delay += last.endTime;
			}
			entry.delay = delay;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			TrackEntry current = GetCurrent(trackIndex);
			if (current == null || current.ended)
			{
				return;
			}
			current.ended = true;
			if (End != null)
			{
				End(this, trackIndex);
			}
			if (GetCurrent(trackIndex) == current)
			{
				tracks[trackIndex] = null;
			}
		}

		void SetCurrent(int index, TrackEntry entry)
		{
			while (tracks.Count <= index)
			{
				tracks.Add(null);
			}
			TrackEntry current = tracks[index];
			if (current != null && !current.ended)
			{
				current.ended = true;
				if (End != null)
				{
					End(this, index);
				}
			}
			tracks[index] = entry;
			if (Start != null)
			{
				Start(this, index);
			}
		}

		public void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null)
				{
					continue;
				}
				float before = current.time;
				current.time += delta * current.timeScale;
				if (!Fire(i, current, before))
				{
					continue;
				}
				TrackEntry next = current.next;
				if (next != null)
				{
					if (current.time >= next.delay)
					{
						next.time = current.time - next.delay;
						SetCurrent(i, next);
						if (tracks[i] == next)
						{
							Fire(i, next, 0f);
						}
					}
				}
				else if (!current.loop && current.time >= current.endTime)
				{
					ClearTrack(i);
				}
			}
		}

		// Fires the halfway events and the completions between "before" and the entry's time; false if a callback replaced the entry.
		bool Fire(int index, TrackEntry entry, float before)
		{
			float duration = entry.endTime;
			int lastCycle = entry.loop ? (int)(entry.time / duration) : 0;
			for (int cycle = (int)(before / duration); cycle <= lastCycle; cycle++)
			{
				float half = cycle * duration + duration * 0.5f;
				if (before < half && entry.time >= half && Event != null)
				{
					Event(this, index, new Event(entry.ToString()));
					if (GetCurrent(index) != entry)
					{
						return false;
					}
				}
				float end = (cycle + 1) * duration;
				if (before < end && entry.time >= end && Complete != null)
				{
					Complete(this, index, cycle + 1);
					if (GetCurrent(index) != entry)
					{
						return false;
					}
				}
			}
			return true;
		}

		public override string ToString()
		{
			StringBuilder buffer = new StringBuilder();
			foreach (TrackEntry entry in tracks)
			{
				if (entry == null)
				{
					continue;
				}
				if (buffer.Length > 0)
				{
					buffer.Append(", ");
				}
				buffer.Append(entry.ToString());
			}
			return buffer.Length == 0 ? "<none>" : buffer.ToString();
		}
	}

	public class TrackEntry
	{
		internal TrackEntry next;
		internal float delay;
		internal bool ended;
		internal readonly string animationName;
		public float time;
		/// <summary>
		/// Every animation lasts 1 second here, whatever its name; Spine takes endTime from the
		/// animation's duration in the skeleton data.
		/// </summary>
		public float endTime = AnimationState.AnimationDuration;
		public float timeScale = 1f;
		public bool loop;

		internal TrackEntry(string animationName, bool loop)
		{
			this.animationName = animationName;
			this.loop = loop;
		}

		public override string ToString()
		{
			return animationName ?? "<none>";
		}
	}

	public class Event
	{
		readonly string name;

		public Event(string name)
		{
			this.name = name;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
