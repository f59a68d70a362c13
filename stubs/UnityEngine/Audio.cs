// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener (the engine is not available here): there is no
// sound device; a clip is a blank placeholder and a source keeps its settings and plays nothing, but keeps time: it is
// playing from Play (or from PlayDelayed's call) until Stop, or until the clip's length has passed when not looping.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        /// <summary>Length in seconds (a blank clip has none).</summary>
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public bool loop { get; set; }

        bool m_playing;
        float m_startTime;

        public bool isPlaying => m_playing && isActiveAndEnabled && clip != null && (loop || Time.time < m_startTime + clip.length);

        public void Play() => PlayDelayed(0f);

        /// <summary>Starts the clip after delay seconds (the source counts as playing while it waits).</summary>
        public void PlayDelayed(float delay)
        {
            m_playing = true;
            m_startTime = Time.time + delay;
        }

        public void Stop() => m_playing = false;
    }

    /// <summary>The ears of the scene; nothing is heard here.</summary>
    public sealed class AudioListener : Behaviour
    {
    }
}
