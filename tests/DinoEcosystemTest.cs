using System;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoEcosystem;

namespace Tests
{
    // DinoEcosystem's client (the DinoEcosystem start: DeRoot, its lobby and world scenes, DeVirtualContentServer).
    public class DinoEcosystemTest : IDisposable
    {
        public DinoEcosystemTest()
        {
            reset();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            reset();
        }

        // DeRoot sets the project and the window path and installs its own table manager (the one every later LoadAll
        // uses); the tables, the virtual content server, the world flags and the time scale are statics too: all are
        // dropped or set back to their defaults.
        static void reset()
        {
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JWindow_base.GuiPath = null;
            JGameDataInfoManager.Instance?.Clear();
            typeof(JDataInfoManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            DeRoot.InGame = false;
            DeRoot.TimeScale = 1f;
        }

        static T window<T>() where T : Component
        {
            var found = UnityEngine.Object.FindObjectOfType<T>();
            return found != null && found.gameObject.activeInHierarchy ? found : null;
        }

        // The root wakes with DinoEcosystem's table (the tiles the ground is made of) and the lobby opens its window.
        [Fact]
        public void StartsWithItsDataAndTheLobbyWindow()
        {
            using var run = new SceneRun("DinoEcosystem");
            Frames.RunUntil(() => run.Output.Contains("[DinoEcosystem] window DeWindow_Lobby opened"), 60);

            Assert.Contains("[DinoEcosystem] data: DinoEcosystem, field objects 101 102 103", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }
    }
}
