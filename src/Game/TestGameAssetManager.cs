/*
 * Runs asset-loading smoke tests when the object awakes. It loads game data info, then loads one
 * monster by key, asserts that it is non-null, keeps it three seconds and destroys it. The other
 * methods use the same log, load and assert steps for textures, addressable prefabs, text and
 * players.
 */
using Zensator.Tests;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class TestGameAssetManager : JObject
    {
        public override void Awake()
        {
            base.Awake();
            // The task is handed to WrapErrors rather than awaited, so Awake returns before the
            // tests finish.
            TestRunAll_Assets().WrapErrors();
        }
        public async Task TestRunAll_Assets()
        {
            JLogger.Write("[TestAsset]Start");
            JLogger.Write("------------------------------------------------------------------------------------");
            // Game data info is loaded before any load by key.
            JGameDataInfoManager.LoadAll();
            await LoadMonsterAsync(22000002);

            JLogger.Write("[TestAsset]End");
            JLogger.Write("------------------------------------------------------------------------------------");
        }
        public void LoadUnityAsset()
        {
            JLogger.Write("[TestAsset]" + nameof(LoadUnityAsset));
            var resource = JAssetManager.Load<Texture2D>(eAssetType.UnityResources, "Test/TestImage");
            JTestAssert.IsNotNull(resource);
            // The second load leaves out the asset type and checks that the overload that takes
            // only a path also returns a non-null texture.
            JTestAssert.IsNotNull(JAssetManager.Load<Texture2D>("Test/TestImage"));
        }

        public async Task LoadAddressableAssetAsync()
        {
            JLogger.Write("[TestAsset]LoadAddressableAsset-Texture2D");
            JTestAssert.IsNotNull(await JAssetManager.LoadAsync<Texture2D>(eAssetType.AddressableAsset,
                "TestImage"));

            JLogger.Write("[TestAsset]LoadAddressableAsset-Prefabs");
            JTestAssert.IsNotNull(await JAssetManager.InstantiateAsync(eAssetType.AddressableAsset,
                "TestCube"));
        }
        public async Task LoadTextAsync()
        {
            JLogger.Write("[TestAsset]LoadTextAsync-LoadTextAsync");
            JLogger.Write("[Message]" + await JAssetManager.LoadAsync<string>(eAssetType.Text, "Data/Test/TestText.txt"));
        }

        public async Task LoadMonsterAsync(int avatarKey)
        {
            JLogger.Write("[Test][GameAsset]LoadMonster");
            var avatar = await JGameAssetManager.LoadMonsterAsync(avatarKey, Vector3.zero, 0);
            JTestAssert.IsNotNull(avatar);

            // Destroy runs three seconds after the null check passes, so a null avatar is caught
            // by the assert before this point.
            await Task.Delay(3000);
            avatar.Destroy();
        }
        public async Task LoadPlayerAsync(int avatarKey)
        {
            JLogger.Write("[Test][GameAsset]" + nameof(LoadPlayerAsync));
            // Players load with the Fighter weapon type at the origin and are destroyed three
            // seconds later, the same way as monsters.
            var avatar = await JGameAssetManager.LoadPlayerAsync(avatarKey, eWeaponType.Fighter, Vector3.zero, 0);
            JTestAssert.IsNotNull(avatar);
            await Task.Delay(3000);
            avatar.Destroy();
        }
    }
}
