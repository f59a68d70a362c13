/*
 * Owns the server's game rooms. Each room is a DcfsGameRoom component on its own child object of
 * the manager, tracked in a list that lookups scan linearly by GameRoomID. Rooms are created with
 * a fresh unique ID, also used as their Guid, and removed by reference or by ID. The whole list
 * can be packed into one FS2C_RoomList message.
 */
using System.Collections.Generic;
using System.Linq;
using Zensator.Network;

namespace Zensator.Game.DreamCity
{
    public class DcfsGameRoomManager : DcBaseObject
    {
        private List<DcfsGameRoom> _gameRooms = new();

        /// <summary>
        /// Returns the live list, not a copy, so changes made through it alter the manager's rooms.
        /// </summary>
        public List<DcfsGameRoom> NetGameRooms
        {
            get { return _gameRooms; }
        }

        public DcfsGameRoom MakeGameRoom(string name, string map_name)
        {
            DcNetData_GameRoom net_room = new DcNetData_GameRoom
            {
                GameRoomID = JUtil.CreateUniqueId(),
                RoomName = name,
                MapName = map_name,
            };
            net_room.Guid = net_room.GameRoomID;

            var obj = JUtil.CreateGameObject($"GameRoom-{net_room.GameRoomID}", transform);
            var world = obj.AddComponent<DcfsGameRoom>();
            world.Initialize(net_room);
            _gameRooms.Add(world);

            return world;
        }

        public bool RemoveGameRoom(DcfsGameRoom gameRoom)
        {
            if (gameRoom != null)
            {
                _gameRooms.Remove(gameRoom);
                gameRoom.Destroy();

                return true;
            }

            return false;
        }

        /// <summary>
        /// An unknown ID resolves to null and yields false without touching the list.
        /// </summary>
        public bool RemoveGameRoom(long gameRoomID)
        {
            return RemoveGameRoom(FindGameRoom(gameRoomID));
        }

        public DcfsGameRoom FindGameRoom(long gameRoomID)
        {
            return _gameRooms.FirstOrDefault(l => l.GameRoomID == gameRoomID);
        }

        public JNetMessage MakeNetMessage_RoomList()
        {
            return JNetMessage.MakeSimple("FS2C_RoomList", _gameRooms.Select(r => r.NetGameRoom).ToList())
                .SetCapacity(131072);
        }
    }
}
