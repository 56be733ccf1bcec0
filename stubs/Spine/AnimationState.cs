// Stand-in for the Spine runtime's AnimationState (Spine): tracks of named animations with no art, each running for a stand-in length and raising the events keyed for its skeleton data (else for its name); Start/End/Complete/Event callbacks.
using System;
using System.Collections.Generic;

namespace Spine
{
    /// <summary>An animation of an art-less skeleton: a name and a stand-in length.</summary>
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }

        public override string ToString() { return Name; }
    }

    /// <summary>An event keyed in an animation; its string form is the event's name.</summary>
    public class Event
    {
        private readonly string name;

        public Event(string name, float time)
        {
            this.name = name;
            Time = time;
        }

        /// <summary>Time of the event within its animation, in seconds.</summary>
        public float Time { get; private set; }

        public override string ToString() { return name; }
    }

    /// <summary>An animation playing (or queued) on a track.</summary>
    public class TrackEntry
    {
        internal TrackEntry next;
        internal bool completedOnce;
        internal bool firstUpdate = true;

        internal TrackEntry(int trackIndex, Animation animation, bool loop, float delay)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
            Delay = delay;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        /// <summary>For a queued entry: seconds after the start of the entry before it.</summary>
        public float Delay { get; set; }
        /// <summary>Seconds played, counting every loop.</summary>
        public float Time { get; internal set; }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event CompleteDelegate Complete;
        public event EventDelegate Event;

        // ---- Host settings (there is no art to read lengths and keyframes from) ----

        /// <summary>Length in seconds of an animation that has no entry in <see cref="Durations"/>.</summary>
        public static float DefaultDuration = 1f;

        /// <summary>Length in seconds per animation name; set by a test or the start.</summary>
        public static readonly Dictionary<string, float> Durations = new Dictionary<string, float>();

        /// <summary>Events keyed in an animation, by animation name: (time in seconds, event name).
        /// They fire as the animation plays past them, as the art's keyframes would.</summary>
        public static readonly Dictionary<string, List<KeyValuePair<float, string>>> KeyframeEvents =
            new Dictionary<string, List<KeyValuePair<float, string>>>();

        static AnimationState()
        {
            UnityEngine.Engine.Resetting += ResetSettings;
        }

        private static void ResetSettings()
        {
            DefaultDuration = 1f;
            Durations.Clear();
            KeyframeEvents.Clear();
            dataDurations.Clear();
            dataEvents.Clear();
        }

        /// <summary>Sets the stand-in length of an animation (by name) for every skeleton that has none of its own.</summary>
        public static void SetDuration(string animationName, float seconds)
        {
            Durations[animationName] = seconds;
        }

        /// <summary>Keys an event into an animation (by name) at a time, for every skeleton that has none of its own.</summary>
        public static void AddKeyframeEvent(string animationName, float time, string eventName)
        {
            AddKey(KeyframeEvents, animationName, time, eventName);
        }

        // What the art of one skeleton brings: a length by "<skeleton data>/<animation>", and the
        // events by skeleton data, then animation; those keyed for a skeleton data take the place
        // of those by name.
        private static readonly Dictionary<string, float> dataDurations = new Dictionary<string, float>();
        private static readonly Dictionary<string, Dictionary<string, List<KeyValuePair<float, string>>>> dataEvents =
            new Dictionary<string, Dictionary<string, List<KeyValuePair<float, string>>>>();

        /// <summary>Sets the stand-in length of an animation of one skeleton data (by its name).</summary>
        public static void SetDuration(string skeletonData, string animationName, float seconds)
        {
            dataDurations[skeletonData + "/" + animationName] = seconds;
        }

        /// <summary>Keys an event into an animation of one skeleton data (by its name) at a time.</summary>
        public static void AddKeyframeEvent(string skeletonData, string animationName, float time, string eventName)
        {
            Dictionary<string, List<KeyValuePair<float, string>>> own;
            if (!dataEvents.TryGetValue(skeletonData, out own))
            {
                own = new Dictionary<string, List<KeyValuePair<float, string>>>();
                dataEvents[skeletonData] = own;
            }
            AddKey(own, animationName, time, eventName);
        }

        private static void AddKey(Dictionary<string, List<KeyValuePair<float, string>>> keys, string key, float time, string eventName)
        {
            List<KeyValuePair<float, string>> list;
            if (!keys.TryGetValue(key, out list))
            {
                list = new List<KeyValuePair<float, string>>();
                keys[key] = list;
            }
            list.Add(new KeyValuePair<float, string>(time, eventName));
            list.Sort((x, y) => x.Key.CompareTo(y.Key));
        }

        public static float DurationOf(string animationName)
        {
            float d;
            return animationName != null && Durations.TryGetValue(animationName, out d) ? d : DefaultDuration;
        }

        // The length of an animation of a skeleton data, else of its name.
        private static float DurationOf(string skeletonData, string animationName)
        {
            float d;
            return dataDurations.TryGetValue(skeletonData + "/" + animationName, out d) ? d : DurationOf(animationName);
        }

        // The name of the skeleton data of the component that made this state (null if none).
        private string SkeletonData
        {
            get
            {
                Spine.Unity.SkeletonRenderer renderer = owner as Spine.Unity.SkeletonRenderer;
                return renderer == null ? null : renderer.skeleton.Data.Name;
            }
        }

        // ---- Tracks ----

        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        internal object owner; // the component that made this state

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>Plays an animation now on a track, replacing the current one and the queue.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            var entry = new TrackEntry(trackIndex, new Animation(animationName, DurationOf(SkeletonData, animationName)), loop, 0f);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        /// <summary>Queues an animation after the last one on a track. A delay of 0 or less counts
        /// from the end of the entry before it; with nothing playing, it starts now.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex");
            var entry = new TrackEntry(trackIndex, new Animation(animationName, DurationOf(SkeletonData, animationName)), loop, delay);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                entry.Delay = 0f;
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0f) entry.Delay = last.Animation.Duration + delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry current = GetCurrent(trackIndex);
            if (current == null) return;
            current.next = null;
            if (End != null) End(this, trackIndex);
            if (GetCurrent(trackIndex) == current) tracks[trackIndex] = null;
        }

        private void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            TrackEntry old = tracks[index];
            if (old != null)
            {
                old.next = null;
                // End is raised while the old animation is still current, so the handler sees it.
                if (End != null) End(this, index);
            }
            tracks[index] = entry;
            if (Start != null) Start(this, index);
        }

        /// <summary>Advances every track by delta seconds: keyed events, then Complete at the end
        /// of each loop (a non-looping animation completes once), then a queued entry starts when
        /// its delay is reached; a finished non-looping animation with nothing queued ends (its
        /// track is cleared) on the update after the one that completed it, as in Spine 2.</summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float last = entry.Time;
                bool first = entry.firstUpdate;
                entry.firstUpdate = false;
                entry.Time = last + delta;
                float now = entry.Time;
                float duration = entry.Animation.Duration;

                if (!FireKeyframes(i, entry, last, now, first)) continue;

                if (entry.Loop && duration > 0f)
                {
                    int before = (int)(last / duration), after = (int)(now / duration);
                    if (after > before && Complete != null) Complete(this, i, after);
                }
                else if (!entry.completedOnce && now >= duration)
                {
                    entry.completedOnce = true;
                    if (Complete != null) Complete(this, i, 1);
                }
                if (GetCurrent(i) != entry) continue;

                TrackEntry next = entry.next;
                if (next != null && now >= next.Delay)
                {
                    float carry = now - next.Delay;
                    SetCurrent(i, next);
                    next.Time = carry;
                }
                else if (next == null && !entry.Loop && last >= duration) ClearTrack(i);
            }
        }

        // Fires the keyed events passed in (last, now]; false if a handler replaced the entry.
        private bool FireKeyframes(int index, TrackEntry entry, float last, float now, bool first)
        {
            List<KeyValuePair<float, string>> keys;
            Dictionary<string, List<KeyValuePair<float, string>>> own;
            string data = SkeletonData;
            if (!(data != null && dataEvents.TryGetValue(data, out own) && own.TryGetValue(entry.Animation.Name, out keys))
                && !KeyframeEvents.TryGetValue(entry.Animation.Name, out keys)) return true;
            if (keys.Count == 0) return true;
            float duration = entry.Animation.Duration;
            var due = new List<KeyValuePair<float, string>>();
            if (entry.Loop && duration > 0f)
            {
                for (int n = (int)(last / duration); n <= (int)(now / duration); n++)
                    foreach (var k in keys)
                    {
                        if (k.Key > duration) continue;
                        float at = n * duration + k.Key;
                        if ((at > last || (first && at == 0f)) && at <= now) due.Add(k);
                    }
            }
            else
            {
                foreach (var k in keys)
                    if ((k.Key > last || (first && k.Key == 0f)) && k.Key <= now && k.Key <= duration) due.Add(k);
            }
            foreach (var k in due)
            {
                if (Event != null) Event(this, index, new Spine.Event(k.Value, k.Key));
                if (GetCurrent(index) != entry) return false;
            }
            return true;
        }

        /// <summary>Host hook: raises a named event on a track now, as the art would at a keyframe
        /// of the animation playing there. Returns false (and raises nothing) if the track is empty.</summary>
        public bool RaiseEvent(string eventName, int trackIndex = 0)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry == null) return false;
            if (Event != null) Event(this, trackIndex, new Spine.Event(eventName, entry.Time));
            return true;
        }

        /// <summary>The names of the animations playing, track by track ("&lt;none&gt;" if none).</summary>
        public override string ToString()
        {
            var names = new List<string>();
            foreach (TrackEntry entry in tracks)
                if (entry != null) names.Add(entry.Animation.Name);
            return names.Count == 0 ? "<none>" : string.Join(", ", names);
        }
    }
}
