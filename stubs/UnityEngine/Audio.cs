// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener (the engine is not available here): there is no sound device;
// a clip is a blank placeholder and a source keeps its settings and plays nothing.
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

        public void Play() { }
    }

    /// <summary>The ears of the scene; nothing is heard here.</summary>
    public sealed class AudioListener : Behaviour
    {
    }
}
