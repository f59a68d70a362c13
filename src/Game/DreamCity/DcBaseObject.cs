/*
 * Base MonoBehaviour that gives DreamCity components shortcuts to the client and server roots, the
 * current city and its managers, and their own transform. Every shortcut resolves at access time
 * through singletons. The city-related ones branch on JEngineBase.IsNetClient: a client uses the
 * city scene, and a server uses the user and room stored by InitServerData, which therefore has to
 * run before those properties are read on a server.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcBaseObject : MonoBehaviour
    {
        /// <summary>
        /// None of these chains caches a value; each read walks from DcRoot.Instance, so a missing
        /// root or scene only surfaces when accessed.
        /// </summary>
        public DcRoot ClientRoot => DcRoot.Instance;
        public DcScene_Lobby Scene_Lobby => ClientRoot.Scene_Lobby;
        public DcScene_DreamCity Scene_SimCity => ClientRoot.Scene_SimCity;
        public JSceneManager SceneManager => ClientRoot.SceneManager;

        public DcCameraController CameraController => Scene_SimCity.CameraController;
        public Camera UnityCamera => CameraController.UnityCamera;
        public DcfsServerRoot ServerRoot => DcfsServerRoot.Instance;
        public DcfsGameRoomManager GameRoomManager => ServerRoot.GameRoomManager;

        public DcfsUser ServerUser { get; set; }
        public DcfsGameRoom ServerGameRoom { get; set; }

        public DcAssetManager AssetManager => JEngineBase.IsNetClient ? ClientRoot.AssetManager : ServerRoot.AssetManager;

        /// <summary>
        /// On a server this reads ServerGameRoom, which stays null until InitServerData supplies a
        /// room.
        /// </summary>
        public DcDreamCity DreamCity => JEngineBase.IsNetClient ? Scene_SimCity.DreamCity : ServerGameRoom.DreamCity;
        public DcSimUser SimUser => JEngineBase.IsNetClient ? DreamCity.SimUser : ServerUser.SimUser;
        public DcBackground Background => DreamCity.Background;
        public DcFieldUnitManager FieldUnitManager => DreamCity.FieldUnitManager;

        public Vector3 Position { get => transform.position; set => transform.position = value; }
        public Vector3 LocalPosition { get => transform.localPosition; set => transform.localPosition = value; }
        public Quaternion Rotation { get => transform.rotation; set => transform.rotation = value; }
        public Quaternion LocalRotation { get => transform.localRotation; set => transform.localRotation = value; }
        /// <summary>
        /// The setter keeps only the yaw and replaces any pitch or roll with zero.
        /// </summary>
        public float RotationY { get => Rotation.eulerAngles.y; set => Rotation = Quaternion.Euler(0, value, 0); }
        public float LocalRotationY { get => LocalRotation.eulerAngles.y; set => LocalRotation = Quaternion.Euler(0, value, 0); }
        /// <summary>
        /// The setter turns the object to face the given direction, using world up as the up axis.
        /// </summary>
        public virtual Vector3 ForwardDirection { get => transform.forward; set => transform.rotation = Quaternion.LookRotation(value); }
        public virtual Vector3 LocalForwardDirection { get => transform.localRotation * Vector3.forward; set => transform.localRotation = Quaternion.LookRotation(value); }
        public virtual Vector3 RightDirection { get => transform.right; }
        public virtual Vector3 UpDirection { get => transform.up;  }

        /// <summary>
        /// The user is stored even when it is null; only a non-null user also sets ServerGameRoom,
        /// so passing null leaves the previous room in place.
        /// </summary>
        public void InitServerData(DcfsUser user)
        {
            ServerUser = user;
            if (user != null)
            {
                InitServerData(user.ServerGameRoom);
            }
        }
        public void InitServerData(DcfsGameRoom gameRoom)
        {
            ServerGameRoom = gameRoom;
        }
        /// <summary>
        /// Calls Unity's Object.Destroy on the whole GameObject, which takes effect at the end of
        /// the frame.
        /// </summary>
        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
