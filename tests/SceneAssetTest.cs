/*
 * Checks the generic scene, event, asset and camera layers in the test's own process. Starts built
 * with Scenes.Create run through Frames until the engine loop reports quitting, and only then does
 * the test read the shared scene manager and client instance. Objects made by one test stay in the
 * frame loop, so Dispose resets it before the next test. The asset tests compare against files
 * read from disk under the project's data path and against Resources.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Start;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    using eAssetType = Zensator.eAssetType;

    public class SceneAssetTest : IDisposable
    {
        /// <summary>
        /// xUnit disposes after each test; without this reset, scenes, roots and camera controllers
        /// from one test would still be live in the next.
        /// </summary>
        public void Dispose() => Frames.Reset();

        [Fact]
        public void SceneChangeStartMovesToFieldWhoseAppModeSpawnsThePawnAndSwitchesCameras()
        {
            // Running until IsQuitting means the SceneChange start has finished its scene change
            // and quit before any assertion reads the scenes.
            Scenes.Create(StartOptions.Parse(new[] { "SceneChange" }));
            Frames.RunUntil(() => EngineLoop.IsQuitting);

            var lobby = JSceneManager.Instance.FindScene("Lobby");
            var field = JSceneManager.Instance.FindScene("Field");
            Assert.False(lobby.IsActive);
            Assert.True(field.IsActive);
            Assert.Same(field, JAppInstance.ClientInstance.ActiveScene);

            // The field's app mode owns the pawn and the camera controllers: the pawn sits under
            // the scene's Pawns group, the third-person controller follows it, and the base
            // controller is switched off.
            var appMode = field.AppMode;
            Assert.Equal("Player", appMode.MyPawn.gameObject.tag);
            Assert.Same(field.GetGroupGameObject("Pawns").transform, appMode.MyPawn.transform.parent);
            Assert.IsType<JSimpleThirdPersonCameraController>(appMode.ActiveCameraController);
            Assert.True(appMode.ActiveCameraController.gameObject.activeSelf);
            Assert.False(appMode.CameraController.gameObject.activeSelf);
            Assert.Same(appMode.MyPawn.gameObject, appMode.ActiveCameraController.Character);
        }

        // A global event registered with the default autoRemove (Disable) used to stay after its object was disabled.
        [Fact]
        public void GlobalEventWithTheDefaultAutoRemoveGoesWhenItsObjectIsDisabledAndOnlyItsOwnHandler()
        {
            var first = Frames.CreateRoot<JObject>();
            var second = Frames.CreateRoot<JObject>();
            int firstCalls = 0, secondCalls = 0;
            first.RegisterGlobalEvent("OnSceneAssetTestEvent", () => firstCalls++);
            second.RegisterGlobalEvent("OnSceneAssetTestEvent", () => secondCalls++);

            // The first object is disabled to trigger the Disable auto-remove; the second stays
            // active, so its single call shows the event itself still fires.
            first.gameObject.SetActive(false);
            JEventHandler.ExecuteEvent("OnSceneAssetTestEvent");
            Assert.Equal(0, firstCalls);
            Assert.Equal(1, secondCalls);
        }

        // A scene name that no scene has used to be reported as changed.
        [Fact]
        public async Task ChangeSceneToAnUnknownSceneReportsNoChangeAndKeepsTheActiveScene()
        {
            Scenes.Create(StartOptions.Parse(new[] { "SceneChange", "--scene", "Lobby" }));
            Frames.RunUntil(() => EngineLoop.IsQuitting);

            // ChangeScene returns a task that only advances as frames run, so frames are stepped
            // until it completes and the await after that cannot block.
            var change = JSceneManager.Instance.ChangeScene("Nowhere");
            Frames.RunUntil(() => change.IsCompleted);
            Assert.False(await change);
            Assert.True(JSceneManager.Instance.FindScene("Lobby").IsActive);
            Assert.False(JSceneManager.Instance.FindScene("Field").IsActive);
            Assert.Same(JSceneManager.Instance.FindScene("Lobby"), JAppInstance.ClientInstance.ActiveScene);
        }

        [Fact]
        public async Task AssetManagerLoadsTextJsonXmlAndBytesFromAssets()
        {
            const string folder = "Assets/Data/Sample/";
            // Disk reads the same file straight from disk, so the comparison does not go through
            // the asset manager's own path mapping.
            string Disk(string name) => File.ReadAllText(Path.Combine(Application.dataPath, "Data/Sample", name));

            // Text and Xml go through LoadAsync and Json through the synchronous Load, so both
            // paths are exercised.
            Assert.Equal(Disk("Sample.txt"), await JAssetManager.LoadAsync<string>(eAssetType.Text, folder + "Sample.txt"));
            Assert.Equal(Disk("Sample.json"), JAssetManager.Load<string>(eAssetType.Json, folder + "Sample.json"));
            Assert.Equal(Disk("Sample.xml"), await JAssetManager.LoadAsync<string>(eAssetType.Xml, folder + "Sample.xml"));
            // The raw binary is compared byte for byte with the expected array, so any text
            // decoding of the file would fail here.
            Assert.Equal(new byte[] { 0x4A, 0x5A, 0x00, 0x01, 0x02, 0xFF }, JAssetManager.Load<byte[]>(eAssetType.RawBinary, folder + "Sample.bytes"));
        }

        // Resources loads of a base or other type (a sprite, a prefab) used to go through Convert.ChangeType, which throws.
        [Fact]
        public async Task AssetManagerGivesBlankSpritesAndPrefabsThroughResources()
        {
            var sprite = await JAssetManager.LoadAsync<Sprite>(eAssetType.UnityResources, "Icons/Sword");
            Assert.Equal("Sword", sprite.name);
            Assert.IsType<Sprite>(JAssetManager.Load<Sprite>(eAssetType.UnityResources, "Icons/Shield"));

            // Single means the clone carries only its Transform, the one component every
            // GameObject has.
            var chest = JAssetManager.Instantiate(eAssetType.UnityResources, "Props/Chest", new Vector3(1f, 2f, 3f), Quaternion.identity);
            Assert.Equal("Chest(Clone)", chest.name);
            Assert.Equal(new Vector3(1f, 2f, 3f), chest.transform.position);
            Assert.Single(chest.GetComponents<Component>());
        }

        // The controller switched away from used to stay active beside the new one.
        [Fact]
        public void AppModeSwitchingCameraControllersKeepsOnlyTheNewOneActive()
        {
            var appMode = Frames.CreateRoot<JAppMode>();
            var first = appMode.ChangeCameraController<JCameraController>();
            var second = appMode.ChangeCameraController<JSimpleThirdPersonCameraController>();
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf);

            // Asking again for a type already made returns that same instance, reactivates it,
            // deactivates the other and makes it Current.
            Assert.Same(first, appMode.ChangeCameraController<JCameraController>());
            Assert.True(first.gameObject.activeSelf);
            Assert.False(second.gameObject.activeSelf);
            Assert.Same(first, JCameraController.Current);
        }

        [Fact]
        public void CameraControllerSetActiveFalseTurnsOffItsCameraAndItself()
        {
            // The controller is built by hand on bare GameObjects, outside any app mode;
            // SetActive(true) runs first so the later false is a real change on both objects.
            var controller = new GameObject("Controller").AddComponent<JCameraController>();
            controller.UnityCamera = new GameObject("Camera").AddComponent<Camera>();
            controller.SetActive(true);
            controller.SetActive(false);
            Assert.False(controller.gameObject.activeSelf);
            Assert.False(controller.UnityCamera.gameObject.activeSelf);
        }
    }
}
