using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Plays sound effects. Each effect gets an AudioSource on a child object of its own, which
    /// is kept while the clip plays and destroyed once the clip's length has passed.
    /// </summary>
    public class JSoundManager : JEntity
    {
        public static JSoundManager Instance;

        /// <summary>
        /// Playing effects with the time (Time.time) at which each one ends.
        /// </summary>
        protected List<(AudioSource, float)> _playingEffects = new List<(AudioSource, float)>();

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// <summary>
        /// Plays the clip in 3D at position: full volume up to minDistance, fading out up to
        /// maxDistance. The clip is loaded through JAssetManager and kept cached by name, so the
        /// same sound is loaded once. Returns null, with nothing played, when no clip has that name.
        /// </summary>
        public async Task<AudioClip> PlayEffectAsync(string soundName, Vector3 position, float minDistance, float maxDistance, float volume)
        {
            var clip = await JAssetManager.LoadAsync<AudioClip>(soundName, true);
            if (clip == null)
            {
                JLogger.WriteWarning("[JSoundManager] No sound:{0}", soundName);
                return null;
            }

            var go = new GameObject(soundName);
            go.transform.SetParent(transform);
            go.transform.position = position;

            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = 1f;
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.Play();

            _playingEffects.Add((source, Time.time + clip.length));
            return clip;
        }

        public virtual void Update()
        {
            for (int i = _playingEffects.Count - 1; i >= 0; --i)
            {
                var (source, end_time) = _playingEffects[i];
                // A source destroyed from outside is dropped as well.
                if (source == null)
                {
                    _playingEffects.RemoveAt(i);
                }
                else if (Time.time >= end_time)
                {
                    Destroy(source.gameObject);
                    _playingEffects.RemoveAt(i);
                }
            }
        }
    }
}
