using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.Audio
{
    /// <summary>
    /// Plays clips on the GameObjects they belong to. Each GameObject gets AudioSources as needed:
    /// a reserved index (0 and up) always uses the same source, so a new clip there replaces the
    /// one playing; index -1 takes any source that is not playing.
    /// </summary>
    public static class AudioManager
    {
        private static Dictionary<GameObject, List<AudioSource>> _sources = new Dictionary<GameObject, List<AudioSource>>();
        private static Dictionary<GameObject, Dictionary<int, AudioSource>> _reservedSources = new Dictionary<GameObject, Dictionary<int, AudioSource>>();

        /// <summary>
        /// Plays clip at volume on gameObject after delay seconds. Returns the source used.
        /// </summary>
        public static AudioSource Play(GameObject gameObject, AudioClip clip, float volume, bool loop, float delay, int reservedIndex)
        {
            if (gameObject == null || clip == null)
                return null;

            var source = reservedIndex >= 0 ? reservedSource(gameObject, reservedIndex) : freeSource(gameObject);
            source.Stop();
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            if (delay > 0)
                source.PlayDelayed(delay);
            else
                source.Play();
            return source;
        }

        /// <summary>
        /// Stops every source on gameObject.
        /// </summary>
        public static void Stop(GameObject gameObject)
        {
            if (gameObject != null && _sources.TryGetValue(gameObject, out var sources))
            {
                foreach (var source in sources)
                {
                    if (source != null)
                        source.Stop();
                }
            }
        }

        /// <summary>
        /// Stops the source reserved under reservedIndex on gameObject.
        /// </summary>
        public static void Stop(GameObject gameObject, int reservedIndex)
        {
            if (gameObject != null && _reservedSources.TryGetValue(gameObject, out var reserved)
                && reserved.TryGetValue(reservedIndex, out var source) && source != null)
            {
                source.Stop();
            }
        }

        private static List<AudioSource> sourcesOf(GameObject gameObject)
        {
            // Entries of destroyed objects are dropped when a new object asks.
            if (!_sources.TryGetValue(gameObject, out var sources))
            {
                var dead = new List<GameObject>();
                foreach (var go in _sources.Keys)
                {
                    if (go == null)
                        dead.Add(go);
                }
                foreach (var go in dead)
                {
                    _sources.Remove(go);
                    _reservedSources.Remove(go);
                }
                sources = new List<AudioSource>();
                _sources[gameObject] = sources;
            }
            return sources;
        }

        private static AudioSource newSource(GameObject gameObject)
        {
            var source = gameObject.AddComponent<AudioSource>();
            sourcesOf(gameObject).Add(source);
            return source;
        }

        private static AudioSource freeSource(GameObject gameObject)
        {
            var reserved = _reservedSources.TryGetValue(gameObject, out var r) ? r : null;
            foreach (var source in sourcesOf(gameObject))
            {
                if (source != null && !source.isPlaying && (reserved == null || !reserved.ContainsValue(source)))
                    return source;
            }
            return newSource(gameObject);
        }

        private static AudioSource reservedSource(GameObject gameObject, int reservedIndex)
        {
            if (!_reservedSources.TryGetValue(gameObject, out var reserved))
            {
                reserved = new Dictionary<int, AudioSource>();
                _reservedSources[gameObject] = reserved;
            }
            if (!reserved.TryGetValue(reservedIndex, out var source) || source == null)
            {
                source = newSource(gameObject);
                reserved[reservedIndex] = source;
            }
            return source;
        }
    }
}
