/*
 * Spawns sim characters under one child root and finds or removes them. AddSimCharacter validates
 * the position with the background and instantiates the named character asset, rotated about Y. It
 * makes sure the object has a DcSimCharacter, gives it fresh net data with a new unique ID, and
 * then activates it; on the server it also attaches the game room. FindFieldUnit searches the
 * root's children by ID.
 */
using System.Linq;
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcFieldUnitManager : DcBaseObject
    {
        Transform _simCharacterRoot;

        public void Awake()
        {
            // Every spawned character is parented here, and this root is what FindFieldUnit
            // searches.
            _simCharacterRoot = JUtil.CreateGameObject("SimCharacterRoot", this.transform).transform;
        }


        public void RemoveFieldUnit(DcFieldUnit fieldUnit)
        {
            UnityEngine.Object.Destroy(fieldUnit.gameObject);
        }
        public DcFieldUnit FindFieldUnit(long fieldUnitId)
        {
            var v1 = _simCharacterRoot.GetChildComponents<DcFieldUnit>();
            // Linear scan over the root's children; returns null when no unit has the ID.
            return v1.FirstOrDefault(fu => fu.FieldUnitID == fieldUnitId);
        }

        #region -------------------------

        public DcSimCharacter AddSimCharacter(string simChterType, Vector3 worldPosition, float rotY, eNetRole netRole)
        {
            // Rejected positions and unknown character types return null without creating
            // anything.
            if (false == Background.IsValidWorldPosition(worldPosition))
            {
                return null;
            }

            var chara = AssetManager.FindSimCharacter(simChterType);
            if (null == chara)
            {
                return null;
            }
            var newobj = Object.Instantiate(chara, worldPosition, Quaternion.Euler(0, rotY, 0), _simCharacterRoot);

            var simcharaapp = newobj.GetOrAddComponent<DcSimCharacter>();
            DcNetData_SimCharacter newSimData = new DcNetData_SimCharacter
            {
                FieldUnitID = JUniqueID.NewID(),
                Position = worldPosition,
                RotationY = rotY,
                SimCharterType = simChterType,
            };
            if (JEngineBase.IsNetServer)
            {
                newSimData.GameRoomID = this.ServerGameRoom.GameRoomID;
                simcharaapp.ServerGameRoom = this.ServerGameRoom;
            }
            // NetData and NetRole are set before SetActive(true), so enable-time code on the
            // component can already read them.
            simcharaapp.NetData = newSimData;
            simcharaapp.NetRole = netRole;

            newobj.SetActive(true);
            return simcharaapp;
        }


        #endregion
    }
}
