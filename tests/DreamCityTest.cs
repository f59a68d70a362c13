using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    // DreamCity: its field server (DreamCityServer, DcfsServerRoot) and its client (DreamCity, DcRoot), each in its own
    // process, the client reaching the server over TCP on 127.0.0.1.
    public class DreamCityTest
    {
        // The title's press-to-start, F12's server address box (the default address), the ID and password through
        // DcVirtualContentServer, then C2FS_LoginField answered "ok": the character pick is shown. A character picked (the
        // address saved), the run ends (--frames): the next start's address box holds the address typed.
        [Fact]
        public void LoginReachesTheFieldServerAndTheAddressIsKeptForTheNextStart()
        {
            // The saved address lives in PlayerPrefs, in the user's data folder: this test has its own.
            var data = Directory.CreateTempSubdirectory("DreamCityTest-").FullName;
            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            try
            {
                int port = StartProcess.FreePort();
                using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
                server.WaitFor("[DreamCityServer] ready on port " + port, 60);
                using (var client = new StartProcess("DreamCity", "--server-port", port.ToString(), "--frames", "600", "--step", "address localhost",
                    "--step", "login mayor1,pw", "--step", "pick 0"))
                {
                    client.WaitFor("[DreamCity] title: press to start True, login page False", 60);
                    client.WaitFor("[DreamCity] address box shown True: 127.0.0.1");
                    client.WaitFor("[DreamCity] login page True, server localhost");
                    client.WaitFor("[DreamCity] logged in as mayor1: character pick shown", 30);
                    server.WaitFor("C2FS_LoginField:");
                    client.WaitFor("[DreamCity] picked character Character1: room window True, saved user mayor1 server localhost");
                    client.WaitForExit(60);
                }
                using var next = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "address 127.0.0.1");
                next.WaitFor("[DreamCity] address box shown True: localhost", 60);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
                Directory.Delete(data, true);
            }
        }

        // With no field server to reach, the login is refused and its message shown (the pick page stays hidden).
        [Fact]
        public void LoginWithoutAFieldServerShowsItsMessage()
        {
            int port = StartProcess.FreePort();
            using var client = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw");
            client.WaitFor("[DreamCity] login refused: [ERROR]FieldServerLoginFailed", 60);
        }

        // A character picked (the room window opens, the login saved); as admin, two rooms made with a name and a map
        // from the room list, one removed (C2FS_RemoveRoom answered "ok"), the other joined; its users listed.
        [Fact]
        public void CharacterPickThenRoomsAreMadeRemovedAndJoined()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var client = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 2",
                "--step", "admin", "--step", "make City1,Default", "--step", "make Spare,Island", "--step", "remove Spare",
                "--step", "join City1", "--step", "users 1");
            client.WaitFor("[DreamCity] picked character Character3: room window True, saved user mayor1 server 127.0.0.1", 60);
            client.WaitFor("[DreamCity] room list: remove button shown True");
            client.WaitFor("[DreamCity] made Spare,Island: rooms City1(Default, 0 users), Spare(Island, 0 users)");
            client.WaitFor("[DreamCity] removed Spare: True, rooms City1(Default, 0 users)");
            client.WaitFor("[DreamCity] joined City1: True, start button shown True");
            client.WaitFor("[DreamCity] room City1 users: mayor1");
        }

        // Two players in a room; one starts the city: both enter DcScene_DreamCity (its main window with the role pick),
        // and each role picked reaches the server and the other client. A third player is refused the started room.
        [Fact]
        public void StartingTheCityTakesEveryoneInAndRolesReachTheOthers()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "role 1");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "wait 1", "--step", "role 2");
            mayor.WaitFor("[DreamCity] room City1 users: mayor1, builder1", 60);
            builder.WaitFor("[DreamCity] room City1 users: mayor1, builder1", 60);
            mayor.WaitFor("[DreamCity] in the city: True, main window True, role pick True, lobby window False", 30);
            builder.WaitFor("[DreamCity] in the city: True, main window True, role pick True, lobby window False", 30);
            using var late = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login visitor1,pw", "--step", "pick 2", "--step", "join City1");
            late.WaitFor("[DreamCity] joined City1: False, start button shown True, refused: The room is already started.", 60);
            mayor.WaitFor("[DreamCity] role Mayor: sim user DcSimUser_Mayor, role pick False, goal popup True", 30);
            builder.WaitFor("[DreamCity] role Construction: sim user DcSimUser_Construction", 30);
            builder.WaitFor("[FS2Noti_ChoiceSimUserType]");
            mayor.WaitFor("[FS2Noti_ChoiceSimUserType]");
            server.WaitFor("[C2FS_ChoiceSimUserType]");
        }

        // The mayor plans a road (tile 5,5), a housing zone and a business zone (2x2 from the tile) on the grid through
        // the mayor window and the mouse; each confirmed plan (C2FS_MakePlanTileGroup) comes back to every client of the
        // room. Cancel deletes the mayor's last building plan on the mayor's client only (it sends nothing).
        [Fact]
        public void MayorsPlansReachEveryClientAndCancelDeletesTheLast()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "role 1",
                "--step", "plan 0,5,5", "--step", "plan 1,10,10", "--step", "plan 2,20,20", "--step", "cancel");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "role 2", "--step", "wait 4", "--step", "plans");
            mayor.WaitFor("[DreamCity] mayor window shown True", 60);
            mayor.WaitFor("[DreamCity] planned Housing at 10,10: 2 groups Road (5, 5)-(5, 5), Housing (10, 10)-(12, 12)", 30);
            server.WaitFor("[C2FS_MakePlanTile]");
            mayor.WaitFor("[DreamCity] cancelled: 2 groups Road (5, 5)-(5, 5), Housing (10, 10)-(12, 12)", 30);
            builder.WaitFor("[DreamCity] plans: 3 groups Road (5, 5)-(5, 5), Housing (10, 10)-(12, 12), Business (20, 20)-(22, 22)", 30);
        }

        // The mayor plans a road and a housing zone; the construction worker's "construct all" (C2FS_ConstructAllTiles)
        // builds every planned tile on both clients, and a car starts on the built road.
        [Fact]
        public void ConstructAllBuildsThePlannedTilesOnEveryClient()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "role 1",
                "--step", "plan 0,5,5", "--step", "plan 1,10,10", "--step", "wait 6", "--step", "built");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "role 2", "--step", "wait 4", "--step", "construct");
            var built = builder.WaitFor("[DreamCity] constructed: Road (5, 5), Housing (10, 10), ", 60);
            Assert.Contains("; cars 1;", built);
            server.WaitFor("[C2FS_ConstructAllTiles]");
            var seen = mayor.WaitFor("[DreamCity] built: ", 30);
            Assert.Equal(built.Substring(built.IndexOf(": ")), seen.Substring(seen.IndexOf(": ")));
        }

        // The mayor plans a one-tile road; the construction worker staffs it (C2FS_MakeSimCharacter): a worker appears on
        // both clients (its owner's with authority, the other's a simulated proxy), walks to the tile and builds it
        // (C2FS_ConstructTile); both clients show the built road, and the worker, with no plan tile left, is gone.
        [Fact]
        public void AStaffedWorkerWalksToThePlanAndBuildsItOnEveryClient()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "role 1",
                "--step", "plan 0,5,5", "--step", "workers", "--step", "wait 16", "--step", "built");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "role 2", "--step", "wait 4", "--step", "staff 5,5",
                "--step", "wait 16", "--step", "built");
            builder.WaitFor("[DreamCity] workers: Worker_01 Authority at (5, 5)", 60);
            mayor.WaitFor("[DreamCity] workers: Worker_01 SimulatedProxy at (5, 5)", 30);
            server.WaitFor("[C2FS_MakeSimCharacter]");
            server.WaitFor("[C2FS_ConstructTile]", 30);
            builder.WaitFor("[DreamCity] built: Road (5, 5); cars 0; plans 1 groups Road (5, 5)-(5, 5); workers 0", 30);
            mayor.WaitFor("[DreamCity] built: Road (5, 5); cars 0; plans 1 groups Road (5, 5)-(5, 5); workers 0", 30);
        }

        // Two players in a room; one leaves (C2FS_LeaveRoom): the room list shows again for it, and the other's refreshed
        // user list holds only itself.
        [Fact]
        public void LeavingARoomTakesTheUserOffItsList()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "users 1");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "leave");
            builder.WaitFor("[DreamCity] room City1 users: mayor1, builder1", 60);
            builder.WaitFor("[DreamCity] left City1: room list True, room window False", 30);
            // The mayor's second list (users 1, refreshed after the builder left) holds only the mayor.
            Assert.True(SpinWait.SpinUntil(() => mayor.Output.Count(l => l.Contains("[DreamCity] room City1 users:")) == 2, 30000));
            Assert.EndsWith("[DreamCity] room City1 users: mayor1", mayor.Output.Last(l => l.Contains("[DreamCity] room City1 users:")));
        }

        // In the city, one player goes back to the lobby (its title window, the city scene closed); the other ends the
        // city (C2FS_ForceEndDreamCity): the end notice reaches both.
        [Fact]
        public void BackToTheLobbyAndEndingTheCity()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "wait 3", "--step", "end");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "lobby");
            builder.WaitFor("[DreamCity] back in the lobby: True, title window True, main window False, city False", 60);
            server.WaitFor("[C2FS_ForceEndDreamCity]", 30);
            mayor.WaitFor("[Network][FS2Noti_Field_EndBattle]", 30);
            builder.WaitFor("[Network][FS2Noti_Field_EndBattle]", 30);
        }

        // The mayor plans a one-tile road, a housing zone, then a road (an L from 5,5 to 7,7: the zone's size stays the
        // plan size); construct all builds them. On both clients each road tile shows the model its road neighbours pick
        // (ends, straights, the corner, turned to fit; the lone road its base model), a car drives along the L road, and
        // the trees, rocks and billboards are placed; the mayor's right-drag pans the camera over the ground and the wheel
        // zooms it in and out; turned out further than the size allows, the size stays above zero.
        [Fact]
        public void TheCityViewMatchesRoadsMovesCarsAndTheCamera()
        {
            int port = StartProcess.FreePort();
            using var server = new StartProcess("DreamCityServer", "--port", port.ToString());
            server.WaitFor("[DreamCityServer] ready on port " + port, 60);
            using var mayor = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login mayor1,pw", "--step", "pick 0",
                "--step", "make City1,Default", "--step", "join City1", "--step", "users 2", "--step", "start", "--step", "role 1",
                "--step", "plan 0,40,40", "--step", "plan 1,20,20", "--step", "plan 0,5,5", "--step", "wait 6", "--step", "view", "--step", "pan 100,0",
                "--step", "zoom 1,1", "--step", "zoom -1,1", "--step", "zoom -2,1");
            mayor.WaitFor("[DreamCity] joined City1: True", 60);
            using var builder = new StartProcess("DreamCity", "--server-port", port.ToString(), "--step", "login builder1,pw", "--step", "pick 1",
                "--step", "join City1", "--step", "users 2", "--step", "city", "--step", "role 2", "--step", "wait 4", "--step", "construct", "--step", "view");
            const string roads = "[DreamCity] roads: (5, 5) Road_End 0, (6, 5) Road_Straight 0, (7, 5) Road_Corner 0, (7, 6) Road_Straight 90, (7, 7) Road_End 90, (40, 40) Road_Single 0";
            builder.WaitFor(roads, 60);
            mayor.WaitFor(roads, 30);
            foreach (var client in new[] { builder, mayor })
            {
                var cars = Regex.Matches(client.WaitFor("[DreamCity] cars: ", 10), @"(\([^)]*\)) -> (\([^)]*\))");
                Assert.Equal(2, cars.Count);
                Assert.Contains(cars, car => car.Groups[1].Value != car.Groups[2].Value);
                client.WaitFor("[DreamCity] placed: trees 100, rocks 100, billboards 20, all on the ground True", 10);
            }
            var pan = Regex.Match(mayor.WaitFor("[DreamCity] panned 100,0: camera (500.00, 800.00, 500.00) -> (", 20), @"-> \(([\d.]+), 800.00, 500.00\)$");
            Assert.True(pan.Success);
            Assert.InRange(double.Parse(pan.Groups[1].Value, CultureInfo.InvariantCulture), 400, 499.5);
            var zoomIn = Regex.Match(mayor.WaitFor("[DreamCity] zoomed 1,1: size 5 -> ", 10), @"-> ([\d.]+)$");
            var zoomOut = Regex.Match(mayor.WaitFor("[DreamCity] zoomed -1,1: size ", 10), @"-> ([\d.]+)$");
            Assert.True(double.Parse(zoomIn.Groups[1].Value, CultureInfo.InvariantCulture) > 5);
            Assert.True(double.Parse(zoomOut.Groups[1].Value, CultureInfo.InvariantCulture) < double.Parse(zoomIn.Groups[1].Value, CultureInfo.InvariantCulture));
            var zoomPast = Regex.Match(mayor.WaitFor("[DreamCity] zoomed -2,1: size ", 10), @"-> ([\d.]+)$");
            Assert.True(zoomPast.Success && double.Parse(zoomPast.Groups[1].Value, CultureInfo.InvariantCulture) > 0, zoomPast.Value);
        }
    }
}
