using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Start;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    public class GameRoomTest : IDisposable
    {
        public void Dispose() => Frames.Reset();

        // The EngineLobby client against the started EngineServer: the player makes two rooms, joins and leaves one,
        // removes it and is refused joining it, joins the other and starts it, and is refused joining it once started.
        [Fact]
        public void LobbyClientListsMakesJoinsLeavesAndStartsRoomsOnTheEngineServer()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("EngineServer", "--port", port.ToString());
            server.WaitFor("OnStartServer(Port:" + port + ")");

            var client = Scenes.Create(StartOptions.Parse(new[] { "EngineLobby", "--server-port", port.ToString() }));
            var walk = client.GetComponent<LobbyWalk>();
            Frames.RunUntil(() => walk.Done, 60);

            // Room ids differ from run to run.
            var expected = string.Join("\n", new[]
            {
                "logged in as player1",
                "rooms: ",
                "rooms: [Room A](Map01)-LobbyRoom",
                "rooms: [Room A](Map01)-LobbyRoom, [Room B](Map02)-LobbyRoom",
                "room: Room A (Map01) users: player1",
                "rooms: [Room A](Map01)-LobbyRoom, [Room B](Map02)-LobbyRoom",
                "rooms: [Room B](Map02)-LobbyRoom",
                "refused: There is not exist the room-ID",
                "room: Room B (Map02) users: player1",
                "the game starts in Room B",
                "rooms: [Room B](Map02)-InGame",
                "refused: The room is already started.ID",
            }.Select(Regex.Escape)).Replace("ID", @"\d+");
            Assert.Matches("^" + expected + "$", string.Join("\n", walk.Screens));
        }

        // A room's net data goes to the room list as its list form (JNetData_GameRoomBase) and keeps its Guid, which
        // the client joins by.
        [Fact]
        public void RoomNetDataReadAsItsListFormKeepsGuidAndNames()
        {
            var manager = JEntity.NewEntity<JGameRoomManager>();
            var room = manager.MakeRoom("Room A", "Map01");

            var stream = new MemoryStream(JFastSerialization.SerializeToMemory(room.NetRoom));
            var listed = JFastSerialization.Deserialize<JNetData_GameRoomBase>(stream);

            Assert.NotEqual(0, room.RoomGuid);
            Assert.Equal(room.RoomGuid, listed.Guid);
            Assert.Equal("Room A", listed.RoomName);
            Assert.Equal("Map01", listed.MapName);
            Assert.Same(room, manager.FindRoom(listed.Guid));
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
