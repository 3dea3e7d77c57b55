// Stand-in for 2D Toolkit: sprite colour and a clip animator whose Once clips complete.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dSpriteAnimationClip
{
    public enum WrapMode
    {
        Loop,
        LoopSection,
        Once,
        PingPong,
        RandomFrame,
        RandomLoop,
        Single
    }

    public string name;
    public int frameCount = 8;
    public float fps = 30f;
    public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>
/// Plays named clips (made on first use with frameCount frames at fps); a Once clip completes after
/// its frames and raises AnimationCompleted.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public string defaultClip = "default";
    public int frameCount = 8;
    public float fps = 30f;

    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

    Dictionary<string, tk2dSpriteAnimationClip> m_clips = new Dictionary<string, tk2dSpriteAnimationClip>();
    tk2dSpriteAnimationClip m_current;
    float m_time;
    bool m_playing;

    public tk2dSpriteAnimationClip CurrentClip
    {
        get { return m_current; }
    }

    public bool Playing
    {
        get { return m_playing; }
    }

    public void Play()
    {
        Play(m_current != null ? m_current.name : defaultClip);
    }

    public void Play(string name)
    {
        if (!m_clips.TryGetValue(name, out m_current))
        {
            // A name with no clip yet gets a new Loop clip built from the animator's own
            // frameCount and fps, where 2D Toolkit plays only clips it finds in its library.
            m_current = new tk2dSpriteAnimationClip { name = name, frameCount = frameCount, fps = fps };
            m_clips.Add(name, m_current);
        }
        m_time = 0f;
        m_playing = true;
    }

    public void Stop()
    {
        m_playing = false;
    }

    void Update()
    {
        if (!m_playing || m_current.wrapMode != tk2dSpriteAnimationClip.WrapMode.Once)
        {
            return;
        }
        m_time += Time.deltaTime;
        if (m_time >= m_current.frameCount / m_current.fps)
        {
            m_playing = false;
            if (AnimationCompleted != null)
            {
                AnimationCompleted(this, m_current);
            }
        }
    }
}
