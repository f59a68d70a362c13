/*
 * Static front end over JAsset: builds wrappers from a name and asset type, optionally keeps them
 * in a shared cache keyed by name, and passes loading, instantiation and release on to them.
 * Overloads without a type use DefaultAssetType. The Instantiate family checks IsLoaded and loads
 * the asset as a GameObject only when needed, then clones it, and the typed variants fetch a
 * component from the clone. ReleaseCachingAssets releases every cached wrapper, empties the cache
 * and asks Unity to unload unused assets.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zensator
{
    public class JAssetManager
    {
        /// <summary>
        /// Used by every overload that takes no type; until it is set it holds the enum's first
        /// member, Addressable.
        /// </summary>
        public static eAssetType DefaultAssetType { get; set; }
        /// <summary>
        /// Keyed by name only, so the first cached request fixes the type: a later cached request
        /// for the same name with another type gets the earlier wrapper.
        /// </summary>
        public static IDictionary<string, JAsset> _cachingAssets = new Dictionary<string, JAsset>();
        /// <summary>
        /// Empty names give null. With caching off, every call builds a new wrapper that is not
        /// stored, so nothing loaded on it is reused. With caching on, the first call creates and
        /// stores the wrapper and later calls return it, e.g. GetAsset(Text, "a", true) followed by
        /// GetAsset(Json, "a", true) returns the Text wrapper.
        /// </summary>
        public static JAsset GetAsset(eAssetType asset_type, string assetName, bool caching = false)
        {
            if (assetName.IsEmpty())
                return null;

            JAsset res = null;
            if (caching == false || !_cachingAssets.ContainsKey(assetName))
            {
                res = new JAsset(asset_type, assetName);
                if (caching) _cachingAssets.Add(assetName, res);
            }
            else if (caching)
                res = _cachingAssets[assetName];

            return res;
        }
        public static JAsset GetAsset(string assetName, bool caching = false)
        {
            return GetAsset(DefaultAssetType, assetName, caching);
        }
        /// <summary>
        /// Runs a full load on every call, even when a cached wrapper already holds the asset.
        /// </summary>
        public static T Load<T>(eAssetType asset_type, string assetName, bool caching = false)
        {
            var new_req = GetAsset(asset_type, assetName, caching);
            if (new_req == null)
                return default(T);
            return new_req.Load<T>();
        }
        public static T Load<T>(string assetName, bool caching = false)
        {
            return Load<T>(DefaultAssetType, assetName, caching);
        }
        /// <summary>
        /// A null wrapper, which comes only from an empty name, yields default(T) without any load.
        /// </summary>
        public static async Task<T> LoadAsync<T>(eAssetType asset_type, string assetName, bool caching = false)
        {
            var asset = GetAsset(asset_type, assetName, caching);
            if(asset!=null)
                return await asset.LoadAsync<T>();

            return default(T);
        }
        public static async Task<T> LoadAsync<T>(string assetName, bool caching = false)
        {
            return await LoadAsync<T>(DefaultAssetType, assetName, caching);
        }
        /// <summary>
        /// addressable 에셋 핸들 해제
        /// </summary>
        public static void ReleaseAsset(string assetName)
        {
            GetAsset(assetName)?.Release();
        }
        /// <summary>
        /// Loader로 로드된 캐싱된 에셋들을 메모리 해제
        /// </summary>
        public static void ReleaseCachingAssets()
        {
            // Each wrapper frees its own Addressable handle before the dictionary is cleared, so
            // no handle is dropped unreleased.
            foreach (var asset in _cachingAssets.Values)
                asset.Release();
            _cachingAssets.Clear();

            // Unity runs this unload asynchronously, and the returned operation is not awaited
            // here.
            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// Icons go through DefaultAssetType with caching off, so each call loads again.
        /// </summary>
        public static async Task<Sprite> LoadIconAsync(string iconName)
        {
            if (string.IsNullOrEmpty(iconName))
                return null;
            return await LoadAsync<Sprite>($"{iconName}");
        }
        /// <summary>
        /// Returns default(T) when no clone was made; otherwise the T component on the clone's root
        /// object, which is null when the root has none.
        /// </summary>
        public static T Instantiate<T>(eAssetType asset_type, string assetName, Vector3 pos, Quaternion rot, Transform parent = null) where T: Component
        {
            var _obj = Instantiate(asset_type, assetName, pos, rot, parent);
            if (_obj == null)
                return default(T);
            return _obj.GetComponent<T>();
        }
        public static T Instantiate<T>(eAssetType asset_type, string assetName) where T : MonoBehaviour
        {
            return Instantiate<T>(asset_type, assetName, Vector3.zero, Quaternion.identity, null);
        }
        public static T Instantiate<T>(string assetName, Vector3 pos, Quaternion rot, Transform parent = null) where T : MonoBehaviour
        {
            return Instantiate<T>(DefaultAssetType, assetName, pos, rot, parent);
        }
        public static T Instantiate<T>(string assetName) where T : MonoBehaviour
        {
            return Instantiate<T>(DefaultAssetType, assetName, Vector3.zero, Quaternion.identity, null);
        }
        /// <summary>
        /// Synchronous path with an uncached wrapper, so every call loads again before cloning; for
        /// the Addressable type Load throws.
        /// </summary>
        public static GameObject Instantiate(eAssetType asset_type, string assetName, Vector3 pos, Quaternion rot, Transform parent = null)
        {
            if (string.IsNullOrEmpty(assetName))
                return null;

            var asset = GetAsset(asset_type, assetName);
            if (asset == null)
                return null;

            if (asset.IsLoaded == false)
                asset.Load<GameObject>();

            return asset.Instantiate(pos, rot, parent);
        }
        public static async Task<GameObject> InstantiateAsync(eAssetType asset_type, string assetName)
        {
            return await InstantiateAsync(asset_type, assetName, Vector3.zero, Quaternion.identity, null, false);
        }
        public static async Task<GameObject> InstantiateAsync(string assetName, Vector3 pos, Quaternion rot, Transform parent = null, bool caching = false)
        {
            return await InstantiateAsync(DefaultAssetType, assetName, pos, rot, parent, caching);
        }
        public static async Task<GameObject> InstantiateAsync(string assetName)
        {
            return await InstantiateAsync(DefaultAssetType, assetName, Vector3.zero, Quaternion.identity, null, false);
        }
        public static async Task<T> InstantiateAsync<T>(eAssetType asset_type, string assetName) where T : class
        {
            return await InstantiateAsync<T>(asset_type, assetName, Vector3.zero, Quaternion.identity, null, false);
        }
        public static async Task<T> InstantiateAsync<T>(string assetName, Vector3 pos, Quaternion rot, Transform parent = null, bool caching = false) where T : class
        {
            return await InstantiateAsync<T>(DefaultAssetType, assetName, pos, rot, parent, caching);
        }
        public static async Task<T> InstantiateAsync<T>(string assetName) where T : class
        {
            return await InstantiateAsync<T>(DefaultAssetType, assetName, Vector3.zero, Quaternion.identity, null, false);
        }
        /// <summary>
        /// Awaited counterpart of Instantiate: with caching on, a wrapper loaded earlier is reused
        /// without a second load, and every call still makes a new clone.
        /// </summary>
        public static async Task<GameObject> InstantiateAsync(eAssetType asset_type, string assetName, Vector3 pos, Quaternion rot, Transform parent = null, bool caching = false)
        {
            if (string.IsNullOrEmpty(assetName))
                return null;

            var asset = GetAsset(asset_type, assetName, caching);
            if (asset == null)
                return null;

            if (asset.IsLoaded == false)
                await asset.LoadAsync<GameObject>();

            return await asset.InstantiateAsync(pos, rot, parent);
        }
        public static async Task<T> InstantiateAsync<T>(eAssetType asset_type, string assetName, Vector3 pos, Quaternion rot, Transform parent = null, bool caching = false) where T : class
        {
            GameObject _result = await InstantiateAsync(asset_type, assetName, pos, rot, parent, caching);
            if (null == _result)
                return null;

            // A GameObject request returns the clone itself, since GetComponent cannot return the
            // GameObject.
            if (typeof(GameObject) == typeof(T))
                return _result as T;

            return _result.GetComponent<T>();
        }
        public static async Task LoadSceneAsync(string assetName)
        {
            // The Addressables scene operation is cast to IEnumerator so it can be awaited; its
            // handle is not kept, so nothing here can unload the scene later.
            await (System.Collections.IEnumerator)UnityEngine.AddressableAssets.Addressables.LoadSceneAsync(assetName);
        }
    }
}
