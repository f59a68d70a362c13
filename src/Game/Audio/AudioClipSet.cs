using System;
using UnityEngine;

namespace Zensator.Game.Audio
{
    /// <summary>
    /// An object that stores a collection of AudioClips.
    /// </summary>
    [Serializable]
    public class AudioClipSet
    {
        /// <summary>
        /// This delay is passed to AudioManager.Play on every play call.
        /// </summary>
        [SerializeField] protected float m_Delay; // How long to wait until the AudioClip should play.
        [SerializeField] protected AudioClip[] m_AudioClips; // The collection of AudioClips.

        public float Delay { get => m_Delay; set => m_Delay = value; }
        public AudioClip[] AudioClips { get => m_AudioClips; set => m_AudioClips = value; }

        /// <summary>
        /// Plays an AudioClip from the collection of AudioClips.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is playing on.</param>
        /// <returns>The AudioClip that will be played. Will return null if there are no AudioClips.</returns>
        public AudioClip PlayAudioClip(GameObject gameObject)
        {
            // A reserved index of -1 means none. All overloads end in the three-argument version,
            // with -1 and loop false as defaults.
            return PlayAudioClip(gameObject, -1);
        }

        /// <summary>
        /// Plays an AudioClip from the collection of Audio Clips.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is playing on.</param>
        /// <param name="loop">Should the AudioClip loop?</param>
        /// <returns>The AudioClip that will be played. Will return null if there are no AudioClips.</returns>
        public AudioClip PlayAudioClip(GameObject gameObject, bool loop)
        {
            return PlayAudioClip(gameObject, -1, loop);
        }

        /// <summary>
        /// Plays an AudioClip from the collection of Audio Clips.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is playing on.</param>
        /// <param name="reservedIndex">The index of the reserved sound to play the clip if not -1.</param>
        /// <returns>The AudioClip that will be played. Will return null if there are no AudioClips.</returns>
        public AudioClip PlayAudioClip(GameObject gameObject, int reservedIndex)
        {
            return PlayAudioClip(gameObject, reservedIndex, false);
        }

        /// <summary>
        /// Plays an AudioClip from the collection of Audio Clips.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is playing on.</param>
        /// <param name="reservedIndex">The index of the reserved sound to play the clip if not -1.</param>
        /// <param name="loop">Should the AudioClip loop?</param>
        /// <returns>The AudioClip that will be played. Will return null if there are no AudioClips.</returns>
        public AudioClip PlayAudioClip(GameObject gameObject, int reservedIndex, bool loop)
        {
            // A new random clip is picked on each call. The returned clip is the one handed to
            // AudioManager.
            var audioClip = GetAudioClip();
            if (audioClip == null) {
                return null;
            }
            // Volume is always 1 here.
            AudioManager.Play(gameObject, audioClip, 1, loop, m_Delay, reservedIndex);
            return audioClip;
        }

        /// <summary>
        /// Returns a random AudioClip from the collection.
        /// </summary>
        /// <returns>A random AudioClip from the collection. Will return null if there are no AudioClips.</returns>
        private AudioClip GetAudioClip()
        {
            // A null or empty array plays nothing, and callers get null.
            if (m_AudioClips == null || m_AudioClips.Length == 0) {
                return null;
            }
            // Random.Range with int arguments excludes the maximum. With 3 clips, the index is 0,
            // 1 or 2.
            return m_AudioClips[UnityEngine.Random.Range(0, m_AudioClips.Length)];
        }

        /// <summary>
        /// Stops the Audio sources on the specified GameObject.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is attached to.</param>
        public void Stop(GameObject gameObject)
        {
            AudioManager.Stop(gameObject);
        }

        /// <summary>
        /// Stops the audio source.
        /// </summary>
        /// <param name="gameObject">The GameObject that the audio clip is attached to.</param>
        /// <param name="reservedIndex">The index of the reserved no to stop.</param>
        public void Stop(GameObject gameObject, int reservedIndex)
        {
            AudioManager.Stop(gameObject, reservedIndex);
        }
    }
}
