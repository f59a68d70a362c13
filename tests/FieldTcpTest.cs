using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Tests
{
    // Two players of a game on its field server over TCP on 127.0.0.1: the server (DinoAdventureServer,
    // DreamFantasiaServer, MetaCampusServer) and one player (the game's start with --watch, which prints what reaches
    // it) each in its own process, the other player the game's start in the test's process. What the second player
    // does goes through the game's dispatcher on the server to the first.
    public class FieldTcpTest : IDisposable
    {
        readonly string _prefs = Path.Combine(Path.GetTempPath(), "fieldtcp-prefs-" + Guid.NewGuid().ToString("N") + ".txt");

        public FieldTcpTest()
        {
            reset();
            PlayerPrefs.filePath = _prefs;
        }

        public void Dispose()
        {
            Frames.Reset();
            reset();
            PlayerPrefs.filePath = null;
            File.Delete(_prefs);
        }

        // As the games' own tests: the virtual content server's static data, the kept prefabs and icons, the tables, and what
        // a root sets on the game layer are let go or set back.
        static void reset()
        {
            JGameBase.ProjectName = eProjectName.DreamFantasia;
            JGameBase.UsingEquipItemPrefab = true;
            JWindow_base.GuiPath = null;
            JGameDataInfoManager.Instance?.Clear();
            JAssetManager.ReleaseCachingAssets();
            Frames.ResetVirtualContentServer();
            Zensator.Game.DinoAdventure.DaAssetManager._icons.Clear();
            Zensator.Game.DreamFantasia.DfAssetManager._icons.Clear();
            Zensator.Game.MetaCampus.McAssetManager._icons.Clear();
        }

        // The server and the first player (watching) in their own processes, the second in this one; both in the village
        // and each sees the other's avatar.
        sealed class TwoPlayers : IDisposable
        {
            public readonly StartProcess Server, First;
            public readonly SceneRun Second;
            public readonly long FirstAvatarID;

            public TwoPlayers(string game)
            {
                int port = StartProcess.FreePort();
                try
                {
                    Server = new StartProcess(game + "Server", "--port", port.ToString());
                    Server.WaitFor("[" + game + "Server] ready on port " + port, 60);
                    First = new StartProcess(game, "--server-port", port.ToString(), "--login", login(game, "first"), "--watch");
                    var line = First.WaitFor("[" + game + "] watching in ", 90);
                    FirstAvatarID = long.Parse(Regex.Match(line, @"my avatar .*?#(\d+)").Groups[1].Value);
                    Second = new SceneRun(game, "--server-port", port.ToString(), "--login", login(game, "second"), "--watch");
                    Until(() => Mine != null && Other != null);
                    Sees("[" + game + "] sees " + Mine.Nickname + "#" + Mine.AvatarID + " ");
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }

            // MetaCampus's start takes --login ID,PASSWORD; the others ID:PASSWORD.
            static string login(string game, string id) => id + (game == "MetaCampus" ? ",pw" : ":pw");

            public JAvatar Mine => JFieldScene.ClientInstance == null ? null : JGameNetClient.MyAvatar;
            public JAvatar Other => JFieldScene.ClientInstance?.FindAvatar(FirstAvatarID);

            public void Until(Func<bool> done, int seconds = 90)
            {
                try
                {
                    Frames.RunUntil(() =>
                    {
                        try
                        {
                            return done();
                        }
                        catch (InvalidOperationException)
                        {
                            // Objects made off the main thread while an avatar loads: the next frame looks again.
                            return false;
                        }
                    }, seconds);
                }
                catch (TimeoutException)
                {
                    throw new TimeoutException("the second player did not get there:\n" + Second.Output + "\nfirst player:\n" + string.Join("\n", First.Output));
                }
            }

            // Runs frames here until the first player prints a line that holds each of the texts.
            public string Sees(params string[] texts)
            {
                string found = null;
                Until(() => (found = First.Output.FirstOrDefault(l => texts.All(l.Contains))) != null, 30);
                return found;
            }

            public void Dispose()
            {
                Second?.Dispose();
                First?.Dispose();
                Server?.Dispose();
            }
        }

        // Two players log into the game's field server over TCP, each sees the other's avatar in the village, and the
        // second's move reaches the first through the game's dispatcher.
        [Theory]
        [InlineData("DinoAdventure", "DinoAdventureVillage")]
        [InlineData("DreamFantasia", "DreamFantasiaVillage")]
        [InlineData("MetaCampus", "MetaCampusVillage")]
        public void PlayersSeeEachOtherAndAMoveReachesTheOther(string game, string village)
        {
            using var players = new TwoPlayers(game);
            var mine = players.Mine;
            players.Sees("[" + game + "] sees " + mine.Nickname + "#" + mine.AvatarID + " on the ground at 0.0,0.0 ");

            mine.Position = new Vector3(3, 0, 4);
            mine.ActionScriptController.NetSendPosition();

            players.Sees("[" + game + "] sees " + mine.Nickname + "#" + mine.AvatarID + " on the ground at 3.0,4.0 ");
            Assert.Equal(village, JGameNetClient.GameInstance.MyNetScene.UnitySceneName);
            Assert.Equal(village, players.Other.CurrentField.NetData.UnitySceneName);
        }

        // The second player's action, talk, damage to the first, an item drop, a change of equipment and a guard put in the
        // formation go through the server's dispatcher and reach the first player: the avatar takes the action, the talk
        // is received, the first avatar loses HP, the item lies on the ground, the avatar holds the new item, and the
        // guard enters the field beside its owner.
        [Theory]
        [InlineData("DinoAdventure")]
        [InlineData("DreamFantasia")]
        [InlineData("MetaCampus")]
        public void ActionTalkDamageDropEquipmentAndFormationReachTheOther(string game)
        {
            using var players = new TwoPlayers(game);
            var mine = players.Mine;
            var seen = "[" + game + "] sees " + mine.Nickname + "#" + mine.AvatarID + " ";

            // MetaCampus's player avatars (McStudent.xml) have no LEVEL_UP; they attack.
            var action = game == "MetaCampus" ? "ATTACK" : "LEVEL_UP";
            Assert.True(mine.ActionScriptController.ChangeActionChart(action));
            players.Sees(seen, " action " + action + " ");

            JGameNetClient.SendTalk(eTalkType.Field, eTalkMessageType.Text, "hello there");
            players.Sees("[" + game + "] talk from " + JNetDataCenter.ClientInstance.NetUser.Name + ": hello there");

            mine.ActionScriptController.NetSendDamage(new JNetData_Damage
            {
                Attacker = mine.AvatarID,
                TargetAvatars = new System.Collections.Generic.List<long> { players.FirstAvatarID },
                UseSkillKey = 30001001,
            });
            var hp = players.Sees("[" + game + "] my avatar hp 1");
            Assert.True(float.Parse(hp.Substring(hp.LastIndexOf(' ') + 1)) < players.Other.AvatarStatus.MaxHP, hp);

            // An item the second player's avatar drops (message 1007, as a kill's drop is sent) lies on the first's ground.
            mine.ActionScriptController.NetSendMessage(JNetMessage.Make(1007, new JNetData_FieldItem
            {
                NetItem = new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1100, ItemCount = 1, OwnerID = mine.AvatarID },
                Position = mine.Position + new Vector3(1, 0, 1),
            }));
            players.Sees("[" + game + "] items on the ground [1100]");

            var sword = mine.NetItemInventory.MainStorageItems.First(i => i != null && i.ItemKey == 100051);
            mine.ItemInventory.EquipItemAsync(sword, true, true).WrapErrors();
            players.Sees(seen, " equip [100051]");

            // MetaCampus's and DreamFantasia's guards are their colleagues, which their sign-ups make (McNetClient and
            // DfNetClient.MakeDefaultGuards); their test users have none. The guard is one whose avatar is in the game's table.
            if (game != "DinoAdventure")
            {
                var made = game == "MetaCampus" ? Zensator.Game.MetaCampus.McNetClient.MakeDefaultGuards() : Zensator.Game.DreamFantasia.DfNetClient.MakeDefaultGuards();
                players.Until(() => made.IsCompleted);
            }
            var guard = JNetDataCenter.ClientInstance.NetGuardAvatars.Select(g => g.Avatar).First(a => JGameDataInfoManager.FindAvatar(a.AvatarKey) != null);
            Assert.NotEqual(0, guard.AvatarID);
            JGameInstance.ClientInstance.ChangeMyGuardAvatarFormation(0, guard.AvatarID).WrapErrors();
            players.Sees("[" + game + "] sees ", "#" + guard.AvatarID + " on the ground at ");
            players.Until(() => JGameInstance.ClientInstance.MyGuards[0] != null);
            Assert.Equal(guard.AvatarID, JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs[0]);
        }
    }
}
