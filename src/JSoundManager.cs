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

        protected AudioSource _bgmSource;
        protected string _bgmName;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        /// <summary>
        /// Plays the clip in 3D at position: full volume up to minDistance, fading out up to
        /// maxDistance. The clip is loaded through JAssetManager and kept cached by name, so the
        /// same sound is loaded once. loopNum is how many times the clip repeats after its first
        /// play. Returns null, with nothing played, when no clip has that name.
        /// </summary>
        public async Task<AudioClip> PlayEffectAsync(string soundName, Vector3 position, float minDistance, float maxDistance, float volume, int loopNum = 0)
        {
            return await playAsync(soundName, position, true, minDistance, maxDistance, volume, loopNum);
        }

        /// <summary>
        /// Plays the clip at position with the default distances (full volume up to 1, silent
        /// from 500).
        /// </summary>
        public void PlayEffect(string soundName, Vector3 position)
        {
            playAsync(soundName, position, true, 1f, 500f, 1f, 0).WrapErrors();
        }

        public void PlayEffect(string soundName, Vector3 position, float minDistance, float maxDistance, float volume, int loopNum)
        {
            playAsync(soundName, position, true, minDistance, maxDistance, volume, loopNum).WrapErrors();
        }

        /// <summary>
        /// Plays the clip without a position (2D), as heard by the local player.
        /// </summary>
        public void PlayEffect(string soundName, float volume, int loopNum)
        {
            playAsync(soundName, Vector3.zero, false, 1f, 500f, volume, loopNum).WrapErrors();
        }

        /// <summary>
        /// Plays the clip without a position (2D) at volume, once.
        /// </summary>
        public async Task<AudioClip> PlayEffectAsync(string soundName, float volume)
        {
            return await playAsync(soundName, Vector3.zero, false, 1f, 500f, volume, 0);
        }

        public void PlayEffect(string soundName, float volume = 1f)
        {
            PlayEffect(soundName, volume, 0);
        }

        /// <summary>
        /// Plays the background music (2D, on one source of its own) in place of the track playing.
        /// Without restart, a track of the same name that is still playing goes on as it is.
        /// </summary>
        public async Task<AudioClip> PlayBGMASync(string soundName, bool loop, bool restart)
        {
            if (!restart && _bgmName == soundName && _bgmSource != null && _bgmSource.isPlaying)
            {
                return _bgmSource.clip;
            }

            var clip = await JAssetManager.LoadAsync<AudioClip>(soundName, true);
            if (clip == null)
            {
                JLogger.WriteWarning("[JSoundManager] No sound:{0}", soundName);
                return null;
            }

            if (_bgmSource == null)
            {
                var go = new GameObject("BGM");
                go.transform.SetParent(transform);
                _bgmSource = go.AddComponent<AudioSource>();
            }
            _bgmName = soundName;
            _bgmSource.clip = clip;
            _bgmSource.loop = loop;
            _bgmSource.spatialBlend = 0f;
            _bgmSource.Play();
            return clip;
        }

        private async Task<AudioClip> playAsync(string soundName, Vector3 position, bool spatial, float minDistance, float maxDistance, float volume, int loopNum)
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
            source.spatialBlend = spatial ? 1f : 0f;
            source.minDistance = minDistance;
            source.maxDistance = maxDistance;
            source.Play();

            // The source is kept for every repeat of the clip.
            _playingEffects.Add((source, Time.time + clip.length * (Mathf.Max(0, loopNum) + 1)));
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
