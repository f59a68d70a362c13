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
        /// The prefab is loaded through JAssetManager and kept cached by name, so the same effect
        /// is loaded once. With a parent the effect follows it, e.g. a bone. Returns null when no
        /// prefab has that name.
        /// </summary>
        public async Task<GameObject> SpawnAsync(string effectName, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var effect = await JAssetManager.InstantiateAsync(effectName, position, rotation, parent, true);
            if (effect == null)
            {
                JLogger.WriteWarning("[JEffectManager] No effect:{0}", effectName);
            }
            return effect;
        }
    }
}
