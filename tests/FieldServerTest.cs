using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Tests
{
    // The generic field server (FieldServer, a JfsServerRoot in its own process) and its client (FieldClient: the
    // generic JGameClientRoot whose JGameNetClient logs in, enters the field and asks for the pawns around it).
    public class FieldServerTest : IDisposable
    {
        public FieldServerTest() => reset();

        public void Dispose()
        {
            Frames.Reset();
            reset();
        }

        // The client's content server is the static JVirtualContentServer with static test data that each new one
        // appends to: both are dropped, so that the client installs one server with one user. The windows' prefabs
        // that JAssetManager keeps (the loading window's) are let go, as they went with the frame loop's objects.
        static void reset()
        {
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
        }

        // A player entered and left, leaving the default field empty, which stays open; one player is in the field; a
        // second logs in over TCP (C2FS_LoginField answered "ok"), enters (1001 answered by FS2C_EnterFieldAvatar) and
        // receives the first player's avatar among the pawns around it (FS2C_AroundPawns); both stand on the ground.
        [Fact]
        public void ClientLogsInEntersTheFieldAndReceivesThePawnsAroundIt()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            server.WaitFor("[FieldServer] ready on port " + port + ": field TestField (scene DinoAdventureVillage)", 60);
            using (var left = new StartProcess("FieldClient", "--server-port", port.ToString()))
                left.WaitFor("[FieldClient] pawns around: ", 60);
            server.WaitFor("pawn remove:");
            using var first = new StartProcess("FieldClient", "--server-port", port.ToString());
            var firstLine = first.WaitFor("[FieldClient] field ", 60);
            var firstAvatar = Regex.Match(firstLine, @"my avatar Test Hero#(\d+)").Groups[1].Value;
            Assert.True(firstAvatar != "", firstLine);
            first.WaitFor("[FieldClient] pawns around: ");

            using var run = new SceneRun("FieldClient", "--server-port", port.ToString());
            try
            {
                Frames.RunUntil(() => run.Output.Contains("[FieldClient] pawns around:"), 60);
            }
            catch (TimeoutException)
            {
                throw new TimeoutException("the client did not get there:\n" + run.Output);
            }

            Assert.Contains("[FieldClient] entered: True", run.Output);
            Assert.Matches(@"\[FieldClient\] pawns around: Test Hero#" + firstAvatar + @" \(JAvatar\) at \(", run.Output);
            var field = JFieldScene.ClientInstance;
            Assert.Equal("TestField", JGameNetClient.GameInstance.MyNetScene.Name);
            var other = field.FindAvatar(long.Parse(firstAvatar));
            Assert.NotNull(other);
            Assert.NotSame(JGameNetClient.MyAvatar, other);
            Assert.Equal(22000110, other.NetData.AvatarKey);
            Assert.Equal(2, field.Avatars.Count());
            Assert.True(SpinWait.SpinUntil(() => server.Output.Count(l => l.Contains("[Network][C2FS_EnterField]User-tester")) == 3, 5000));
            float later = Time.time + 1f;
            Frames.RunUntil(() => Time.time > later);
            Assert.InRange(JGameNetClient.MyAvatar.Position.y, -0.1f, 0.1f);
            Assert.InRange(other.Position.y, -0.1f, 0.1f);
        }

        // A second player enters and the first player's field goes (its scene no longer filled by the host) while the
        // second's avatar loads there: the avatar goes with the field, none is left outside a field.
        [Fact]
        public void AnAvatarLoadedAfterTheFieldWentIsDestroyed()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            using var run = enterField(server, port);

            // Ids that earlier tests' loads left in the static set are not this load's.
            var earlier = JGameAssetManager.LoadingAvatarIds.ToList();
            using var second = new StartProcess("FieldClient", "--server-port", port.ToString());
            Frames.RunUntil(() => JGameAssetManager.LoadingAvatarIds.Except(earlier).Any(), 60);
            UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<Start.SceneContents>());
            JFieldScene.ClientInstance.DestroyImmediate();
            Frames.RunUntil(() => !JGameAssetManager.LoadingAvatarIds.Except(earlier).Any());
            for (int i = 0; i < 3; i++) EngineLoop.Step();

            Assert.DoesNotContain("NullReferenceException", run.Output);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<JAvatar>());
        }

        // A player asks twice to start the battle (C2FS_StartBattle with its map), then ends it (C2FS_ForceEndBattle): the
        // field made for the battle is kept as the main field, and the end clears it (the server changes to its clear scene).
        [Fact]
        public void TheBattleFieldIsKeptAndClearedAtTheEnd()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            using var run = enterField(server, port);

            for (int i = 0; i < 2; i++)
            {
                JGameNetClient.NetSendMessage(eNetPeerType.Server, JNetMessage.MakeSimple("C2FS_StartBattle", "DinoAdventureVillage"));
                float later = Time.time + 1f;
                Frames.RunUntil(() => Time.time > later);
            }
            JGameNetClient.NetSendMessage(eNetPeerType.Server, JNetMessage.MakeSimple("C2FS_ForceEndBattle"));

            Frames.RunUntil(() => server.Output.Any(l => l.Contains("[ChangeScene]DivergentServerClearField")));
        }

        // Once the FieldServer is ready on the port, a FieldClient runs here until it has entered the server's field.
        static SceneRun enterField(StartProcess server, int port)
        {
            server.WaitFor("[FieldServer] ready on port " + port, 60);
            var run = new SceneRun("FieldClient", "--server-port", port.ToString());
            Frames.RunUntil(() => run.Output.Contains("[FieldClient] pawns around:"), 60);
            return run;
        }

        // With no field server at the port the entry ends at the failed connect: EnterFieldAsync answers false and the
        // client goes on (it quits), instead of sending the entry request on no connection.
        [Fact]
        public void EnteringWithNoFieldServerAnswersFalse()
        {
            using var run = new SceneRun("FieldClient", "--server-port", StartProcess.FreePort().ToString()).UntilQuit(60);

            Assert.Contains("[FieldClient] login: \"\"", run.Output);
            Assert.Contains("[Login] Connection Fail.", run.Output);
            Assert.Contains("[FieldClient] entered: False", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // An avatar's net data travels without its table rows: the receiver finds its own rows by key (the avatar's
        // stats, the skill's type and level list), where copies of the rows lacked what the tables link on load.
        [Fact]
        public void AvatarNetDataTravelsByKeysAndFindsTheReceiversRows()
        {
            JGameDataInfoManager.LoadAll();
            var detail = new JNetData_AvatarDetail
            {
                Avatar = new JNetData_Avatar { AvatarID = 7, AvatarKey = 22000110, Level = 1 },
                ItemInventory = new JNetData_ItemInventory(),
                SkillInventory = new JNetData_SkillInventory(),
            };
            detail.SkillInventory.AddSkill(new JNetData_Skill { SkillID = 8, SkillKey = 22000121, SkillLevelSet = 1 });
            _ = detail.Avatar.DataInfo_Avatar;

            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            JSerialization.Serialize(writer, detail);
            writer.Flush();
            stream.Position = 0;
            var read = JSerialization.Deserialize<JNetData_AvatarDetail>(new BinaryReader(stream));

            Assert.Same(JGameDataInfoManager.FindAvatar(22000110), read.Avatar.DataInfo_Avatar);
            Assert.NotNull(read.Avatar.DataInfo_Avatar.DefaultStat);
            read.Avatar.ComputeCharacterState(true);
            Assert.Equal(200, read.Avatar.BaseStat.HP);
            var skill = read.SkillInventory.FindSkillByKey(22000121);
            Assert.Same(JGameDataInfoManager.FindSkill(22000121), skill.DataInfo_Skill);
            Assert.Equal(1, skill.SkillLevel);
            Assert.Equal(2f, skill.MaxCoolTime);
        }

        // A skill whose type is not in the tables cannot be made into a learnt skill: it is reported and left out.
        [Fact]
        public void ASkillOfNoSkillTypeIsReportedNotThrown()
        {
            var skills = new GameObject("Avatar").AddComponent<JAvatarSkillController>();

            Assert.Null(skills.CreateSkillInfo(new JDataInfo_Skill { Key = 1, SkillTypeKey = 0, Level = 1 }, 1));
        }
    }
}
