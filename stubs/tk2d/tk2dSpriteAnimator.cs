// Stand-in for 2D Toolkit (tk2d) sprite animation: clips run for their frames at their fps on the engine frame loop, raising frame events and completion; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
    public int spriteId;
    public bool triggerEvent;
    public string eventInfo = "";
    public int eventInt;
    public float eventFloat;
}

public class tk2dSpriteAnimationClip
{
    /// <summary>
    /// Only Loop and Once exist here; 2D Toolkit's clip also has other wrap modes, such as PingPong
    /// and Single.
    /// </summary>
    public enum WrapMode { Loop, Once }

    public string name = "";
    public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Once;

    /// <summary>Length of one pass through the frames, in seconds.</summary>
    public float Duration
    {
        get { return fps > 0f ? frames.Length / fps : 0f; }
    }
}

/// <summary>The clip library a scene hands to an animator.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
    public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

    public tk2dSpriteAnimationClip GetClipByName(string name)
    {
        foreach (tk2dSpriteAnimationClip clip in clips)
        {
            if (clip != null && clip.name == name) return clip;
        }
        return null;
    }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public int DefaultClipId;
    public bool playAutomatically;

    /// <summary>Raised when a Once clip has played its last frame.</summary>
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    /// <summary>Raised when a frame with triggerEvent is reached (animator, clip, frame index).</summary>
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

    private tk2dSpriteAnimationClip currentClip;
    private bool playing;
    private float clipTime;
    private int lastFrame = -1;

    private static readonly List<tk2dSpriteAnimator> running = new List<tk2dSpriteAnimator>();

    static tk2dSpriteAnimator()
    {
        Engine.Ticked += TickAll;
        Engine.Resetting += running.Clear;
    }

    public tk2dSpriteAnimationClip DefaultClip
    {
        get
        {
            if (Library == null || Library.clips == null) return null;
            if (DefaultClipId < 0 || DefaultClipId >= Library.clips.Length) return null;
            return Library.clips[DefaultClipId];
        }
    }

    public tk2dSpriteAnimationClip CurrentClip { get { return currentClip; } }
    public bool Playing { get { return playing; } }

    /// <summary>Seconds into the current pass of the clip.</summary>
    public float ClipTimeSeconds
    {
        get
        {
            if (currentClip == null) return 0f;
            float duration = currentClip.Duration;
            if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop && duration > 0f) return clipTime % duration;
            return clipTime;
        }
    }

    /// <summary>Index of the frame shown, or -1 before the clip's first frame is reached.</summary>
    public int CurrentFrame
    {
        get
        {
            if (currentClip == null || lastFrame < 0 || currentClip.frames.Length == 0) return -1;
            return lastFrame % currentClip.frames.Length;
        }
    }

    void Start()
    {
        if (playAutomatically && !playing && DefaultClip != null) Play(DefaultClip);
    }

    public void Play()
    {
        Play(currentClip ?? DefaultClip);
    }

    public void Play(string name)
    {
        tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(name) : null;
        if (clip == null)
        {
            Debug.LogError("tk2dSpriteAnimator: no clip named " + name + " on " + gameObject.name);
            return;
        }
        Play(clip);
    }

    public void Play(tk2dSpriteAnimationClip clip)
    {
        if (clip == null) return;
        currentClip = clip;
        clipTime = 0f;
        lastFrame = -1;
        playing = true;
        if (!running.Contains(this)) running.Add(this);
    }

    public void Stop()
    {
        playing = false;
        running.Remove(this);
    }

    public bool IsPlaying(string name)
    {
        return playing && currentClip != null && currentClip.name == name;
    }

    public bool IsPlaying(tk2dSpriteAnimationClip clip)
    {
        return playing && currentClip == clip;
    }

    private static void TickAll()
    {
        if (running.Count == 0) return;
        float dt = Time.deltaTime;
        foreach (tk2dSpriteAnimator animator in running.ToArray())
        {
            if (animator == null)
            {
                running.Remove(animator);
                continue;
            }
            if (!animator.playing || !animator.enabled || !animator.gameObject.activeInHierarchy) continue;
            animator.Advance(dt);
        }
    }

    private void Advance(float dt)
    {
        tk2dSpriteAnimationClip clip = currentClip;
        int count = clip.frames != null ? clip.frames.Length : 0;
        if (count == 0 || clip.fps <= 0f)
        {
            Finish(clip);
            return;
        }
        clipTime += dt;
        int target = (int)Math.Floor(clipTime * clip.fps + 1e-4);
        if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && target >= count)
        {
            RaiseFrames(clip, count - 1);
            if (this != null && playing && currentClip == clip) Finish(clip);
            return;
        }
        RaiseFrames(clip, target);
    }

    /// <summary>Raises the events of every frame after the last one shown, up to the absolute frame `target` (wrapping for Loop clips).</summary>
    private void RaiseFrames(tk2dSpriteAnimationClip clip, int target)
    {
        int count = clip.frames.Length;
        while (lastFrame < target)
        {
            lastFrame++;
            tk2dSpriteAnimationFrame frame = clip.frames[lastFrame % count];
            if (frame != null && frame.triggerEvent && AnimationEventTriggered != null)
            {
                AnimationEventTriggered(this, clip, lastFrame % count);
                if (this == null || !playing || currentClip != clip) return;
            }
        }
    }

    private void Finish(tk2dSpriteAnimationClip clip)
    {
        playing = false;
        running.Remove(this);
        if (AnimationCompleted != null) AnimationCompleted(this, clip);
    }
}
