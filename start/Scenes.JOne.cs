// Scenes of the JOne game (see Scenes.cs).
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.JOne;

namespace Start
{
    public static partial class Scenes
    {
        // The JOne client (JoRoot): its scene holds the canvas with the HUD manager and HUD root, the scene manager, the
        // quest system (login registers the missions with it), the game instance, the lobby scene (JScene_Lobby, which opens the login window) and the settings: the content server answered
        // in-process (JoVirtualContentServer), the virtual field server (single mode). The field's Unity scene
        // (GameSetting.StartFieldName) holds the field with its game mode and start point.
        static Component JOne(StartOptions options)
        {
            var client = CreateRoot<JoRoot>("JoRoot", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.HudSetting.HudRoot = Child<RectTransform>(root.ClientSetting.CanvasRoot, "HudRoot");
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                // --server-port N: the FieldServer over TCP on 127.0.0.1:N instead of the virtual field server.
                root.NetSetting.UsingVirtualFieldServer = options.ServerPort == 0;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            // The windows' prefabs (under JOne's GuiPath) hold their list-item prefabs.
            JOnePrefab<JWindow_LobbyServerSelection>().ServerLstItem = Prefab<JListItem_LobbyServerSelection>().gameObject;
            // The field window: the HP and MP bars are images, each quick slot holds its icon and text.
            var fieldMain = JOnePrefab<JWindow_FieldMain>();
            fieldMain.SubWindow_PlayerInfo.Object[(int)JWindow_FieldMain.ePlayerInfo.Hp].AddComponent<Image>();
            fieldMain.SubWindow_PlayerInfo.Object[(int)JWindow_FieldMain.ePlayerInfo.Mp].AddComponent<Image>();
            foreach (var slot in fieldMain.SubWindow_QuickSlotSetting.Slots)
            {
                slot.ImageIcon = Child<Image>(slot, "Icon");
                slot.TextInfo = Child<Text>(slot, "Info");
            }
            // The FieldServer's field is in the scene DinoAdventureVillage (see FieldServer).
            var fieldScene = options.ServerPort > 0 ? "DinoAdventureVillage" : client.GameSetting.StartFieldName;
            SceneContents.Create().Add(fieldScene, () => FieldSceneObjects(fieldScene).gameObject);
            new GameObject("GameInstance").AddComponent<JGameInstance>();
            JOneLobbyScene();
            var host = Host(async host =>
            {
                var login = await JOneWindow<JWindow_LobbyLogin>(host);
                await host.Until(() => login.Subwindows[(int)JWindow_LobbyLogin.eSubWindow.Login].activeSelf);
                Log("[JOne] login window: ID \"" + login.LoginSetting.Input_LoginID.text + "\" (saved)");
                if (options.Login != null)
                {
                    // The player types the ID and password (--login ID:PASSWORD) and presses Login.
                    var idPassword = options.Login.Split(':', 2);
                    login.LoginSetting.Input_LoginID.text = idPassword[0];
                    login.LoginSetting.Input_Password.text = idPassword.Length > 1 ? idPassword[1] : "";
                    login.OnClick_Login();
                    await host.Until(() => JOneWindowOpen<JWindow_LobbyServerSelection>() != null || JOneWindowOpen<JWindow_MessageBox>() != null);
                    var box = JOneWindowOpen<JWindow_MessageBox>();
                    Log(box != null ? "[JOne] message: " + box.MessageText.text
                                    : "[JOne] logged in as " + JGameNetClient.NetDataCenter.NetUser.LoginID + ": server selection open");
                    if (box != null || options.Character == 0) return;

                    // Any server (--character KEY): the lobby opens; the player picks the character of that avatar key,
                    // which enters the field with it.
                    JOneWindowOpen<JWindow_LobbyServerSelection>().OnClickEvent_RandomServer();
                    var lobby = await JOneWindow<JWindow_LobbyMain>(host);
                    lobby.EnterField(options.Character);
                    await host.Until(() => JFieldScene.ClientInstance != null && JGameInstance.ClientInstance.MyAvatar != null, 60f);
                    var mine = JGameInstance.ClientInstance.MyAvatar;
                    Log("[JOne] entered field " + JGameNetClient.GameInstance.MyNetScene.Name + " (scene " + JFieldScene.ClientInstance.Name + ") with avatar " + mine.NetData.AvatarKey);
                    return;
                }
                if (options.SignUp != null)
                {
                    // The player opens the sign-up form, types the ID, an e-mail and the password twice
                    // (--signup ID:PASSWORD) and presses Sign Up.
                    var idPassword = options.SignUp.Split(':', 2);
                    login.OnClick_OpenSignupWindow();
                    login.SignUpSetting.Input_LoginID.text = idPassword[0];
                    login.SignUpSetting.Input_Email.text = idPassword[0] + "@jone.test";
                    login.SignUpSetting.Input_Password.text = login.SignUpSetting.Input_Password2.text = idPassword.Length > 1 ? idPassword[1] : "";
                    login.OnClick_SignUp();
                    await host.Until(() => JOneWindowOpen<JWindow_LobbyMain>() != null || JOneWindowOpen<JWindow_MessageBox>() != null);
                    var box = JOneWindowOpen<JWindow_MessageBox>();
                    Log(box != null ? "[JOne] message: " + box.MessageText.text
                                    : "[JOne] signed up as " + JGameNetClient.NetDataCenter.NetUser.LoginID + ": lobby open");
                    return;
                }
                // The player stays at the window until the program is stopped.
                await new TaskCompletionSource<bool>().Task;
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        // Waits until the window of that type is open.
        static async Task<T> JOneWindow<T>(HostScript host) where T : JWindow_base
        {
            await host.Until(() => JOneWindowOpen<T>() != null);
            Log("[JOne] " + typeof(T).Name + " open");
            return JOneWindowOpen<T>();
        }

        // The prefab that JWindowManager loads for a JOne window (GuiPath/T.prefab).
        static T JOnePrefab<T>() where T : Component
        {
            return Resources.Load<GameObject>(JWindow_base.GuiPath + "/" + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        static T JOneWindowOpen<T>() where T : JWindow_base
        {
            var window = JSingleton<JWindowManager>.Instance.FindWindow<T>();
            return window != null && window.gameObject.activeInHierarchy ? window : null;
        }

        // What JOne's lobby scene holds: JScene_Lobby (no login prefab set: it opens JWindow_LobbyLogin) and the avatar root.
        static JScene_Lobby JOneLobbyScene()
        {
            var go = new GameObject("JOneLobby");
            go.SetActive(false);
            var lobby = go.AddComponent<JScene_Lobby>();
            lobby.Setting.AvatarRoot = new GameObject("AvatarRoot");
            lobby.Setting.AvatarRoot.transform.SetParent(go.transform, false);
            go.SetActive(true);
            return lobby;
        }
    }
}
