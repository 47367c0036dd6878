// Stand-in for the Spine runtime's animation state: skeleton data holding only animation names, durations
// and timeline events; tracks of TrackEntries advanced by Update, with queued entries, Complete and Event.
// The data classes have settable members so that Instantiate's field copy of a SkeletonAnimation keeps them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public class EventData
    {
        public string Name { get; set; }

        public EventData(string name)
        {
            Name = name;
        }
    }

    // A timeline event of an animation: fired with the entry when the track passes Time.
    public class Event
    {
        public EventData Data { get; set; }
        public float Time { get; set; }
        public string stringValue;

        public Event(float time, string stringValue, string name = null)
        {
            Time = time;
            this.stringValue = stringValue;
            Data = new EventData(name ?? stringValue);
        }
    }

    public class Animation
    {
        public string Name { get; set; }
        public float Duration { get; set; }
        public List<Event> Events { get; set; }

        public Animation(string name, float duration, params Event[] events)
        {
            Name = name;
            Duration = duration;
            Events = events.OrderBy(e => e.Time).ToList();
        }
    }

    public class SkeletonData
    {
        public List<Animation> Animations { get; set; }

        public SkeletonData(params Animation[] animations)
        {
            Animations = animations.ToList();
        }

        public Animation FindAnimation(string animationName) => Animations.Find(a => a.Name == animationName);
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float timeScale = 1;
        public float TimeScale { get => timeScale; set => timeScale = value; }
        public float TrackTime { get; set; }
        // On a track's current entry: seconds to wait before playing. On a queued entry: the previous
        // entry's track time at which this one starts.
        public float Delay { get; set; }
        public TrackEntry Next { get; internal set; }
        internal bool fresh = true;

        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryEventDelegate Event;

        // Track time wrapped by the duration when looping, clamped to the end otherwise.
        public float AnimationTime
        {
            get
            {
                float duration = Animation.Duration;
                if (Loop)
                    return duration == 0 ? 0 : TrackTime % duration;
                return Math.Min(TrackTime, duration);
            }
        }

        internal void OnComplete() => Complete?.Invoke(this);
        internal void OnEvent(Spine.Event e) => Event?.Invoke(this, e);
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        public event TrackEntryDelegate Complete;
        public event TrackEntryEventDelegate Event;

        public float TimeScale { get; set; } = 1;

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        // Replaces the track's current entry and drops its queue.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queues after the track's last entry: delay <= 0 starts it when that entry completes (end of its
        // current loop when looping) plus delay; delay > 0 starts it that long after that entry started.
        // On an empty track the entry plays at once after delay seconds.
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(animationName, loop);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
            }
            else
            {
                while (last.Next != null)
                    last = last.Next;
                last.Next = entry;
                if (delay <= 0)
                {
                    float duration = last.Animation.Duration;
                    if (duration == 0)
                        delay += last.TrackTime;
                    else if (last.Loop)
                        delay += duration * (1 + (int)(last.TrackTime / duration));
                    else
                        delay += Math.Max(duration, last.TrackTime);
                }
            }
            entry.Delay = delay;
            return entry;
        }

        // Advances every track by delta x TimeScale x the entry's timeScale, firing events and completions
        // on the way and starting queued entries when their time comes.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                float d = delta;
                while (entry != null)
                {
                    float step = d * entry.timeScale;
                    if (entry.Delay > 0 && entry.fresh)
                    {
                        entry.Delay -= step;
                        if (entry.Delay > 0)
                            break;
                        step = -entry.Delay;
                        entry.Delay = 0;
                    }
                    TrackEntry next = entry.Next;
                    float end = next == null ? float.MaxValue : Math.Max(next.Delay, entry.TrackTime);
                    float from = entry.fresh ? -1 : entry.TrackTime;
                    float to = Math.Min(entry.TrackTime + step, end);
                    d = entry.timeScale == 0 ? 0 : (entry.TrackTime + step - to) / entry.timeScale;
                    entry.TrackTime = to;
                    entry.fresh = false;
                    if (!Fire(i, entry, from, to) || entry.Next == null || to < entry.Next.Delay)
                        break;
                    entry = entry.Next;
                    entry.Delay = 0;
                    tracks[i] = entry;
                }
            }
        }

        private TrackEntry NewEntry(string animationName, bool loop)
        {
            Animation animation = data?.FindAnimation(animationName);
            if (animation == null)
                throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return new TrackEntry { Animation = animation, Loop = loop };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
        }

        // Events and completions in the track time window (from, to], in time order; false once a
        // listener replaced the entry on its track.
        private bool Fire(int track, TrackEntry entry, float from, float to)
        {
            float duration = entry.Animation.Duration;
            bool loop = entry.Loop && duration > 0;
            for (int k = loop ? Math.Max(0, (int)Math.Floor(from / duration)) : 0; !loop && k == 0 || loop && k * duration <= to; k++)
            {
                float offset = loop ? k * duration : 0;
                foreach (Spine.Event e in entry.Animation.Events)
                {
                    float t = offset + e.Time;
                    if (t > from && t <= to && !Raise(track, entry, e))
                        return false;
                }
                float end = offset + duration;
                if (end > from && end <= to && !Raise(track, entry, null))
                    return false;
            }
            return true;
        }

        private bool Raise(int track, TrackEntry entry, Spine.Event e)
        {
            if (e == null)
            {
                entry.OnComplete();
                Complete?.Invoke(entry);
            }
            else
            {
                entry.OnEvent(e);
                Event?.Invoke(entry, e);
            }
            return tracks[track] == entry;
        }
    }
}
