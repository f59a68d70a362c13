/*
 * Checks Zensator serialization in several ways. The first fact starts a separate Serialization
 * process that saves a user to a temporary file, to memory and as a clone, and compares the lines
 * it prints. The other facts write into a MemoryStream with BinaryWriter or
 * JFastSerialization.Serialize, rewind it and read back. Most of them write a second value after
 * the one under test and read it last, so a reader that takes too few or too many bytes shows up
 * as a mismatch. Dispose resets Frames after each fact.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Zensator;

namespace Tests
{
    public class SerializationTest : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each fact and disposes it afterwards, so Frames.Reset
        /// runs after every test.
        /// </summary>
        public void Dispose() => Frames.Reset();

        [Fact]
        public void UserRoundTripsThroughAFileThroughMemoryAndAsAClone()
        {
            // The "N" Guid format gives 32 hex digits without hyphens, so each run gets its own
            // file name.
            string path = Path.Combine(Path.GetTempPath(), "zensator-user-" + Guid.NewGuid().ToString("N") + ".jbn");
            try
            {
                // The using declaration disposes the process wrapper when the try block ends,
                // before finally deletes the file.
                using var start = new StartProcess("Serialization", "--file", path);
                string original = start.WaitFor("[Serialization] original: ");
                // data is the printed user from " asset=" to the end of the line, and user is its
                // tail from " app=" on, without asset, position and yaw. For data "
                // asset=Avatars/Knight at (1.00, 2.00, 3.00) yaw=90 app=Apps/Lobby
                // room-user=tester#… room=7", user is " app=Apps/Lobby room-user=tester#… room=7".
                string data = original.Substring(original.IndexOf(" asset="));
                string user = data.Substring(data.IndexOf(" app="));

                // Only the start and the end of the line are fixed here; the text between
                // "tester#" and " room=7" is checked only through data and user below.
                Assert.StartsWith(" asset=Avatars/Knight at (1.00, 2.00, 3.00) yaw=90 app=Apps/Lobby room-user=tester#", data);
                Assert.EndsWith(" room=7", data);
                // The file holds the user component: it fills a new user (its own name and place) with the saved data.
                Assert.EndsWith(": loaded asset=Avatars/Knight at (0.00, 0.00, 0.00) yaw=0" + user, start.WaitFor("[Serialization] file "));
                // Memory and clone print the name "tester" before the full data string, so asset,
                // position and yaw must survive as well.
                Assert.EndsWith(": tester" + data, start.WaitFor("[Serialization] memory "));
                Assert.EndsWith(": tester" + data, start.WaitFor("[Serialization] clone: "));
                // The file must still exist after the process wrote it; finally deletes it even
                // when an assertion fails.
                Assert.True(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void NullUserInARoomListKeepsTheStreamInStep()
        {
            var room = new JNetData_GameRoom { RoomName = "Room1", MapName = "Map1", ServerInfo = new JNetData_ServerInfo { ServerName = "Field1", ServerPort = 3700 } };
            room.Users.Add(new JNetData_GameRoomUser { UserName = "Kim" });
            // The null sits between two users, so Read must keep index 1 as null and still find
            // "Lee" after it.
            room.Users.Add(null);
            room.Users.Add(new JNetData_GameRoomUser { UserName = "Lee" });

            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            room.Write(writer);
            // Reading this string back last proves that Read consumed exactly the bytes Write
            // produced.
            writer.Write("next");
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            var back = new JNetData_GameRoom();
            back.Read(reader);

            Assert.Equal(("Room1", "Map1", "Field1", 3700), (back.RoomName, back.MapName, back.ServerInfo.ServerName, back.ServerInfo.ServerPort));
            // u?.UserName turns the null user into a null name, so the expected array can hold
            // null at the same index.
            Assert.Equal(new[] { "Kim", null, "Lee" }, back.Users.ConvertAll(u => u?.UserName));
            Assert.Equal("next", reader.ReadString());
        }

        [Fact]
        public void EnumsComeBackAsTheirEnumType()
        {
            var stream = new MemoryStream();
            JFastSerialization.Serialize(stream, eNetRoomState.InGame, new[] { eNetRoomType.PersistentScene, eNetRoomType.InstanceScene });
            stream.Position = 0;

            // Assert.Equal compares boxed objects with Equals, so a value boxed as its underlying
            // int would not equal eNetRoomState.InGame.
            Assert.Equal(eNetRoomState.InGame, JFastSerialization.Deserialize(stream, typeof(eNetRoomState)));
            Assert.Equal(new[] { eNetRoomType.PersistentScene, eNetRoomType.InstanceScene }, JFastSerialization.Deserialize<eNetRoomType[]>(stream));
        }

        /// <summary>
        /// Points carries JSerializeField, but the class itself has no serialization attribute.
        /// </summary>
        public class Score
        {
            [JSerializeField]
            public int Points;
        }

        [Fact]
        public void MarkedMembersOfAClassWithoutTheClassAttributeComeBack()
        {
            var stream = new MemoryStream();
            JFastSerialization.Serialize(stream, new Score { Points = 42 }, "next");
            stream.Position = 0;

            // The second read only returns "next" if the Score read consumed exactly its own
            // bytes.
            Assert.Equal(42, JFastSerialization.Deserialize<Score>(stream).Points);
            Assert.Equal("next", JFastSerialization.Deserialize<string>(stream));
        }

        public class Bonus : Score
        {
            [JSerializeField]
            public string Label;
        }

        [Fact]
        public void ADictionaryValueOfASubclassComesBackAsThatSubclass()
        {
            var stream = new MemoryStream();
            // The dictionary is typed with Score values but holds a Bonus.
            JFastSerialization.Serialize(stream, new Dictionary<string, Score> { ["a"] = new Bonus { Points = 7, Label = "gold" } }, "next");
            stream.Position = 0;

            // Assert.IsType requires the exact type Bonus, so the stream must carry the runtime
            // type and Label along with Points.
            var bonus = Assert.IsType<Bonus>(JFastSerialization.Deserialize<Dictionary<string, Score>>(stream)["a"]);
            Assert.Equal((7, "gold"), (bonus.Points, bonus.Label));
            Assert.Equal("next", JFastSerialization.Deserialize<string>(stream));
        }

        public class Holder
        {
            [JSerializeField]
            public TestSerializationComponent Part;
        }

        [Fact]
        public void AComponentMemberOfAPlainClassComesBack()
        {
            // AddComponent attaches the part to a new GameObject; the fact checks that _data1
            // comes back through the plain Holder field.
            var part = new GameObject("Part").AddComponent<TestSerializationComponent>();
            part._data1 = 5;
            var stream = new MemoryStream();
            JFastSerialization.Serialize(stream, new Holder { Part = part });
            stream.Position = 0;

            Assert.Equal(5, JFastSerialization.Deserialize<Holder>(stream).Part._data1);
        }
    }
}
