/*
 * Holds the client's session state: the active scene, the local pawn, the user with its network
 * data, the selected and owned rooms, and a list of known rooms. The string overload of
 * ChangeScene dispatches on JSceneManager's scene type. Its Unity and Addressable branches load
 * the scene, take the new scene from JScene.ClientInstance, call fun_changed and then the virtual
 * OnSceneChanged_LoadAllMapDatas hook. Its GameObject branch hands off to the JScene overload,
 * which only toggles which scene object is active. MakeGameRoom, RemoveRoom and FindRoom keep
 * NetRooms, and MakeMessage_RoomList serializes that list for sending.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

namespace Zensator
{
    public class JAppInstance : JEntity
    {
        /// <summary>
        /// Static handle to the client's instance; JListItem_GameRoom writes the selected room
        /// through it.
        /// </summary>
        public static JAppInstance ClientInstance;

        // The process-wide network flags, for the app instance and its subclasses.
        public bool IsNetClient => JEngineBase.IsNetClient;
        public bool IsNetSyncEvent => JEngineBase.IsNetSyncEvent;
        public bool IsNetSyncSnapshot => JEngineBase.IsNetSyncSnapshot;

        [SerializeField] protected JScene _activeScene;
        public override JScene ActiveScene
        {
            get { return _activeScene; }
            set { _activeScene = value; }
        }

        /// <summary>
        /// Shares _activeScene with ActiveScene; the getter yields null when the active scene is
        /// not a JGameScene.
        /// </summary>
        public JGameScene GameScene 
        {
            get { return _activeScene as JGameScene; }
            set { _activeScene = value; }
        }

        // 내 Pawn 관리
        protected JPawn _myActivePawn = null;
        public JPawn MyActivePawn {
            get { return _myActivePawn; }
            set {
                _myActivePawn = value;
            }
        }
        /// <summary>
        /// Looks the component up on every read; a null MyActivePawn makes the read throw.
        /// </summary>
        public JPawnController MainPawnController { 
            get { return MyActivePawn.GetComponent<JPawnController>(); }
        }
        public JCameraController CameraController
        {
            get { return AppMode.CameraController; }
        }

        // {유저
        protected JUser _user;
        public JUser MyUser {
            get { return _user; }
            set { _user = value; }
        }
        /// <summary>
        /// Uses the same _user field as MyUser, so both properties read and write one user.
        /// </summary>
        public override JUser OwnerUser {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Reads through _user, so a user must be set before NetUser or anything built on it is
        /// used.
        /// </summary>
        public JNetData_UserBase NetUser
        {
            get { return _user.NetData; }
            set { _user.NetData = value; }
        }

        /// <summary>
        /// Gives 0 when the user has no NetData; _user itself must still be set.
        /// </summary>
        public long MyUserGuid
        {
            get { return null == NetUser ? 0 : NetUser.UserID; }
        }

        public string LoginId
        {
            get { return NetUser.LoginID; }
            set { NetUser.LoginID = value; }
        }

        public string LoginPassword
        {
            get { return NetUser.Password; }
            set { NetUser.Password = value; }
        }
        // }유저


        // 현재 선택된 방 정보
        public JNetData_GameRoomBase SelectedNetRoom { get; set; }

        // 가진 방 정보
        public JGameRoom MyGameRoom { get; set; }
        public JNetData_GameRoom MyNetGameRoom { get; set; }
        // 오브젝트 관리는 game scene관의 관리영역으로 넘긴다.
        public JNetData_Scene MyNetScene { get; set; }

        /// <summary>
        /// Null without a room; otherwise the first room user whose UserGuid equals this user's
        /// UserID, or null if none match.
        /// </summary>
        public JNetData_GameRoomUser MyNetGameRoomUser
        {
            get
            {
                if (null == MyNetGameRoom)
                {
                    return null;
                }
                return MyNetGameRoom.Users.FirstOrDefault(u => u.UserGuid == NetUser.UserID);
            }
        }

        /// <summary>
        /// Dispatches on the scene manager's setting type. Returns true in every case but a
        /// GameObject scene that is not found, even when the manager is missing and no branch runs.
        /// </summary>
        public virtual async Task<bool> ChangeScene(string scene_name, Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false)
        {
            var scene_setting_type = JSceneManager.Instance?.SceneType;
            JLogger.Write("[ChangeScene]" + scene_name);
            if (scene_setting_type == eSceneSettingType.UnityScene)
            {
                // Fading out first keeps the load behind the fade; fade-in comes only after map
                // data has loaded.
                if (use_fade)
                {
                    await JSingleton<JWindowManager>.Instance.FadeOutAsync();
                }

                var ao = await UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene_name);
                // Reports progress once per frame while isDone is false, then once more at the
                // end.
                while (false == ao.isDone)
                {
                    fun_progress?.Invoke(ao.progress);
                    await new WaitForUpdate();
                }
                fun_progress?.Invoke(ao.progress);
                // One more frame passes before the new scene is read from JScene.ClientInstance
                // rather than from the load operation.
                await new WaitForUpdate();

                _activeScene = JScene.ClientInstance;

                // fun_changed runs after _activeScene points at the new scene and before map data
                // loads.
                fun_changed?.Invoke();

                await OnSceneChanged_LoadAllMapDatas(_activeScene, fun_progress);
                
                if (use_fade)
                {
                    await JSingleton<JWindowManager>.Instance.FadeInAsync();
                }
            }
            else if (scene_setting_type == eSceneSettingType.AddressableScene)
            {
                if (use_fade)
                {
                    await JSingleton<JWindowManager>.Instance.FadeOutAsync();
                }

                var address_name = JSceneManager.Instance.GetAddressableName(scene_name);
                // An empty address only shows a message box; execution still goes on to the load.
                if (address_name.IsEmpty())
                {
                    JDebug.ShowMessageBox("[ERROR]SceneName:" + scene_name, eMessageBoxType.OK);
                }

                await JAssetManager.LoadSceneAsync(address_name);
                _activeScene = JScene.ClientInstance;

                fun_changed?.Invoke();

                await OnSceneChanged_LoadAllMapDatas(_activeScene, fun_progress);

                if (use_fade)
                {
                    await JSingleton<JWindowManager>.Instance.FadeInAsync();
                }
            }
            else if (scene_setting_type == eSceneSettingType.Prefab)
            {
                // No scene is loaded in this mode; scene_name only appears in the log, and the
                // hook runs on the current scene.
                await OnSceneChanged_LoadAllMapDatas(_activeScene, fun_progress);
            }
            else if (scene_setting_type == eSceneSettingType.GameObject)
            {
                var scene = JSceneManager.Instance.FindScene(scene_name);
                // The JScene overload handles fade and fun_changed, so map data loads after the
                // fade-in. It still loads if that overload returned false for an active scene.
                if (false == await ChangeScene(scene, fun_changed, fun_progress, use_fade) && null == scene)
                {
                    return false;
                }
                await OnSceneChanged_LoadAllMapDatas(_activeScene, fun_progress);
            }

            return true;
        }

        public virtual async Task<bool> ChangeScene<T>(Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false) where T : JScene
        {
            // A type that is not found returns false without reaching the null check and log in
            // the JScene overload.
            var scene = JSceneManager.Instance.FindScene<T>();
            if (null == scene)
            {
                return false;
            }

            return await ChangeScene(scene, fun_changed, fun_progress, use_fade);
        }

        public virtual async Task<bool> ChangeScene(JScene scene, Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false)
        {
            if (null == scene)
            {
                JLogger.WriteError("NULL scene");
                return false;
            }

            // Choosing the scene that is already active re-activates it and returns false, with no
            // fade and no fun_changed.
            if (ActiveScene == scene)
            {
                ActiveScene.SetActive(true);

                return false;
            }

            JLogger.Write("[ChangeScene]" + scene.name);

            if (use_fade)
            {
                await JSingleton<JWindowManager>.Instance.FadeOutAsync();
            }

            // 현재 활성 씬 비활성
            if (ActiveScene != null)
            {
                // The old scene is deactivated before the switch, so only the new one is left
                // active.
                ActiveScene.SetActive(false);
            }

            ActiveScene = scene;

            // 새로운 씬 활성
            if (scene != null)
            {
                scene.SetActive(true);
            }

            // The callback runs while the screen is still faded out, before the fade-in.
            fun_changed?.Invoke();

            if (use_fade)
            {
                await JSingleton<JWindowManager>.Instance.FadeInAsync();
            }

            return true;
        }

        /// <summary>
        /// The base returns a completed false; subclasses override it to load map data. The
        /// ChangeScene overloads await it but ignore the result.
        /// </summary>
        public virtual async Task<bool> OnSceneChanged_LoadAllMapDatas(JScene scene, Action<float> fun_progress)
        {
            return await Task.FromResult(false);
        }

        public JNetData_GameRoomBase MakeGameRoom(string name, string map_name)
        {
            // Only the name and map are set here; the room is appended to NetRooms and returned so
            // the caller can fill in the rest.
            var room_info = new JNetData_GameRoomBase() { RoomName = name, MapName = map_name };
            NetRooms.Add(room_info);
            return room_info;
        }

        public bool RemoveRoom(long room_guid)
        {
            // With duplicate Guids only the first match is removed; the result tells whether a
            // match was found.
            var room = FindRoom(room_guid);
            if (null != room)
            {
                NetRooms.Remove(room);
            }

            return null != room;
        }

        public JNetData_GameRoomBase FindRoom(long room_guid)
        {
            return NetRooms.FirstOrDefault(l => l.Guid == room_guid);
        }

        public List<JNetData_GameRoomBase> NetRooms { get; set; } = new List<JNetData_GameRoomBase>();

        public JNetMessage MakeMessage_RoomList()
        {
            // The payload is an Int32 count followed by each room's own Write, in list order. For
            // two rooms that is 2, then room 0, then room 1, and a reader must follow the same
            // order.
            var message = JNetMessage.MakeSimple("s2c_room_list", (BinaryWriter writer) =>
            {
                writer.Write(NetRooms.Count);
                NetRooms.ForEach(c =>
                {
                    c.Write(writer);
                });
            });

            return message;
        }
    }
}
