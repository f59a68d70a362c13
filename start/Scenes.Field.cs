// Scenes of the common game layer's field server and its client (see Scenes.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Start
{
    public static partial class Scenes
    {
        // The generic field server (JfsServerRoot) on --port, else the code's FieldServerPort. Its scene holds the field
        // manager (a JfsFieldManager, the root's SceneManager) with the field prefabs under its ScenePrefabRoot (one
        // disabled child a field, holding its JInstanceFieldScene and ground: DinoAdventureVillage, the field
        // InitDefaultFields opens, an open field that stays when its last user leaves) and the SceneRoot the fields are
        // made in; and the settings: the web content server answered in-process (JfsVirtualContentServer answers
        // Field/New), event sync (as its clients). Prints a line once it is ready.
        static Component FieldServer(StartOptions options)
        {
            var prefabRoot = new GameObject("ScenePrefabs");
            var village = new GameObject("DinoAdventureVillage");
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>().FieldSetting.OpenField = true;
            Ground(village.transform, -1f);
            village.transform.SetParent(prefabRoot.transform, false);

            var server = CreateRoot<JfsServerRoot>("FieldServer", root =>
            {
                FieldServerSettings(root, options);

                var manager = Child<JfsFieldManager>(root, "FieldManager");
                manager.ServerSetting.ScenePrefabRoot = prefabRoot.transform;
                manager.ServerSetting.SceneRoot = new GameObject("Fields").transform;
                root.Managers.SceneManager = manager;
            });
            Host(async host =>
            {
                await host.Until(() => JServerBase.ServerReady, 60f);
                var field = server.DefaultOpenField;
                Log("[FieldServer] ready on port " + server.NetSetting.FieldServerPort + ": field " + field.FieldName + " (scene " + field.NetData.UnitySceneName + ")");
                // It serves its clients until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }

        // What a field server's scene sets on its root: web content server answered in-process, field server over
        // TCP on --port (else the code's FieldServerPort), event sync (as its clients).
        static void FieldServerSettings(JServerRoot root, StartOptions options)
        {
            root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
            root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
            root.ContentServerSetting.UsingVirtualContentServer = true;
            if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
        }

        // A client of the field server (JGameClientRoot, the generic game client) at 127.0.0.1:--server-port: its scene
        // holds the canvas with its HUD manager, the quest system (login registers the missions with it) and the
        // settings: the content server answered in-process (virtual), the TCP field server, event sync. The player logs
        // in, enters the field, prints the pawns around it and stays there until stopped. The field's Unity scene (the
        // name the server's field gives: DinoAdventureVillage) holds the field with its game mode and start point.
        static Component FieldClient(StartOptions options)
        {
            SceneContents.Create().Add("DinoAdventureVillage", () => FieldSceneObjects("DinoAdventureVillage").gameObject);
            var client = CreateRoot<JGameClientRoot>("FieldClient", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            // The virtual content server its Awake installed makes the test data (the user who logs in).
            ((JVirtualContentServer)JBestWebRequest.CustomWebMessageHandler).InitializeTestNetDatas();
            var host = Host(async host =>
            {
                var login = await client.LoginAsync("tester", "secret");
                Log("[FieldClient] login: \"" + login + "\"");
                if (login != "") return;

                bool entered = await JGameNetClient.EnterFieldAsync(JNetDataCenter.ClientInstance.NetMyAvatarDetail, "DinoAdventureVillage");
                Log("[FieldClient] entered: " + entered);
                if (!entered) return;
                var field = JFieldScene.ClientInstance;
                var mine = JGameNetClient.MyAvatar;
                Log("[FieldClient] field " + JGameNetClient.GameInstance.MyNetScene.Name + " (scene " + field.Name + "), my avatar " + describe(mine));
                Log("[FieldClient] pawns around: " + string.Join(", ", field.GamePawns.Where(p => p != mine).Select(describe)));
                // A player stays in the field until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        static string describe(JGamePawn pawn)
        {
            return pawn == null ? "none" : pawn.Nickname + "#" + pawn.NetData.GamePawnID + " (" + pawn.GetType().Name + ") at " + pawn.Position;
        }

        // What a field's Unity scene holds: the field (named after the scene), its game mode, the start point and the
        // ground, its top 1 below the field's origin, where the avatars stand (their body capsule is centred on them).
        static JInstanceFieldScene FieldSceneObjects(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var field = go.AddComponent<JInstanceFieldScene>();
            Ground(go.transform, -1f);
            var mode = Child<JGameMode>(field, "GameMode");
            mode.Setting.StartPosition = Child<Transform>(field, "StartPosition");
            field.AppMode = mode;
            go.SetActive(true);
            return field;
        }

        // The ground avatars stand on (under parent, if any): a 100 x 100 box on the terrain layer, its top at y top.
        static void Ground(Transform parent, float top = 0f)
        {
            var ground = new GameObject("Ground") { layer = (int)eGameObjectLayer.CCG_TERRAIN }.AddComponent<BoxCollider>();
            ground.transform.SetParent(parent, false);
            ground.size = new Vector3(100f, 1f, 100f);
            ground.center = new Vector3(0f, top - 0.5f, 0f);
        }
    }
}
