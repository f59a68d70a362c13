/*
 * Static client-wide state: the user's authority and the server, user, room and city network
 * records. It also offers the same scene and city shortcuts as DcBaseObject, always taking the
 * client path.
 */
using System.Collections.Generic;

namespace Zensator.Game.DreamCity
{
    //서버에 연결되어 있는 동안 클라이언트의 단일 정보들을 정의하는곳. 
    public static class DcClientInstance
    {
        public static int Stage;
        
        /// <summary>
        /// Starts as Normal until something assigns another authority.
        /// </summary>
        public static eNetClientAuthority UserAuthority = eNetClientAuthority.Normal;
        public static JNetData_ServerInfo NetFieldServer;
        /// <summary>
        /// NetMyUser starts as an empty record, while NetFieldServer, NetMyGameRoom and
        /// NetDreamCity stay null until assigned.
        /// </summary>
        public static DcNetData_User NetMyUser = new DcNetData_User();
        public static List<DcNetData_GameRoom> NetRooms = new List<DcNetData_GameRoom>();
        public static DcNetData_GameRoom NetMyGameRoom;
        public static DcNetData_DreamCity NetDreamCity;

        /// <summary>
        /// DcRoot의 싱글톤을 통해 루트를 가져옴.
        /// </summary>
        public static DcRoot ClientRoot => DcRoot.Instance;
        public static DcScene_Lobby Scene_Lobby => ClientRoot.Scene_Lobby;
        public static DcScene_DreamCity Scene_SimCity => ClientRoot.Scene_SimCity;
        public static JSceneManager SceneManager => ClientRoot.SceneManager;

        public static DcCameraController CameraController => Scene_SimCity.CameraController;
        public static UnityEngine.Camera UnityCamera => CameraController.UnityCamera;
        /// <summary>
        /// Resolved through the city of the DreamCity scene, so it fails while that scene or its
        /// city is absent.
        /// </summary>
        public static DcSimUser MySimUser => DreamCity.SimUser;

        public static DcAssetManager AssetManager => ClientRoot.AssetManager;

        public static DcDreamCity DreamCity => Scene_SimCity.DreamCity;
        public static DcBackground Background => DreamCity.Background;
        public static DcFieldUnitManager FieldUnitManager => DreamCity.FieldUnitManager;

        public static void InitVirtualDatas()
        {

        }
    }
}
