// Stand-in for Addressables (UnityEngine.AddressableAssets; the package is not available here).
// There is no catalog or remote content: a key resolves as Resources.Load resolves a path (a text
// asset under Assets/, a prefab whose name is a component class, else a blank placeholder), and a
// scene key loads through SceneManager. As in Addressables, loads finish on a later frame: the
// work is posted to the main thread's SynchronizationContext (done at once when there is none).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceLocations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public enum MergeMode
        {
            None,
            Union,
        }

        class Location : IResourceLocation
        {
            public string PrimaryKey { get; set; }
        }

        /// <summary>Runs work on the main thread's frame loop, or at once when there is no loop.</summary>
        static void Later(Action work)
        {
            var context = SynchronizationContext.Current;
            if (context != null)
                context.Post(_ => work(), null);
            else
                work();
        }

        static UnityEngine.Object Resolve(object key, Type type)
        {
            return Resources.Load(key?.ToString() ?? "", type);
        }

        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var operation = new ResourceOperation();
            // Resources works in engine objects; a wider TObject (object) asks for any asset.
            Type type = typeof(UnityEngine.Object).IsAssignableFrom(typeof(TObject)) ? typeof(TObject) : typeof(UnityEngine.Object);
            Later(() =>
            {
                UnityEngine.Object asset = Resolve(key, type);
                if (asset is TObject)
                    operation.Complete(asset);
                else
                    operation.Complete(null, $"Addressables: no asset of type {typeof(TObject).Name} for key '{key}'");
            });
            return new AsyncOperationHandle<TObject>(operation);
        }

        /// <summary>Loads the scene named by key in place of the open scenes.</summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key)
        {
            var operation = new ResourceOperation();
            string name = key?.ToString() ?? "";
            Later(() =>
            {
                AsyncOperation load = SceneManager.LoadSceneAsync(name);
                load.completed += _ => operation.Complete(new SceneInstance(SceneManager.GetSceneByName(name)));
            });
            return new AsyncOperationHandle<SceneInstance>(operation);
        }

        /// <summary>The handle stops being valid; loaded objects already in the scene stay.</summary>
        public static void Release(AsyncOperationHandle handle)
        {
            if (!handle.IsValid())
                throw new InvalidOperationException("Addressables.Release: the handle is not valid (already released?)");
            handle.m_Operation.Released = true;
        }

        /// <summary>
        /// Everything is local, so there is nothing to download: the operation succeeds on the next
        /// frame. With autoReleaseHandle the handle is released once its listeners have run.
        /// </summary>
        public static AsyncOperationHandle DownloadDependenciesAsync(IEnumerable keys, MergeMode mode, bool autoReleaseHandle)
        {
            var operation = new ResourceOperation();
            Later(() =>
            {
                operation.Complete(null);
                if (autoReleaseHandle)
                    operation.Released = true;
            });
            return new AsyncOperationHandle(operation);
        }

        /// <summary>
        /// The locations of key: one when key resolves to an asset, none otherwise. The lookup
        /// needs no loading, so the handle is done on return and Result can be read at once.
        /// </summary>
        public static AsyncOperationHandle<IList<IResourceLocation>> LoadResourceLocationsAsync(object key)
        {
            var operation = new ResourceOperation();
            IList<IResourceLocation> locations = new List<IResourceLocation>();
            if (Resolve(key, typeof(UnityEngine.Object)) != null)
                locations.Add(new Location { PrimaryKey = key.ToString() });
            operation.Complete(locations);
            return new AsyncOperationHandle<IList<IResourceLocation>>(operation);
        }
    }
}
