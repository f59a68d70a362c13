/*
 * Wraps one named asset and loads it from the source its asset type selects: Unity Resources,
 * Addressables, raw bytes or text read through JFile, or objects deserialized by
 * JFastSerialization. Load and LoadAsync store the loaded object on the instance, or the operation
 * handle for Addressables. IsLoaded, Instantiate, InstantiateAsync, GetLoadProgress and Release
 * read that stored state later, so a load must come before instantiation. Loads whose T can hold a
 * GameObject raise an asset-loaded event through JEventHandler. Static helpers check Addressable
 * locations and track a single shared dependency download.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

/// <summary>
/// Text, Json and Xml share one branch in both load methods and are all read as plain text, so they
/// differ only as labels.
/// </summary>
public enum eAssetType
{
    Addressable,
    UnityResources,
    RawBinary,
    Text,
    Json,
    Xml,
    JBinary,
}

namespace Zensator
{
    public class JAsset
    {
        private eAssetType _assetType = eAssetType.UnityResources;
        private string _assetName = null;

        /// <summary>
        /// Holds the loaded object for non-Addressable sources; IsLoaded and Instantiate test it
        /// for null.
        /// </summary>
        private object _implAsset = null;

        /// <summary>
        /// Set only by the Addressable branch of LoadAsync and read by progress, instantiation and
        /// Release.
        /// </summary>
        private AsyncOperationHandle _addressable_handle;
        /// <summary>
        /// Static, so every instance shares one download operation; each DownloadAllAssets call
        /// replaces it and GetDownloadPercent reports only the latest.
        /// </summary>
        static AsyncOperationHandle _download_handler;

        public string AssetName { get => _assetName; }
        public eAssetType AssetType { get => _assetType; }
        public bool IsLoaded
        {
            get
            {
                // For Addressables this checks only that the handle is valid and done, not its
                // status; other sources count as loaded once a non-null object is stored, so a
                // null load result makes the managers load again next time.
                if (_assetType == eAssetType.AddressableAsset)
                    return _addressable_handle.IsValid() && _addressable_handle.IsDone;

                return _implAsset != null;
            }
        }
        public JAsset(eAssetType asset_type, string asset_name)
        {
            _assetName = asset_name;
            _assetType = asset_type;
        }
        /// <summary>
        /// Synchronous load; the Addressable type throws here and must use LoadAsync. The byte and
        /// text branches pass through Convert.ChangeType, so T is expected to be byte[] or string
        /// respectively.
        /// </summary>
        public T Load<T>()
        {
            T asset = default(T);

            if (_assetType == eAssetType.UnityResources)
            {
                // Resources.Load gives null when nothing exists at the path, and the cast then
                // yields null.
                _implAsset = Resources.Load(_assetName, typeof(T));
                asset = (T)_implAsset;
            }
            else if (_assetType == eAssetType.AddressableAsset)
                throw new System.Exception("[JAsset.Load] Not Available AddressableAsset");
            else if (_assetType == eAssetType.RawBinary)
            {
                byte[] data = JFile.ReadAllBytes(_assetName);
                asset = (T)Convert.ChangeType(data, typeof(T));
            }
            else if (_assetType == eAssetType.Text || _assetType == eAssetType.Json || _assetType == eAssetType.Xml)
            {
                var data = JFile.ReadAllText(_assetName);
                asset = (T)Convert.ChangeType(data, typeof(T));
            }
            else if (_assetType == eAssetType.JBinary)
            {
                // The asynchronous deserializer is waited on through Result, which blocks the
                // caller until the file is read.
                var _new_task = JFastSerialization.LoadFromFileAsync(_assetName, null, typeof(T));
                _implAsset = _new_task.Result;
                // IsAssignableFrom(GameObject) is true for T of GameObject, Object or object, so a
                // deserialized prefab is deactivated before it is returned; Instantiate
                // reactivates its copies.
                if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                    (_implAsset as GameObject).SetActive(false);
                asset = (T)Convert.ChangeType(_implAsset, typeof(T));
            }

            // The same type test decides whether the loaded event fires, and it fires even when
            // asset is null.
            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                JEventHandler.ExecuteEvent(JEvents.OnGameObjectAssetLoaded, asset);

            return asset;
        }
        /// <summary>
        /// Mirrors Load but awaits each source and supports Addressables. An Addressable failure is
        /// logged and returns default(T) without firing the loaded event, while the stored handle
        /// still lets Release free it.
        /// </summary>
        public async Task<T> LoadAsync<T>()
        {
            T asset = default(T);
            if (_assetType == eAssetType.UnityResources)
            {
                var op = Resources.LoadAsync(_assetName, typeof(T));
                _implAsset = await op;
                asset = (T)_implAsset;
            }
            else if (_assetType == eAssetType.AddressableAsset)
            {
                try
                {
                    var handle = Addressables.LoadAssetAsync<T>(_assetName);
                    // Stored before awaiting so GetLoadProgress can report progress while the load
                    // is running.
                    _addressable_handle = handle;
                    await handle.Task;
                    asset = handle.Result;
                }
                catch (System.Exception e) { JLogger.WriteError($"[JAsset][{_assetName}]{e.Message}"); return asset; }
            }
            else if (_assetType == eAssetType.RawBinary)
            {
                var _new_task = JFile.ReadAllBytesAsync(_assetName, true);
                _implAsset = await _new_task;
                asset = (T)Convert.ChangeType(_implAsset, typeof(T));
            }
            else if (_assetType == eAssetType.Text || _assetType == eAssetType.Json || _assetType == eAssetType.Xml)
            {
                var _new_task = JFile.ReadAllTextAsync(_assetName, true);
                _implAsset = await _new_task;
                asset = (T)Convert.ChangeType(_implAsset, typeof(T));
            }
            else if (_assetType == eAssetType.JBinary)
            {
                var _new_task = JFastSerialization.LoadFromFileAsync(_assetName, null, typeof(T));
                _implAsset = await _new_task;
                if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                    (_implAsset as GameObject).SetActive(false);
                asset = (T)Convert.ChangeType(_implAsset, typeof(T));
            }

            if (typeof(T).IsAssignableFrom(typeof(GameObject)))
                JEventHandler.ExecuteEvent("OnGameObjectAssetLoaded", asset);

            return asset;
        }
        /// <summary>
        /// Only Addressable loads report progress; every other type returns 0 even after loading,
        /// and IsLoadDone likewise returns false for them.
        /// </summary>
        public float GetLoadProgress()
        {
            if (AssetType == eAssetType.AddressableAsset)
                return _addressable_handle.IsDone ? 1 : _addressable_handle.PercentComplete;

            return 0;
        }
        public bool IsLoadDone()
        {
            if (AssetType == eAssetType.AddressableAsset)
                return _addressable_handle.IsDone;

            return false;
        }

        /// <summary>
        /// Frees only the Addressable handle and leaves _implAsset as it is.
        /// </summary>
        public void Release()
        {
            if (_addressable_handle.IsValid())
                Addressables.Release(_addressable_handle);
        }

        /// <summary>
        /// Blocks the calling thread until the location lookup finishes; a key with no locations
        /// gives false, and the lookup handle is released before returning.
        /// </summary>
        public static bool AddressableResourceExists(object key)
        {
            // Blocks until the location lookup completes.
            var handle = Addressables.LoadResourceLocationsAsync(key);
            var locations = handle.WaitForCompletion();
            bool exists = locations != null && locations.Count > 0;
            Addressables.Release(handle);
            return exists;
        }
        /// <summary>
        /// Needs a prior load that set _implAsset; the GameObject cast throws if the stored object
        /// is of another type.
        /// </summary>
        public GameObject Instantiate(Vector3 pos, Quaternion rot, Transform parent = null)
        {
            if (_implAsset == null)
                return null;

            if (AssetType == eAssetType.UnityResources)
                return GameObject.Instantiate((GameObject)_implAsset, pos, rot, parent);
            else if (AssetType == eAssetType.AddressableAsset)
                throw new System.Exception($"[JAsset.Instantiate] Not Available AddressableAsset (Sync)");
            else if (AssetType == eAssetType.JBinary)
            {
                // Copies are activated because the loaded template was deactivated during loading.
                var _obj = GameObject.Instantiate((GameObject)_implAsset, pos, rot, parent);
                if (_obj != null) _obj.SetActive(true);
                return _obj;
            }

            return null;
        }
        /// <summary>
        /// Only the Addressable branch differs from Instantiate, cloning the handle's result; an
        /// exception in any branch is logged and becomes null, and other types return a completed
        /// null.
        /// </summary>
        public async Task<GameObject> InstantiateAsync(Vector3 pos, Quaternion rot, Transform parent = null)
        {
            try
            {
                if (AssetType == eAssetType.UnityResources)
                    return Instantiate(pos, rot, parent);
                else if (AssetType == eAssetType.AddressableAsset)
                    return GameObject.Instantiate(_addressable_handle.Result as UnityEngine.Object, pos, rot, parent) as UnityEngine.GameObject;
                else if (AssetType == eAssetType.JBinary)
                    return Instantiate(pos, rot, parent);
            }
            catch (System.Exception e) { JLogger.WriteError($"[JAsset][{_assetName}]{e.Message}"); return null; }

            return await Task.FromResult<GameObject>(null);
        }
        public static void DownloadAllAssets(System.Collections.Generic.List<string> keys, System.Action OnCompleted)
        {
            // Union merge downloads the dependencies of any listed key, and the final true
            // argument asks Addressables to release the handle automatically on completion.
            _download_handler = Addressables.DownloadDependenciesAsync(keys, Addressables.MergeMode.Union, true);
            // OnCompleted runs whenever the operation completes, whether it succeeded or failed.
            _download_handler.Completed += (_r) => { OnCompleted.Invoke(); };  
        }
        public static float GetDownloadPercent()
        {
            // Reports 1 once finished; otherwise it reports the handle's fraction between 0 and 1.
            if (_download_handler.IsDone)
                return 1;
            return _download_handler.PercentComplete;
        }
    }
}
