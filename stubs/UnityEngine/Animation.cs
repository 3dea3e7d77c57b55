// Stand-in for the Unity engine: Animation and clips, Renderer/Material, colliders and audio.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationClip : Object
    {
        /// <summary>Seconds of scaled time that one pass of the clip lasts.</summary>
        public float length = 1f;
    }

    /// <summary>Named clips; one plays at a time, for its length (Loop, PingPong, ClampForever until stopped).</summary>
    public class Animation : Behaviour
    {
        [SerializeField]
        private AnimationClip m_clip;
        [SerializeField]
        private WrapMode m_wrapMode;
        [SerializeField]
        private List<AnimationClip> m_clips = new List<AnimationClip>();
        private AnimationClip m_playing;
        private double m_startTime;
        public AnimationClip clip { get => m_clip; set => m_clip = value; }
        public WrapMode wrapMode { get => m_wrapMode; set => m_wrapMode = value; }

        public bool isPlaying
        {
            get
            {
                if (m_playing == null)
                    return false;
                bool endless = m_wrapMode == WrapMode.Loop || m_wrapMode == WrapMode.PingPong || m_wrapMode == WrapMode.ClampForever;
                return endless || Engine.s_time - m_startTime < m_playing.length - Engine.Epsilon;
            }
        }

        public AnimationClip GetClip(string name)
        {
            AnimationClip found = m_clips.Find(c => c != null && c.name == name);
            return found ?? (m_clip != null && m_clip.name == name ? m_clip : null);
        }

        /// <summary>Adds the clip in place of one of that name (the game passes the clip's own).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            m_clips.RemoveAll(c => c == null || c.name == newName);
            m_clips.Add(clip);
        }

        public bool Play(string animation)
        {
            AnimationClip found = GetClip(animation);
            if (found == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_playing = found;
            m_startTime = Engine.s_time;
            return true;
        }

        public void Stop(string name)
        {
            if (m_playing != null && m_playing.name == name)
                m_playing = null;
        }

        public bool IsPlaying(string name) => isPlaying && m_playing.name == name;
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        private Material m_material;

        /// <summary>This renderer's own material, made on first use.</summary>
        public Material material { get => m_material ?? (m_material = new Material { name = name + " (Instance)" }); set => m_material = value; }
    }

    public class BoxCollider : Behaviour
    {
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds one play lasts.</summary>
        public float length = 1f;
    }

    /// <summary>Plays nothing audible; isPlaying follows Play, Stop, loop and the clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool m_playing;
        private double m_endTime;
        private double m_oneShotEnd = -1;
        public bool isPlaying => (m_playing && (loop || Engine.s_time < m_endTime - Engine.Epsilon)) || Engine.s_time < m_oneShotEnd - Engine.Epsilon;

        public void Play()
        {
            m_playing = clip != null;
            m_endTime = Engine.s_time + (clip != null ? clip.length : 0f);
        }

        public void Stop()
        {
            m_playing = false;
            m_oneShotEnd = -1;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
                m_oneShotEnd = System.Math.Max(m_oneShotEnd, Engine.s_time + oneShot.length);
        }
    }
}
