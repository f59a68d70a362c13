// Scenes of the common game layer's field server and its client (see Scenes.cs).
using System;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Start
{
    public static partial class Scenes
    {
        // The generic field server (JfsServerRoot) on --port, else the code's FieldServerPort. Its scene holds the field
        // manager (a JfsFieldManager, the root's SceneManager), the field prefabs under its ScenePrefabRoot (one
        // disabled child a field, holding its JInstanceFieldScene) and the SceneRoot the fields are instantiated in.
        static Component FieldServer(StartOptions options)
        {
            var prefabRoot = new GameObject("ScenePrefabs");
            var village = new GameObject("DinoAdventureVillage");
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>();
            village.transform.SetParent(prefabRoot.transform, false);

            var fieldManager = new GameObject("FieldManager");
            fieldManager.SetActive(false);
            var manager = fieldManager.AddComponent<JfsFieldManager>();
            manager.ServerSetting.ScenePrefabRoot = prefabRoot.transform;
            manager.ServerSetting.SceneRoot = new GameObject("Fields").transform;

            var server = CreateRoot<JfsServerRoot>("FieldServer", root =>
            {
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_TcpTwoServer;
                if (options.Port > 0) root.NetSetting.FieldServerPort = options.Port;
                root.Managers.SceneManager = manager;
                fieldManager.transform.SetParent(root.transform, false);
            });
            fieldManager.SetActive(true);
            return server;
        }

        // A client of the field server (JGameClientRoot, the generic game client) at 127.0.0.1:--server-port: its scene
        // holds the canvas, the quest system (login registers the missions with it) and the settings: the content server answered in-process (virtual), the TCP field server.
        // The player logs in, enters the field and prints the pawns around it. The field's Unity scene (the name the
        // server's field gives, DinoAdventureVillage) holds a JInstanceFieldScene with its game mode and start point: the
        // stand-in loads scenes empty, so the host puts those objects in when the scene has loaded.
        static Component FieldClient(StartOptions options)
        {
            var client = CreateRoot<JGameClientRoot>("FieldClient", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            var host = Host(async host =>
            {
                var login = await client.LoginAsync("tester", "secret");
                Log("[FieldClient] login: \"" + login + "\"");
                if (login != "") return;

                var enter = JGameNetClient.EnterFieldAsync(JNetDataCenter.ClientInstance.NetMyAvatarDetail, "DinoAdventureVillage");
                string loaded = null;
                await host.Until(() => enter.IsCompleted || (loaded = loadedScene()) != null);
                if (loaded != null) fieldScene(loaded);
                bool entered = await enter;
                Log("[FieldClient] entered: " + entered);
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;

            // The scene that ChangeScene asked for, once it has loaded.
            string loadedScene()
            {
                var name = JGameInstance.ClientInstance?.MyNetScene?.UnitySceneName;
                return name != null && UnityEngine.SceneManagement.SceneManager.GetSceneByName(name).name == name ? name : null;
            }
        }

        // What a field's Unity scene holds: the field (named after the scene), its game mode and the start point.
        static JInstanceFieldScene fieldScene(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var field = go.AddComponent<JInstanceFieldScene>();
            var mode = Child<JGameMode>(field, "GameMode");
            mode.Setting.StartPosition = Child<Transform>(field, "StartPosition");
            field.AppMode = mode;
            go.SetActive(true);
            return field;
        }
    }
}
