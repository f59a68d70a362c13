using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Spawns effect prefabs by asset name. Instance is the manager that woke last, and one is
    /// made on first use when the scene holds none.
    /// </summary>
    public class JEffectManager : JEntity
    {
        private static JEffectManager _instance;

        public static JEffectManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = NewEntity<JEffectManager>();
                }
                return _instance;
            }
        }

        public override void Awake()
        {
            base.Awake();
            _instance = this;
        }

        /// <summary>
        /// Where effects shown on the UI canvas are put.
        /// </summary>
        public Transform UIEffectParent;

        /// <summary>
        /// The prefab is loaded through JAssetManager and kept cached by name, so the same effect
        /// is loaded once. With a parent the effect follows it, e.g. a bone. Returns null when no
        /// prefab has that name.
        /// </summary>
        public async Task<JEffect> SpawnAsync(string effectName, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var go = await JAssetManager.InstantiateAsync(effectName, position, rotation, parent, true);
            if (go == null)
            {
                JLogger.WriteWarning("[JEffectManager] No effect:{0}", effectName);
                return null;
            }
            var effect = go.GetOrAddComponent<JEffect>();
            effect.Initialize(new JEffectCreateOption { EffectName = effectName, Position = position, Rotation = rotation, ParentTM = parent });
            return effect;
        }

        /// <summary>
        /// Spawns option.EffectName as a T. The parent is option.ParentTM, or the child of
        /// OwnerPawn named BoneName when there is one; Position and Rotation are then local to it.
        /// A prefab without a T gets one added. Returns null when no prefab has that name or the
        /// effect refuses its initialization (it is destroyed then).
        /// </summary>
        public Task<JEffect> SpawnAsync(JEffectCreateOption option)
        {
            return SpawnAsync<JEffect>(option);
        }

        public async Task<T> SpawnAsync<T>(JEffectCreateOption option) where T : JEffect
        {
            Transform parent = option.ParentTM;
            if (!string.IsNullOrEmpty(option.BoneName) && option.OwnerPawn != null)
            {
                var bone = JUtil.FindTransform(option.OwnerPawn.transform, option.BoneName);
                if (bone != null)
                {
                    parent = bone;
                }
            }

            var go = await JAssetManager.InstantiateAsync(option.EffectName, Vector3.zero, Quaternion.identity, null, true);
            if (go == null)
            {
                JLogger.WriteWarning("[JEffectManager] No effect:{0}", option.EffectName);
                return null;
            }

            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                go.transform.localPosition = option.Position;
                go.transform.localRotation = option.Rotation;
            }
            else
            {
                go.transform.position = option.Position;
                go.transform.rotation = option.Rotation;
            }
            if (option.Scale != Vector3.zero)
            {
                go.transform.localScale = option.Scale;
            }

            var effect = go.GetOrAddComponent<T>();
            if (!effect.Initialize(option))
            {
                effect.Destroy();
                return null;
            }
            return effect;
        }

        /// <summary>
        /// Spawns the effect at option.Position in world space and flies it to TargetPosition (or
        /// TargetTransform when tracking) by option.ProjectileMovementType.
        /// </summary>
        public async Task<JEffect> LaunchProjectileAsync(JEffectCreateOption option)
        {
            option.ParentTM = null;
            option.BoneName = null;
            var effect = await SpawnAsync<JEffect>(option);
            if (effect != null)
            {
                effect.Launch(option);
            }
            return effect;
        }
    }
}
