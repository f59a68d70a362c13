using System;
using System.IO;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;
using Zensator.Network;

namespace Tests
{
    // The JOne client (start JOne: JoRoot with its virtual content server, single mode): the root wakes, loads JOne's
    // workbook and the lobby scene opens the login window, where the player logs in (--login ID:PASSWORD)
    // or signs up (--signup ID:PASSWORD), then picks a character (--character KEY) that enters the field.
    public class JOneTest : IDisposable
    {
        readonly eProjectName _projectName = JGameBase.ProjectName;
        readonly string _guiPath = JWindow_base.GuiPath;
        readonly string _prefs = PlayerPrefs.filePath;

        public JOneTest()
        {
            reset();
            // The saved login is the test's own.
            PlayerPrefs.filePath = Path.Combine(Path.GetTempPath(), "JOneTest-" + Guid.NewGuid().ToString("N") + ".json");
        }

        public void Dispose()
        {
            Frames.Reset();
            reset();
            File.Delete(PlayerPrefs.filePath);
            PlayerPrefs.filePath = _prefs;
            // JoRoot points the shared statics at JOne; the other tests' games are the default one.
            JGameBase.ProjectName = _projectName;
            JWindow_base.GuiPath = _guiPath;
            JGameDataInfoManager.Instance?.Clear();
        }

        // The static virtual content server and its test data, the tables and the cached window prefabs are dropped.
        static void reset()
        {
            JAssetManager.ReleaseCachingAssets();
            JGameDataInfoManager.Instance?.Clear();
            Frames.ResetVirtualContentServer();
        }

        [Fact]
        public void LoginWithIdAndPasswordOpensTheServerSelection()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret").UntilQuit(60);
            Assert.Contains("[DataInfo]Loaded", run.Output);
            Assert.Contains("JOneDataTable.xlsx", run.Output);
            Assert.Contains("[JOne] JWindow_LobbyLogin open", run.Output);
            Assert.Contains("[JOne] logged in as tester: server selection open", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("tester", PlayerPrefs.GetString("LoginUserID", ""));
        }

        [Fact]
        public void LoginWithoutPasswordIsRefusedWithItsMessage()
        {
            using var run = new SceneRun("JOne", "--login", "tester:").UntilQuit(60);
            Assert.Contains("[JOne] message: Please Enter A Password.", run.Output);
            Assert.DoesNotContain("logged in", run.Output);
        }

        // The engine answers a sign-up with "" (no error); the new user is signed in, saved and the lobby opens.
        [Fact]
        public void SignUpOpensTheLobbyAndSavesTheLogin()
        {
            using var run = new SceneRun("JOne", "--signup", "newbie:pw1").UntilQuit(60);
            Assert.Contains("[JOne] signed up as newbie: lobby open", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
            Assert.Equal("newbie", PlayerPrefs.GetString("LoginUserID", ""));
        }

        // The virtual field server: any server, the lobby opens with its character list (avatars 21000002 to 21000014 by
        // name, and an empty slot); the character 21000005 clicked there enters the field GameSetting.StartFieldName with it.
        [Fact]
        public void PickingACharacterEntersTheFieldWithIt()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000005").UntilQuit(90);
            Assert.Contains("[JOne] JWindow_LobbyMain open", run.Output);
            Assert.Contains("[JOne] characters: 21000002 TestHeroine, 21000003 Hero03, 21000004 Hero04, 21000005 Hero05, 21000006 Hero06, "
                + "21000007 Hero07, 21000008 Hero08, 21000009 Hero09, 21000010 Hero10, 21000011 Hero11, 21000012 Hero12, 21000013 Hero13, "
                + "21000014 Hero14, empty", run.Output);
            Assert.Contains("[JOne] entered field Test_InstanceField (scene Test_InstanceField) with avatar 21000005", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // Single mode (--single): login makes the game instance with JoRoot's test data (the items, the skills of avatar
        // 21000001); the character picked enters the field with the staff in its hand and the staff's skills on the
        // quick slots 1 to 0 (storage slot 2 held the ring; items and skills set by Guid were read by ItemID/SkillID).
        [Fact]
        public void SingleModeEntersTheFieldWithTheStaffAndItsSkillsOnTheQuickSlots()
        {
            using var run = new SceneRun("JOne", "--single", "--login", "tester:secret", "--character", "21000002").UntilQuit(90);
            Assert.Contains("[JOne] single mode: login \"\"", run.Output);
            Assert.Contains("[JOne] JWindow_CharacterSelection open", run.Output);
            Assert.Contains("[JOne] entered field Test_InstanceField (scene Test_InstanceField) with avatar 21000002", run.Output);
            Assert.Contains("[JOne] single mode: weapon 100001 TwoHand_Staff; quick slots: skill 30003001, skill 30003011, skill 30003021, "
                + "skill 30003031, skill 30003041, skill 30003051, skill 30003061, skill 30003071, skill 30003081, skill 30003091", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // Through the FieldServer over TCP (--server-port): the character clicked in the list enters the server's field with it.
        [Fact]
        public void PickingACharacterEntersTheFieldServersField()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            server.WaitFor("[FieldServer] ready on port " + port, 60);
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--server-port", port.ToString()).UntilQuit(90);
            Assert.Contains("[JOne] JWindow_CharacterSelection open", run.Output);
            Assert.Contains("[LoginField] Succeed", run.Output);
            Assert.Contains("[JOne] entered field TestField (scene DinoAdventureVillage) with avatar 21000002", run.Output);
        }

        // Two players on the FieldServer (--server-port): the first (here, staying in the field with --watch) sees the
        // second, who enters after it (its own process), as a player icon on its field window's minimap.
        [Fact]
        public void TheMinimapShowsThePlayerWhoEntersTheFieldServersFieldLater()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("FieldServer", "--port", port.ToString());
            server.WaitFor("[FieldServer] ready on port " + port, 60);
            using var first = new SceneRun("JOne", "--login", "first:pw", "--character", "21000002", "--server-port", port.ToString(), "--watch");
            Frames.RunUntil(() => first.Output.Contains("[JOne] watching in "), 90);
            using var second = new StartProcess("JOne", "--login", "second:pw", "--character", "21000002", "--server-port", port.ToString(), "--watch");
            second.WaitFor("[JOne] watching in ", 90);
            var minimap = Zensator.Game.JOne.JWindow_FieldMain.Instance.SubWindow_MiniMap.ObjectRoot;
            Frames.RunUntil(() => Array.Exists(minimap.GetComponentsInChildren<UnityEngine.UI.Image>(), icon => icon.name.StartsWith("MiniMap_Player")), 30);
            Assert.Contains("[JOne] sees ", first.Output);
        }

        // The field window (--job field): HP and MP with their bars and the FPS; the minimap shows the field's two monsters
        // (a normal and a named one); F attacks the goblin in front, which the window shows as the target with its name
        // and HP; I, O and P open the inventory with the equipment, the skills and the status, and
        // close them when pressed again; the cursor shows while the window just toggled is open (it stayed shown with
        // every window closed, the field window being always open).
        [Fact]
        public void TheFieldWindowShowsHpMpTheMinimapAndItsKeysToggleTheWindows()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--job", "field").UntilQuit(90);
            Assert.Contains("[JOne] HP 200 / 200 (bar 1.00), MP 50 / 50 (bar 1.00), FPS shown", run.Output);
            Assert.Contains("[JOne] minimap: MiniMap_NamedMonster, MiniMap_NormalMonster; monsters 2", run.Output);
            Assert.Contains("[JOne] target: Goblin, HP 192 / 200, states 0", run.Output);
            Assert.Contains("[JOne] key I: inventory True, equipment True, skills False, status False; cursor shown", run.Output);
            Assert.Contains("[JOne] key O: inventory True, equipment True, skills True, status False; cursor shown", run.Output);
            Assert.Contains("[JOne] key P: inventory True, equipment True, skills True, status True; cursor shown", run.Output);
            Assert.Contains("[JOne] key I: inventory False, equipment False, skills True, status True; cursor hidden", run.Output);
            Assert.Contains("[JOne] key P: inventory False, equipment False, skills False, status False; cursor hidden", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // The inventory (--job inventory): the storage slots, the tooltip, use (potion) and equip (bow) by double click,
        // unequip by double clicking the equipment slot, an item dragged to quick slot 1 stays in its slot and key 1 uses
        // it, an item dragged to an empty slot moves there.
        [Fact]
        public void TheInventoryUsesEquipsAndDragsItems()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--job", "inventory").UntilQuit(90);
            var output = run.Output;
            string storage(string items) => items + string.Concat(System.Linq.Enumerable.Repeat(" Empty", 25 - items.Split(' ').Length)) + " Add +75 locked";
            Assert.Contains("[JOne] storage: " + storage("1000 1001 Empty 100051") + "; right hand 100061", output);
            Assert.Contains("[JOne] tooltip: Blue Potion, sells for 70", output);
            Assert.Contains("[JOne] double click 1000: used True", output);
            Assert.Contains("[JOne] double click 100051: right hand 100051, storage: " + storage("1000 1001 100061"), output);
            Assert.Contains("[JOne] double click the right hand: right hand empty, storage: " + storage("1000 1001 100061 100051"), output);
            Assert.Contains("[JOne] drag 1001 to quick slot 1: quick slot 1 item 1001 (BluePotion), storage: " + storage("1000 1001 100061 100051"), output);
            Assert.Contains("[JOne] key 1: 1001 used True", output);
            Assert.Contains("[JOne] drag slot 2 to slot 5: storage: " + storage("1000 Empty 100061 100051 1001"), output);
            Assert.DoesNotContain("Exception", output);
        }

        // The skills (--job skills): the tree of the weapon in hand with the skill points, the staff's tree picked in the
        // dropdown; its first skill dragged to quick slot 2 is linked there, its passive skill is refused (quick slot 3
        // keeps the sword's skill the content server put there); key 2 uses the skill, whose action hits the goblin in
        // front and slows it, a state the field window shows.
        [Fact]
        public void TheSkillWindowShowsEachWeaponsTreeAndRefusesPassiveSkillsOnQuickSlots()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--job", "skills").UntilQuit(90);
            Assert.Contains("[JOne] skill points 10/100; tree: 30001001 Action, 30001011 Action, 30001021 Action", run.Output);
            Assert.Contains("[JOne] staff's tree: 30003001 Action, 30003011 Action, 30003021 Passive", run.Output);
            Assert.Contains("[JOne] drag 30003001 to quick slot 2: skill 30003001; drag 30003021 to quick slot 3: skill 30001021", run.Output);
            Assert.Contains("[JOne] key 2: target Goblin, HP 199 / 200, states DEC_MSP x1 (slots shown 1)", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // The status window (--job status): the avatar's name, level, HP and MP.
        [Fact]
        public void TheStatusWindowShowsTheAvatar()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--job", "status").UntilQuit(90);
            Assert.Contains("[JOne] status: Test Heroine, level 1, HP 200 / 200, MP 50 / 50", run.Output);
            Assert.DoesNotContain("Exception", run.Output);
        }

        // The stores (--job stores): the NPC store's tabs each show their page and keep the money's check mark, the money
        // is paid from the warehouse, the amount pad opens below an item and closes with a change of tab; the store
        // opens at its purchase tab and changes tabs.
        [Fact]
        public void TheStoresChangeTabsAndTheNpcStoreOpensItsAmountPad()
        {
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--character", "21000002", "--job", "stores").UntilQuit(90);
            var output = run.Output;
            Assert.Contains("[JOne] NPC store tab Sell: buy, sell, buy back hidden shown hidden; inventory, warehouse money checked unchecked", output);
            Assert.Contains("[JOne] NPC store tab ReBuy: buy, sell, buy back hidden hidden shown; inventory, warehouse money checked unchecked", output);
            Assert.Contains("[JOne] NPC store tab Buy: buy, sell, buy back shown hidden hidden; inventory, warehouse money checked unchecked", output);
            Assert.Contains("[JOne] NPC store pays from the warehouse: inventory, warehouse money unchecked checked", output);
            Assert.Contains("[JOne] amount pad under Canvas at (300.00, 250.00, 0.00) (item at (300.00, 400.00, 0.00))", output);
            Assert.Contains("[JOne] NPC store tab Sell: amount pad closed", output);
            Assert.Contains("[JOne] store tab Purchase, Equipment", output);
            Assert.Contains("[JOne] store tab 3, Equipment", output);
            Assert.DoesNotContain("Exception", output);
        }

        // Lobby rooms (--job rooms, the content server's hub ClientHub at --url): the listed room is removed (joining it
        // then is refused), a room is
        // made and the player is in it; a guest (another client of the hub) enters, chats (the line comes out in the
        // messenger's colours), the player answers (the guest gets it), the guest leaves; the game starts in the field.
        [Fact]
        public void LobbyRoomsListMakeRemoveChatAndStartTheGame()
        {
            int port = StartProcess.FreePort();
            using var hub = new StartProcess("ClientHub", "--port", port.ToString());
            hub.WaitFor("[ClientHub] ready on port " + port, 60);
            using var run = new SceneRun("JOne", "--login", "tester:secret", "--job", "rooms", "--url", "http://127.0.0.1:" + port + "/api");
            Frames.RunUntil(() => run.Output.Contains("[JOne] room made"), 60);
            var output = run.Output;
            Assert.Contains("[JOne] rooms: [TestRoom]()-LobbyRoom", output);
            Assert.Contains("[JOne] removed the selected room: rooms none", output);
            Assert.Contains("[JOne] join the removed room: [Error] There is not exist the room-", output);
            var made = output.Substring(output.IndexOf("[JOne] room made"));
            Assert.StartsWith("[JOne] room made: Tester's room on Test_InstanceField, id ", made);
            Assert.Contains(", users: tester", made.Split('\n')[0]);
            string roomId = made.Split(", id ")[1].Split(',')[0];

            var heard = new System.Collections.Generic.List<string>();
            var guest = new BestHTTP.SignalRCore.HubConnection(new Uri("http://127.0.0.1:" + port + "/api/clienthub"),
                new BestHTTP.SignalRCore.JsonProtocol(new BestHTTP.SignalRCore.Encoders.LitJsonEncoder()));
            guest.On<string, string, string>("OnGroupMessage", (sender, type, message) => heard.Add(type + " " + message));
            bool joined = false;
            guest.OnConnected += connection =>
            {
                connection.Send("CSSyncUser", 777L);
                connection.Invoke<string>("AddToGroup", roomId).OnSuccess(group => joined = true);
            };
            guest.StartConnect();
            Frames.RunUntil(() => joined, 30);
            guest.Send("CSGroupMessage", "Room_UserEnter", JUtil.ToJson(new JNetData_GameRoomUser { UserGuid = 777, UserName = "Guest", RoomGuid = long.Parse(roomId) }));
            Frames.RunUntil(() => run.Output.Contains("[JOne] a user entered"), 30);
            guest.Send("CSGroupMessage", "ChatNormal", JUtil.ToJson(new JNetData_Chat { ChatType = eChatType.Normal, ChatUserType = eChatUserType.Normal, Name = "Guest", ChatMessage = "hello" }));
            Frames.RunUntil(() => heard.Exists(line => line.Contains("hi guest")), 30);
            guest.Send("CSGroupMessage", "Room_UserLeave", "777");
            run.UntilQuit(90);
            guest.StartClose();

            output = run.Output;
            Assert.Contains("[JOne] a user entered: users tester, Guest", output);
            Assert.Contains("[JOne] chat: <b><color=#32e2b3>Guest</color></b>: <color=#ffffff>hello</color>", output);
            Assert.Contains("| <b><color=#32e2b3>tester</color></b>: <color=#ffffff>hi guest</color>", output);
            Assert.Contains("[JOne] a user left: users tester", output);
            Assert.Contains("[JOne] game started: entered field Test_InstanceField with avatar 22000110", output);
            // (Login asks the hub for the lobby's group before the hub is connected, which the hub's client logs.)
            Assert.DoesNotContain("\nException:", output);
        }

        [Fact]
        public void TheLoginWindowShowsTheSavedLogin()
        {
            PlayerPrefs.SetString("LoginUserID", "saved-user");
            PlayerPrefs.Save();
            using var run = new SceneRun("JOne");
            Frames.RunUntil(() => run.Output.Contains("[JOne] login window"), 60);
            Assert.Contains("[JOne] login window: ID \"saved-user\" (saved)", run.Output);
        }
    }
}
