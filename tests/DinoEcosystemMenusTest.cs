using Xunit;

namespace Tests
{
    // DinoEcosystem's world menus (the DinoEcosystem start, its own process): help, settings, the camera, post and friends
    // over the virtual content server's data, as the player works them (--step, see start/Scenes.DinoEcosystemMenus.cs).
    public class DinoEcosystemMenusTest
    {
        static StartProcess world(params string[] steps)
        {
            var args = new System.Collections.Generic.List<string> { "DinoEcosystem", "--step", "world dino1", "--step", "tutorial skip" };
            foreach (var step in steps) { args.Add("--step"); args.Add(step); }
            var client = new StartProcess(args.ToArray());
            client.WaitFor("[DinoEcosystem] tutorial skipped: window closed True", 90);
            return client;
        }

        // The help window opens on its first page; Next and Prev turn the pages (image and description), each button
        // off at its end, and Next on the last page stays there.
        [Fact]
        public void HelpPagesAreTurned()
        {
            using var client = world("help open", "help next", "help next", "help next", "help prev");
            client.WaitFor("[DinoEcosystem] help open: page 1 / 3, image Help1, description HelpDesc1, prev False, next True", 30);
            client.WaitFor("[DinoEcosystem] help next: page 2 / 3, image Help2, description HelpDesc2, prev True, next True");
            client.WaitFor("[DinoEcosystem] help next: page 3 / 3, image Help3, description HelpDesc3, prev True, next False");
            client.WaitFor("[DinoEcosystem] help prev: page 2 / 3, image Help2, description HelpDesc2, prev True, next True");
        }

        // The quality buttons pick the last three quality levels; "main lobby" leaves the world for the lobby; quit ends
        // the program.
        [Fact]
        public void SettingsSetTheQualityGoBackToTheLobbyAndQuit()
        {
            using (var client = world("settings Lower", "settings Normal", "settings Higher", "settings lobby"))
            {
                client.WaitFor("[DinoEcosystem] settings quality Lower: level 3 High", 30);
                client.WaitFor("[DinoEcosystem] settings quality Normal: level 4 Very High");
                client.WaitFor("[DinoEcosystem] settings quality Higher: level 5 Ultra");
                client.WaitFor("[DinoEcosystem] settings lobby: lobby shown True, world shown False, settings closed True", 30);
            }
            using (var client = world("settings quit"))
            {
                client.WaitFor("[DinoEcosystem] settings quit", 30);
                client.WaitFor("OnApplicationQuit", 30);
            }
        }

        // A right-button drag pans the camera against the drag (right -> left, up -> back) at the same height; the wheel
        // moves it along its view, nearer and back.
        [Fact]
        public void TheCameraPansAndZooms()
        {
            using var client = world("camera pan 100,0", "camera pan 0,100", "camera zoom 1", "camera zoom -1");
            client.WaitFor("[DinoEcosystem] camera pan 100,0: left, no depth, same height", 30);
            client.WaitFor("[DinoEcosystem] camera pan 0,100: no side, back, same height");
            client.WaitFor("[DinoEcosystem] camera zoom 1: no side, forward, nearer");
            client.WaitFor("[DinoEcosystem] camera zoom -1: no side, back, farther");
        }

        // The welcome post is listed, read (its subject, sender and text shown, marked read) and removed; remove all
        // empties the box.
        [Fact]
        public void PostIsReadRemovedAndAllRemoved()
        {
            using (var client = world("post open", "post read", "post remove"))
            {
                client.WaitFor("[DinoEcosystem] post open: 1 shown [환영합니다.] of 1, empty shown False", 30);
                client.WaitFor("[DinoEcosystem] post read: 환영합니다. from CybeLia: 안녕, 루카에 접속하신걸 환영해요!!, opened True");
                client.WaitFor("[DinoEcosystem] post remove: 0 shown [] of 0, empty shown True");
            }
            using (var client = world("post open", "post removeall"))
                client.WaitFor("[DinoEcosystem] post removeall: 0 shown [] of 0, empty shown True", 30);
        }

        // The friend list shows the friends; a search by name lists users of that name, a request to one moves it to the
        // requests (sent), and accepting a received request makes a friend of it.
        [Fact]
        public void FriendsAreListedFoundRequestedAndAccepted()
        {
            using var client = world("friends list", "friends find 공룡", "friends request", "friends requests", "friends accept", "friends list");
            client.WaitFor("[DinoEcosystem] friends list: 1 / 20, rows are the friends True", 30);
            Assert.EndsWith(" found, names 공룡", client.WaitFor("[DinoEcosystem] friends find 공룡: "));
            client.WaitFor("[DinoEcosystem] friends request to 공룡: found rows one fewer True, requested True");
            client.WaitFor("[DinoEcosystem] friends requests: 3 / 20 [Send Recv Send], newest 공룡");
            client.WaitFor("[DinoEcosystem] friends accept: requests 2 / 20, friends 1 -> 2, befriended True, still requested False");
            client.WaitFor("[DinoEcosystem] friends list: 2 / 20, rows are the friends True");
        }

        // The requests tab clicked before the friend list's rows are in: the list still gets every friend's row, and the
        // requests only theirs.
        [Fact]
        public void FriendRowsComeIntoTheListWhenTheRequestsAreClickedMeanwhile()
        {
            using var client = world("friends accept", "friends switch list,requests");
            client.WaitFor("[DinoEcosystem] friends switch list,requests: list [DeListItem_FriendList DeListItem_FriendList], find [], requests [DeListItem_FriendRequest]", 60);
        }

        // The list clicked while a search waits for its results: the list keeps only the friends, and the search, left,
        // puts nothing anywhere.
        [Fact]
        public void ASearchLeftForTheListPutsNoRowsIntoIt()
        {
            using var client = world("friends switch find 공룡,list");
            client.WaitFor("[DinoEcosystem] friends switch find 공룡,list: list [DeListItem_FriendList], find [], requests []", 60);
        }
    }
}
