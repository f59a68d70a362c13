// Scene of the common game layer's self-test (see Scenes.cs).
using UnityEngine;
using Zensator;
using Zensator.Game;

namespace Start
{
    public static partial class Scenes
    {
        // The common game layer's self-test: beside the generic game client (JGameClientRoot, which the avatars' renderers
        // and controllers look up), TestGameDataInfoManager loads the tables, TestGameAssetManager loads the monster
        // 22000002 and TestGameFramework loads the server prefab Samurai.jbn, each on Awake; the host then runs their
        // other checks one after another, as they would be run from the editor.
        static Component GameTest(StartOptions options)
        {
            // Assets named without a type come from Resources.
            JAssetManager.DefaultAssetType = Zensator.eAssetType.UnityResources;
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            CreateRoot<JGameClientRoot>("GameClient", root => root.ClientSetting.CanvasRoot = canvas);
            var data = CreateRoot<TestGameDataInfoManager>("TestGameDataInfoManager", null);
            var assets = CreateRoot<TestGameAssetManager>("TestGameAssetManager", null);
            var framework = CreateRoot<TestGameFramework>("TestGameFramework", null);
            Host(async host =>
            {
                await host.Frames(30);
                assets.LoadUnityAsset();
                await assets.LoadAddressableAssetAsync();
                await assets.LoadTextAsync();
                // It also outlasts the monster loaded on Awake, which is destroyed 3 seconds after it is loaded.
                await assets.LoadPlayerAsync(22000001);
                framework.TestSerialization_NetData();
                framework.TestSerialization_NormalGameObject();
                framework.TestSerialization_JActor();
                framework.TestSerialization_GameInstance();
                // TestSerialization_Prefabs, _Prefabs2 and _HierPrefabs instantiate the editor's test prefabs
                // (TestSerializationActor, TestSerializationHierActor), which are not in the repository.
                Log("[GameTest] skipped TestSerialization_Prefabs, _Prefabs2, _HierPrefabs: their prefabs are not in the repository");
                await framework.TestSerialization_LoadServerPrefabs();
                await host.Frames(1);
            });
            return data;
        }
    }
}
