/*
 * Engine self-tests that report through the log rather than by throwing. JTestAssert writes an
 * error line on failure and lets execution go on. TestJEngine starts TestRunAll from Awake; that
 * awaits the serialization group, which currently awaits only
 * TestSerialization_LoadServerPrefabs2. The other methods exercise asset loading and
 * JFastSerialization round trips of net data, plain GameObjects, entities and Addressable prefabs,
 * plus saving to and loading from files, and log what comes back so results are judged from the
 * log.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Tests
{
    /// <summary>
    /// Each check logs its message through JLogger.WriteError on failure and never throws, so later
    /// checks still run.
    /// </summary>
    public static class JTestAssert
    {
        public static void IsNotNull(object obj, string message = "")
        {
            if (null == obj) 
                JLogger.WriteError("[Assert] [NotNull]{0}", message);
        }
        
        public static void IsNull(object obj, string message = "")
        {
            if (null != obj) 
                JLogger.WriteError("[Assert] [IsNull]{0}", message);
        }

        public static void AreEqual(object expected, object actual, string message = "")
        {
            // Uses static object.Equals: two nulls are equal, and boxed values compare by type and
            // value, so AreEqual(10, 10) passes but AreEqual(10, 10L) fails.
            if (!Equals(expected, actual)) 
                JLogger.WriteError("[Assert] [AreEqual]{0}", message);
        }

        public static void AreNotEqual(object expected, object actual, string message = "")
        {
            if (Equals(expected, actual)) 
                JLogger.WriteError("[Assert] [AreNotEqual]{0}", message);
        }

    }

    public class TestJEngine : JObject
    {
        /// <summary>
        /// Mixes fields, an auto-property, an array, a list, a dictionary and a nested object so
        /// one round trip covers each member kind; _data2 carries JNonSerialized.
        /// </summary>
        public class TestNetData : JNetData
        {
            public int      _data1;

            [JNonSerialized]
            public string   _data2 = "";

            public string   _data4 { get; set; } = "";

            public string[] _data3;
            public string   _data5;

            public List<TestNestedNetData> NestedNetData1 { get; set; }

            public Dictionary<string, TestNestedNetData> NestedNetData2 { get; set; }

            public TestNestedNetData _data6; 
        }

        public class TestNestedNetData : JNetData
        {
            public string   Prop1   { get; set; } = "";
            public int      _data1;

            [JNonSerialized]
            public string   _data2 = "";
        }

        public class TestSerializationActor : JEntity
        {
            public int  _data1 = 10;
        }

        public override void Awake()
        {
            base.Awake();

            // TestRunAll is async void, so Awake returns at its first await and the tests finish
            // on later continuations.
            TestRunAll();
        }

        public async void TestRunAll()
        {
            JLogger.Write("#########################################################################################");
            JLogger.Write("[TestJEngine]Start");

            await TestRunAll_Serialization();

            JLogger.Write("[TestJEngine]End");
            JLogger.Write("#########################################################################################");
        }

        /// <summary>
        /// The synchronous load runs first, then each async load is awaited in turn.
        /// </summary>
        public async Task TestRunAll_Assets()
        {
            JLogger.Write("[TestAsset]Start");
            JLogger.Write("------------------------------------------------------------------------------------");
            
            LoadUnityAsset();
            await LoadAddressableAssetAsync();
            await LoadTextAsync();

            JLogger.Write("[TestAsset]End");
            JLogger.Write("------------------------------------------------------------------------------------");
        }

        public void LoadUnityAsset()
        {
            JLogger.Write("[TestAsset]LoadUnityAsset");

            // Loads the same resource path via the explicit UnityResources type and via the
            // overload without a type.
            JTestAssert.IsNotNull( JAssetManager.Load<Texture2D>(eAssetType.UnityResources, "Test/TestImage"));
            JTestAssert.IsNotNull( JAssetManager.Load<Texture2D>("Test/TestImage"));
        }

        public async Task LoadAddressableAssetAsync()
        {
            JLogger.Write("[TestAsset]LoadAddressableAsset-Texture2D");
            JTestAssert.IsNotNull(await JAssetManager.LoadAsync<Texture2D>(eAssetType.AddressableAsset, "TestImage"));
            
            JLogger.Write("[TestAsset]LoadAddressableAsset-Prefabs");
            JTestAssert.IsNotNull(await JAssetManager.InstantiateAsync(eAssetType.AddressableAsset, "TestCube"));
        }

        public async Task LoadTextAsync()
        {
            JLogger.Write("[TestAsset]LoadTextAsync-LoadTextAsync");
            // The loaded text itself is logged, so an empty or failed load shows as a bare prefix.
            JLogger.Write("[Message]" + await JAssetManager.LoadAsync<string>(eAssetType.Text, "Data/Test/TestText.txt"));
        }

        public async Task TestRunAll_Serialization()
        {
            JLogger.Write("[Serialization]Start");
            JLogger.Write("------------------------------------------------------------------------------------");
            
            await TestSerialization_LoadServerPrefabs2();

            JLogger.Write("[Serialization]End");
            JLogger.Write("------------------------------------------------------------------------------------");
        }

        public void TestSerialization_NetData()
        {
            JLogger.Write("[Serialization]NetData");

            var netData = new TestNetData();
            netData._data1 = 10;
            netData._data2 = "aaaa";
            netData._data4 = "bbbb";
            netData._data3 = new string[2]{"dddd", "eeee"};
            netData.NestedNetData1 = new List<TestNestedNetData>();
            var netNestedData1 = new TestNestedNetData();
            netNestedData1.Prop1 = "cccc";
            netData.NestedNetData1.Add(netNestedData1);
            netData.NestedNetData2 = new Dictionary<string, TestNestedNetData>();
            // The same nested object goes into both the list and the dictionary, so both lines of
            // the second log should show "cccc".
            netData.NestedNetData2["ss"] = netNestedData1;


            var memory = JFastSerialization.SerializeToMemory(netData);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded = JFastSerialization.DeserializeFromMemory<TestNetData>(memory);
            // Labels differ from field names: D2 shows _data2, D3 shows _data4 and D4 shows
            // _data3[1]; expected values after a full round trip are 10 and "eeee", with D2
            // showing whether the JNonSerialized field kept "aaaa".
            JLogger.Write("[Deserialization] [NetData]D1={0},D2={1},D3={2},D4={3}", loaded._data1, loaded._data2, loaded._data4, loaded._data3[1]);
            JLogger.Write("[Deserialization] [NetData]D1={0},D2={1}", loaded.NestedNetData1[0].Prop1, loaded.NestedNetData2["ss"].Prop1);
        }

        public void TestSerialization_NormalGameObject()
        {
            JLogger.Write("[Serialization]NormalGameObject");

            GameObject inst = new GameObject("NormalGameObject");
            var comp1 = inst.AddComponent<TestSerializationComponent>();
            // Set away from the default 10, so reading 3 after the round trip shows the value was
            // written and read.
            comp1._data1 = 3;

            var memory = JFastSerialization.SerializeToMemory(inst);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded      = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var compLoaded  = loaded.GetComponent<TestSerializationComponent>();
            JLogger.Write("[Serialization] [NormalGameObject]" + compLoaded._data1);
        }

        public void TestSerialization_JActor()
        {
            JLogger.Write("[Serialization]JEntity");

            GameObject inst = new GameObject("JEntity");
            inst.AddComponent<JEntity>();
            var comp1 = inst.AddComponent<TestSerializationEntityComponent>();
            var comp2 = inst.AddComponent<TestSerializationComponent>();

            // Creates the test entity into comp1._testEntity through the ref argument, giving the
            // entity component a reference to serialize.
            JEntity.NewDefaultEntity<TestEntity>(ref comp1._testEntity, comp1);

            comp1._data1 = 6;
            // Both components get values that differ from the default 10; only the entity
            // component's 6 is logged.
            comp2._data1 = 4;

            var memory = JFastSerialization.SerializeToMemory(inst);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded      = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var loadedActor = loaded.GetComponent<JEntity>();
            var lodadedComp = loadedActor.GetComponent<TestSerializationEntityComponent>();
            var lodadedComp2 = loadedActor.GetComponent<TestSerializationComponent>();
            JLogger.Write("[Serialization] [JEntity]" + lodadedComp._data1);
        }

        public void TestSerialization_GameInstance()
        {
            JLogger.Write("[Serialization]GameInstance");
            
            GameObject obj = new GameObject("JGameInstance");
            obj.AddComponent<JAppInstance>();

            // No value is logged; the test only shows whether a JAppInstance object survives
            // serialize and deserialize.
            var memory = JFastSerialization.SerializeToMemory(obj);
            var incomingGameObj = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var incoming        = incomingGameObj.GetComponent<JAppInstance>();
        }

        public async Task TestSerialization_Prefabs()
        {
            JLogger.Write("[Serialization]Prefabs");

            string asset_name   = "TestSerializationActor";
            // This overload yields the JEntity directly, unlike Prefabs2, which instantiates a
            // GameObject and fetches the entity.
            var actor = await JAssetManager.InstantiateAsync<JEntity>(eAssetType.AddressableAsset, asset_name);
            actor.GetComponent<TestSerializationEntityComponent>()._data1 = 3;
            actor.Name = "Prefabs(Actor)";
            actor.EntityTransform.Position = new Vector3(1, 0, 0);

            // Create method and asset name are set together before serializing, so the stored form
            // records the asset name with the ActorAsset method.
            actor.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
            actor.AssetName = asset_name;

            var memory = JFastSerialization.SerializeToMemory(actor.gameObject);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded      = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var loadedActor = loaded.GetComponent<JEntity>();
            var lodadedComp = loadedActor.GetComponent<TestSerializationEntityComponent>();
            JLogger.Write("[Serialization] [Prefabs]" + lodadedComp._data1);
        }

        public async Task TestSerialization_Prefabs2()
        {
            JLogger.Write("[Serialization]Prefabs2");

            string asset_name   = "TestSerializationActor";
            var actorObj        = await JAssetManager.InstantiateAsync<GameObject>(eAssetType.AddressableAsset, asset_name);
            var actor           = actorObj.GetComponent<JEntity>();
            // 33 differs from both the default and the Prefabs test's 3, so the log shows which
            // value came back.
            actor.GetComponent<TestSerializationEntityComponent>()._data1 = 33;
            actor.Name = "Prefabs(GameObject)";
            actor.EntityTransform.Position = new Vector3(1, 0, 0);

            actor.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
            actor.AssetName = asset_name;

            var memory = JFastSerialization.SerializeToMemory(actorObj);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded      = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var loadedActor = loaded.GetComponent<JEntity>();
            var lodadedComp = loadedActor.GetComponent<TestSerializationEntityComponent>();
            JLogger.Write("[Serialization] [Prefabs2]" + lodadedComp._data1);
        }

        public async Task TestSerialization_HierPrefabs()
        {
            JLogger.Write("[Serialization]HierPrefabs");

            string asset_name   = "TestSerializationHierActor";
            var actorObj        = await JAssetManager.InstantiateAsync<GameObject>(eAssetType.AddressableAsset, asset_name);
            var actor           = actorObj.GetComponent<JEntity>();
            actor.GetComponent<TestSerializationEntityComponent>()._data1 = 33;
            actor.Name = "HierPrefabs(GameObject)";
            actor.EntityTransform.Position = new Vector3(1, 0, 0);

            actor.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
            actor.AssetName = asset_name;

            var memory = JFastSerialization.SerializeToMemory(actorObj);
            JLogger.Write("[Serialization] [Memory]" + memory.Length);

            var loaded      = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
            var loadedActor = loaded.GetComponent<JEntity>();
            var lodadedComp = loadedActor.GetComponent<TestSerializationEntityComponent>();
            JLogger.Write("[Serialization] [HierPrefabs]" + lodadedComp._data1);

            // After the in-memory round trip, the live prefab instance is also written to a file;
            // this path differs from the one LoadServerPrefabs reads.
            await JFastSerialization.SaveToFileAsync("Data/Test/TestJSerialization_UnityFile.bin", actorObj);
        }

        public async Task TestSerialization_LoadServerPrefabs()
        {
            JLogger.Write("[Serialization]LoadServerPrefabs");

            // Reads a file written elsewhere and logs the entity component's value from it.
            var loaded      = await JFastSerialization.LoadFromFileAsync<GameObject>("Data/Test/TestJSerialization_ServerUnityFile.bin");
            var loadedActor = loaded.GetComponent<JEntity>();
            var lodadedComp = loadedActor.GetComponent<TestSerializationEntityComponent>();
            JLogger.Write("[Serialization] [LoadServerPrefabs]" + lodadedComp._data1);
        }

        public async Task TestSerialization_LoadServerPrefabs2()
        {
            JLogger.Write("[Serialization]LoadServerPrefabs");

            // Loads a .jbn file and fetches its JEntity; nothing is logged, so a null entity is
            // not reported here.
            var loaded      = await JFastSerialization.LoadFromFileAsync<GameObject>("Assets/JOne/Data/2. Avatars/Samurai.jbn");
            var loadedActor = loaded.GetComponent<JEntity>();
        }
    }
}
