/*
 * Serialization tests for JFastSerialization, started from Awake. Each test builds an object or
 * GameObject, sets marker values and round-trips it through memory or a file. It then logs a field
 * of the result, so the log shows whether the value survived. The Awake entry runs only
 * TestSerialization_LoadServerPrefabs2 between its start and end markers, and the other tests are
 * not called from it. The nested classes are the data and entity types these tests serialize.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
	public class TestGameFramework : JObject
	{
		public override void Awake()
		{
			base.Awake();
			TestRunAll_Serialization().WrapErrors();
		}

		public async Task TestRunAll_Serialization()
		{
			JLogger.Write("[Serialization]Start");
			JLogger.Write("------------------------------------------------------------------------------------");

			await TestSerialization_LoadServerPrefabs2();

			JLogger.Write("[Serialization]End");
			JLogger.Write("------------------------------------------------------------------------------------");

		}

		/// <summary>
		/// Mixes plain fields, properties, an array, a list and a dictionary of nested data, so one
		/// round trip covers each shape.
		/// </summary>
		public class TestNetData : JNetData
		{
			public int _data1;

			/// <summary>
			/// The D2 log value shows whether this JNonSerialized field came back as "aaaa" or as
			/// its empty default.
			/// </summary>
			[JNonSerialized]
			public string _data2 = "";

			public string _data4 { get; set; } = "";

			public string[] _data3;

			public List<TestNestedNetData> NestedNetData1 { get; set; }
			public Dictionary<string, TestNestedNetData> NestedNetData2 { get; set; }

			public string _data5;
			public TestNestedNetData _data6;
		}

		public class TestNestedNetData : JNetData
		{
			public string Prop1 { get; set; } = "";

			public int _data1;
	
			[JNonSerialized]
			public string _data2 = "";
		}

		public class TestSerializationActor : JEntity
		{
			public int _data1 = 10;
		}

		public void TestSerialization_NetData()
		{
			JLogger.Write("[Serialization]NetData");

			TestNetData NetData = new TestNetData();
			NetData._data1 = 10;
			NetData._data2 = "aaaa";
			NetData._data3 = new string[]{"dddd", "eeee"};
			NetData._data4 = "bbbb";
			NetData.NestedNetData1 = new();
			// The same nested object goes into both the list and the dictionary under key "ss", so
			// both reads in the second log expect Prop1 "cccc".
			TestNestedNetData d = new();
			d.Prop1 = "cccc";
			NetData.NestedNetData1.Add(d);
			NetData.NestedNetData2 = new();
			NetData.NestedNetData2["ss"] = d;

			byte[] memory = JFastSerialization.SerializeToMemory(NetData);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			TestNetData des = JFastSerialization.DeserializeFromMemory<TestNetData>(memory);
			// Arguments are _data1, _data2, _data4, _data3[1], so a full round trip prints 10, the
			// _data2 result, "bbbb" and "eeee" in that order.
			JLogger.Write("[Deserialization] [NetData]D1={0},D2={1},D3={2},D4={3}", des._data1, des._data2, des._data4, des._data3[1]);
			JLogger.Write("[Deserialization] [NetData]D1={0},D2={1}", des.NestedNetData1[0].Prop1, des.NestedNetData2["ss"].Prop1);
		}


		public void TestSerialization_NormalGameObject()
		{
			JLogger.Write("[Serialization]NormalGameObject");

			GameObject go = new GameObject("NormalGameObject");
			TestSerializationComponent com = go.AddComponent<TestSerializationComponent>();
			// 3 is the marker the final log line reads back from the deserialized copy.
			com._data1 = 3;

			byte[] memory = JFastSerialization.SerializeToMemory(go);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com = des.GetComponent<TestSerializationComponent>();
			JLogger.Write("[Serialization] [NormalGameObject]" + des_com._data1);
		}

		public void TestSerialization_JActor()
		{
			JLogger.Write("[Serialization]JEntity");

			GameObject go = new GameObject("JEntity");
			go.AddComponent<JEntity>();
			TestSerializationEntityComponent com = go.AddComponent<TestSerializationEntityComponent>();

			TestSerializationComponent com2 = go.AddComponent<TestSerializationComponent>();

			JEntity.NewDefaultEntity<TestEntity>(ref com._testEntity, com);

			// The distinct markers 6 and 4 tell the two components apart after deserialization;
			// only the first is logged.
			com._data1 = 6;
			com2._data1 = 4;

			byte[] memory = JFastSerialization.SerializeToMemory(go);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com0 = des.GetComponent<JEntity>();
			// The components are fetched through the deserialized JEntity, which sits on the same
			// GameObject.
			TestSerializationEntityComponent des_com = des_com0.GetComponent<TestSerializationEntityComponent>();
			TestSerializationComponent des_com2 = des_com0.GetComponent<TestSerializationComponent>();

			JLogger.Write("[Serialization] [JEntity]" + des_com._data1);
		}

		public void TestSerialization_GameInstance()
		{
			JLogger.Write("[Serialization]GameInstance");

			GameObject go = new GameObject("JGameInstance");
			go.AddComponent<JAppInstance>();

			// Round-trips a GameObject carrying JAppInstance and logs nothing, so only a thrown
			// exception marks failure.
			byte[] memory = JFastSerialization.SerializeToMemory(go);
			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com = des.GetComponent<JAppInstance>();
		}

		public async Task TestSerialization_Prefabs()
		{
			JLogger.Write("[Serialization]Prefabs");

			string asset_name = "TestSerializationActor";
			// Asks for JEntity directly, unlike Prefabs2, which asks for the GameObject and then
			// finds the JEntity.
			var e0 = await JAssetManager.InstantiateAsync<JEntity>(eAssetType.AddressableAsset, asset_name);
			TestSerializationEntityComponent com = e0.GetComponent<TestSerializationEntityComponent>();
			com._data1 = 3;
			e0.Name = "Prefabs(Actor)";
			e0.EntityTransform.Position = new Vector3(1, 0, 0);
			e0.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
			// AssetName is set to the same name the entity was instantiated from.
			e0.AssetName = asset_name;

			byte[] memory = JFastSerialization.SerializeToMemory(e0.gameObject);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com = des.GetComponent<JEntity>().GetComponent<TestSerializationEntityComponent>();

			JLogger.Write("[Serialization] [Prefabs]" + des_com._data1);
		}

		public async Task TestSerialization_Prefabs2()
		{
			JLogger.Write("[Serialization]Prefabs2");

			string asset_name = "TestSerializationActor";
			GameObject go1 = await JAssetManager.InstantiateAsync<GameObject>(eAssetType.AddressableAsset, asset_name);
			var e0 = go1.GetComponent<JEntity>();
			TestSerializationEntityComponent com = e0.GetComponent<TestSerializationEntityComponent>();
			com._data1 = 33;
			e0.Name = "Prefabs(GameObject)";
			e0.EntityTransform.Position = new Vector3(1, 0, 0);
			e0.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
			e0.AssetName = asset_name;

			byte[] memory = JFastSerialization.SerializeToMemory(go1);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com = des.GetComponent<JEntity>().GetComponent<TestSerializationEntityComponent>();

			JLogger.Write("[Serialization] [Prefabs2]" + des_com._data1);
		}

		public async Task TestSerialization_HierPrefabs()
		{
			JLogger.Write("[Serialization]HierPrefabs");

			string asset_name = "TestSerializationHierActor";
			GameObject go1 = await JAssetManager.InstantiateAsync<GameObject>(eAssetType.AddressableAsset, asset_name);
			var e0 = go1.GetComponent<JEntity>();
			TestSerializationEntityComponent com = e0.GetComponent<TestSerializationEntityComponent>();
			// 33 is the marker logged after the memory round trip. The same GameObject is then
			// also saved to a file under Data/Test.
			com._data1 = 33;
			e0.Name = "HierPrefabs(GameObject)";
			e0.EntityTransform.Position = new Vector3(1, 0, 0);
			e0.SerializeCreateMethod = eSerializeCreateMethod.ActorAsset;
			e0.AssetName = asset_name;

			byte[] memory = JFastSerialization.SerializeToMemory(go1);
			JLogger.Write("[Serialization] [Memory]" + memory.Length);

			GameObject des = JFastSerialization.DeserializeFromMemory<GameObject>(memory);
			var des_com = des.GetComponent<JEntity>().GetComponent<TestSerializationEntityComponent>();

			JLogger.Write("[Serialization] [HierPrefabs]" + des_com._data1);

			await JFastSerialization.SaveToFileAsync("Data/Test/TestJSerialization_UnityFile.bin", go1);
		}

		public async Task TestSerialization_LoadServerPrefabs()
		{
			JLogger.Write("[Serialization]LoadServerPrefabs");

			 // Reads a different file from the one HierPrefabs writes, and expects its root to
			 // carry a JEntity with TestSerializationEntityComponent.
			 GameObject des = await JFastSerialization.LoadFromFileAsync<GameObject>("Data/Test/TestJSerialization_ServerUnityFile.bin");
			var des_com = des.GetComponent<JEntity>().GetComponent<TestSerializationEntityComponent>();

			JLogger.Write("[Serialization] [LoadServerPrefabs]" + des_com._data1);
		}
		public async Task TestSerialization_LoadServerPrefabs2()
		{
			JLogger.Write("[Serialization]LoadServerPrefabs");

			// Loads a .jbn file from the project's Assets folder and logs the Guid of its JAvatar.
			// This is the test the Awake entry runs.
			GameObject des = await JFastSerialization.LoadFromFileAsync<GameObject>("Assets/JOne/Data/2. Avatars/Samurai.jbn");
			var des_com = des.GetComponent<JAvatar>();

			JLogger.Write("[Serialization] [LoadServerPrefabs]" + des_com.Guid);
		}
	}

}
