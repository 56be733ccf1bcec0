// Stand-in for spine-unity's components (Spine.Unity): SkeletonRenderer, SkeletonAnimation (animation clock on the engine frame loop), SkeletonDataAsset, [SpineSlot]; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    /// <summary>Marks a string field as naming a skeleton slot (an editor hint only).</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class SpineSlotAttribute : Attribute
    {
        public string startsWith;
        public string dataField;
        public bool containsBoundingBoxes;

        public SpineSlotAttribute(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.containsBoundingBoxes = containsBoundingBoxes;
        }
    }

    /// <summary>A skeleton asset with no art: its data is named after the asset.</summary>
    public class SkeletonDataAsset : ScriptableObject
    {
        [NonSerialized] private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null) skeletonData = new SkeletonData(name);
            return skeletonData;
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        // Runtime state, made per component: it records its owner, so a copy of the component
        // (Instantiate) never shares the original's.
        [NonSerialized] private Skeleton skeletonInstance;

        public Skeleton skeleton
        {
            get
            {
                Initialize(false);
                return skeletonInstance;
            }
        }

        protected bool valid { get { return skeletonInstance != null && ReferenceEquals(skeletonInstance.owner, this); } }

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>Builds the skeleton (and, in SkeletonAnimation, the animation state) if this
        /// component has none yet, or anew when overwrite is true.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData(name);
            skeletonInstance = new Skeleton(data);
            skeletonInstance.owner = this;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private static readonly List<SkeletonAnimation> live = new List<SkeletonAnimation>();

        static SkeletonAnimation()
        {
            Engine.Ticked += TickAll;
            Engine.Resetting += live.Clear;
        }

        /// <summary>Multiplies the frame time given to the animation state.</summary>
        public float timeScale = 1f;
        /// <summary>Whether the animation started through <see cref="AnimationName"/> loops.</summary>
        public bool loop;
        // The animation named in the scene, started when the component initializes.
        private string _animationName;

        [NonSerialized] private AnimationState stateInstance;

        public AnimationState state
        {
            get
            {
                Initialize(false);
                return stateInstance;
            }
        }

        /// <summary>The animation on track 0 (null if none); setting it plays that animation on
        /// track 0, looping if <see cref="loop"/> is set, and null or "" clears the track.</summary>
        public string AnimationName
        {
            get
            {
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                AnimationState s = state;
                TrackEntry entry = s.GetCurrent(0);
                if (entry != null && entry.Animation.Name == value && entry.Loop == loop) return;
                _animationName = value;
                if (string.IsNullOrEmpty(value)) s.ClearTrack(0);
                else s.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && stateInstance != null && ReferenceEquals(stateInstance.owner, this) && !overwrite) return;
            base.Initialize(true);
            stateInstance = new AnimationState();
            stateInstance.owner = this;
            if (!live.Contains(this)) live.Add(this);
            if (!string.IsNullOrEmpty(_animationName)) stateInstance.SetAnimation(0, _animationName, loop);
        }

        /// <summary>Host hook: raises a named event on the animation playing on a track, as the art
        /// would at a keyframe. Returns false if nothing plays there.</summary>
        public bool RaiseEvent(string eventName, int trackIndex = 0)
        {
            return state.RaiseEvent(eventName, trackIndex);
        }

        // Advances every live, active and enabled skeleton once per frame by the scaled frame time.
        private static void TickAll()
        {
            float dt = Time.deltaTime;
            live.RemoveAll(sa => sa == null);
            foreach (SkeletonAnimation sa in live.ToArray())
            {
                if (sa == null || !sa.isActiveAndEnabled || !ReferenceEquals(sa.stateInstance.owner, sa)) continue;
                // As in Unity, an exception in a callback ends this skeleton's update only: it is
                // logged and recorded, and the frame goes on.
                try { sa.stateInstance.Update(dt * sa.timeScale); }
                catch (Exception ex)
                {
                    Engine.Errors.Add(ex);
                    Debug.LogException(ex);
                }
            }
        }
    }
}
