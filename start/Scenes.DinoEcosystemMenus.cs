// The world's menus of DinoEcosystem: help, settings, the camera, post and friends (see Scenes.DinoEcosystem.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        // The menus' prefabs as they are stored: the help window's pages (a sprite and a description each), the friend
        // window's tabs (the list's and the requests' count texts, the search's input field). The demo data the virtual
        // content server plays with (DeClientInstance.InitVirtualDatas) draws as many friends and requests every start
        // (which users they are is shuffled apart).
        static void DeMenuPrefabs()
        {
            Random.InitState(7);
            var help = DePrefab<DeWindow_Help>(DeGuiPath + "DeWindow_Help.prefab");
            help.HelpInfos = Enumerable.Range(1, 3).Select(i => new DeWindow_Help.NHelpInfo
            {
                Sprite = new Sprite { name = "Help" + i },
                Desc = DePrefabPart<Transform>(help, "HelpDesc" + i).gameObject,
            }).ToArray();

            var friend = DePrefab<DeWindow_Friend>(DeGuiPath + "DeWindow_Friend.prefab");
            friend.TabInfos[(int)DeWindow_Friend.eTab.List].Custom2.AddComponent<Text>();
            friend.TabInfos[(int)DeWindow_Friend.eTab.Request].Custom2.AddComponent<Text>();
            friend.TabInfos[(int)DeWindow_Friend.eTab.Find].Custom3.AddComponent<InputField>();
        }

        // The camera controller placed on the main avatar (it moves the avatar's camera), as the scene holds it.
        static void DeCameraRig(DeAvatar avatar)
        {
            // The scene's zoom speed: a wheel step moves the camera a few units a frame, so a slow frame's step stays
            // inside the height range (a step that would leave it is dropped whole).
            avatar.gameObject.AddComponent<DeCameraController>().Setting = new DeCameraController.NSetting { ZoomSpeed = 100f };
        }

        // One step of the player in the world's menus (--step "help open|next|prev", "settings Lower|Normal|Higher|lobby|
        // quit", "camera pan DX,DY|zoom N", "post open|read|remove|removeall", "friends list|find NAME|request|requests|
        // accept|switch FROM,TO"): the window's button pressed as a player would, and what it shows printed. Null for a step
        // it does not know.
        static async Task<bool?> DeMenuStep(HostScript host, DeRoot client, string step, string arg)
        {
            var main = client.Scene_DinoWorld.Window_DinoWorld;
            switch (step)
            {
                case "help":
                {
                    var help = await DeMenuWindow<DeWindow_Help>(host, main.OnClick_Help);
                    if (arg == "next") help.OnClick_Next();
                    if (arg == "prev") help.OnClick_Prev();
                    var shown = help.HelpInfos.Where(h => h.Desc.activeSelf).Select(h => h.Desc.name);
                    Log("[DinoEcosystem] help " + arg + ": page " + help.Page.text + ", image " + help.MainImage.sprite.name + ", description " + string.Join(",", shown)
                        + ", prev " + help.PrevButton.interactable + ", next " + help.NextButton.interactable);
                    return true;
                }
                case "settings":
                {
                    var setting = await DeMenuWindow<DeWindow_Setting>(host, main.OnClick_Setting);
                    if (arg == "lobby")
                    {
                        setting.OnClick_MainLobby();
                        var lobby = client.Scene_Lobby.Setting.Window_Lobby;
                        await host.Until(() => lobby.gameObject.activeInHierarchy, 30f);
                        Log("[DinoEcosystem] settings lobby: lobby shown " + lobby.gameObject.activeInHierarchy + ", world shown " + client.Scene_DinoWorld.gameObject.activeInHierarchy
                            + ", settings closed " + DeClosed(setting));
                        return true;
                    }
                    if (arg == "quit")
                    {
                        Log("[DinoEcosystem] settings quit");
                        setting.OnClick_AppQuit();
                        await host.Frames(1);
                        return true;
                    }
                    setting.OnClick_Quality((int)System.Enum.Parse<eQuality>(arg));
                    Log("[DinoEcosystem] settings quality " + arg + ": level " + QualitySettings.GetQualityLevel() + " " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                    return true;
                }
                case "camera":
                    return await DeCamera(host, arg);
                case "post":
                {
                    var post = await DeMenuWindow<DeWindow_Post>(host, main.OnClick_Mail);
                    var items = post.Content.GetComponentsInChildren<DeListItem_Post>();
                    if (arg == "read")
                    {
                        var item = items.First();
                        item.OnClick_Post();
                        Log("[DinoEcosystem] post read: " + post.SubjectText.text + " from " + post.SenderText.text + ": " + post.ContentsText.text
                            + ", opened " + item.PostObjs[(int)DeListItem_Post.ePostState.Open].activeSelf);
                        return true;
                    }
                    if (arg == "remove" || arg == "removeall")
                    {
                        if (arg == "remove") post.OnClick_RemovePost();
                        else post.OnClick_RemoveAll();
                        await host.Frames(5);
                        items = post.Content.GetComponentsInChildren<DeListItem_Post>();
                    }
                    Log("[DinoEcosystem] post " + arg + ": " + items.Length + " shown [" + string.Join(", ", items.Select(i => i.SubjectText.text + (i.PostObjs[(int)DeListItem_Post.ePostState.Open].activeSelf ? " (read)" : ""))) + "]"
                        + " of " + DeClientInstance.AllPosts.Count + ", empty shown " + post.EmptyContent.activeSelf);
                    return true;
                }
                case "friends":
                    return await DeFriends(host, main, arg);
            }
            return null;
        }

        // The window of that type opened from its button on the main window (or left open), once it shows.
        static async Task<T> DeMenuWindow<T>(HostScript host, System.Action open) where T : JWindow_base
        {
            var windows = JSingleton<JWindowManager>.Instance;
            if (DeClosed(windows.FindWindow<T>())) open();
            await host.Until(() => !DeClosed(windows.FindWindow<T>()));
            await host.Frames(5);
            return windows.FindWindow<T>();
        }

        // The camera dragged with the right mouse button by (dx,dy) pixels over a few frames, or the wheel turned n steps:
        // prints where the avatar's camera went, seen from the camera (left/right, forward/back, nearer/farther).
        static async Task<bool> DeCamera(HostScript host, string arg)
        {
            var words = arg.Split(' ');
            var camera = DeClientInstance.UnityCamera.transform;
            var was = camera.position;
            var center = new Vector3(960f, 540f, 0f);
            Input.SetMousePosition(center);
            await host.Frames(2);
            if (words[0] == "pan")
            {
                var d = words[1].Split(',');
                var by = new Vector3(float.Parse(d[0]), float.Parse(d[1]), 0f);
                Input.SetMouseButton(1, true);
                await host.Frames(1);
                for (int i = 1; i <= 5; i++)
                {
                    Input.SetMousePosition(center + by * (i / 5f));
                    await host.Frames(1);
                }
                Input.SetMouseButton(1, false);
                await host.Frames(2);
            }
            else
            {
                // The wheel is held over a few frames, so the input system's frame and the camera's both see it.
                Input.SetMouseScrollDelta(new Vector2(0f, float.Parse(words[1])));
                await host.Frames(3);
                Input.SetMouseScrollDelta(Vector2.zero);
                await host.Frames(2);
            }
            var moved = camera.position - was;
            var flat = Vector3.ProjectOnPlane(camera.forward, Vector3.up).normalized;
            float side = Vector3.Dot(moved, camera.right), ahead = Vector3.Dot(moved, flat);
            Log("[DinoEcosystem] camera " + arg + ": " + (side < -0.01f ? "left" : side > 0.01f ? "right" : "no side") + ", " + (ahead < -0.01f ? "back" : ahead > 0.01f ? "forward" : "no depth")
                + ", " + (moved.y < -0.01f ? "nearer" : moved.y > 0.01f ? "farther" : "same height"));
            return moved != Vector3.zero;
        }

        // The friend window's tabs as the player works them: the list of friends, a search by name, a friend request to the
        // first user found, the requests, accepting the first request received, a tab left before its rows are in.
        static async Task<bool> DeFriends(HostScript host, DeWindow_DinoWorld main, string arg)
        {
            var friend = await DeMenuWindow<DeWindow_Friend>(host, main.OnClick_FriendList);
            var words = arg.Split(' ', 2);
            var tabs = friend.TabInfos;
            var friends = DeClientInstance.NetFriendInfo.FriendList.NetUsers;
            var requests = DeClientInstance.NetFriendInfo.FriendRequestList.NetUsers;
            switch (words[0])
            {
                case "list":
                {
                    friend.OnClick_Tab((int)DeWindow_Friend.eTab.List);
                    var list = tabs[(int)DeWindow_Friend.eTab.List];
                    await host.Until(() => list.Custom1.transform.childCount == friends.Count);
                    var rows = list.Custom1.GetComponentsInChildren<DeListItem_FriendList>().Select(r => r.NameText.text);
                    Log("[DinoEcosystem] friends list: " + list.Custom2.GetComponent<Text>().text + ", rows are the friends "
                        + rows.OrderBy(n => n).SequenceEqual(friends.Select(f => f.Name).OrderBy(n => n)) + " [" + string.Join(" ", rows) + "]");
                    return true;
                }
                case "find":
                {
                    friend.OnClick_Tab((int)DeWindow_Friend.eTab.Find);
                    var find = tabs[(int)DeWindow_Friend.eTab.Find];
                    find.Custom3.GetComponent<InputField>().text = words[1];
                    friend.OnClick_Find();
                    await host.Until(() => find.Custom1.GetComponentsInChildren<DeListItem_FriendFind>().Length > 0 && !find.Custom2.activeSelf, 10f);
                    await host.Frames(10);
                    var rows = find.Custom1.GetComponentsInChildren<DeListItem_FriendFind>();
                    Log("[DinoEcosystem] friends find " + words[1] + ": " + rows.Length + " found, names " + string.Join(",", rows.Select(r => r.NameText.text).Distinct()));
                    return true;
                }
                case "request":
                {
                    var find = tabs[(int)DeWindow_Friend.eTab.Find];
                    var row = find.Custom1.GetComponentsInChildren<DeListItem_FriendFind>().First();
                    var user = row.NetData;
                    int before = find.Custom1.transform.childCount;
                    row.OnClick_AddFriendReq();
                    Log("[DinoEcosystem] friends request to " + user.Name + ": found rows one fewer " + (find.Custom1.transform.childCount == before - 1)
                        + ", requested " + requests.Contains((user, true)));
                    return true;
                }
                case "requests":
                case "accept":
                {
                    friend.OnClick_Tab((int)DeWindow_Friend.eTab.Request);
                    var tab = tabs[(int)DeWindow_Friend.eTab.Request];
                    await host.Until(() => tab.Custom1.transform.childCount == requests.Count);
                    var rows = tab.Custom1.GetComponentsInChildren<DeListItem_FriendRequest>();
                    if (words[0] == "requests")
                    {
                        Log("[DinoEcosystem] friends requests: " + tab.Custom2.GetComponent<Text>().text + " [" + string.Join(" ", rows.Select(r => r.RequestType)) + "], newest " + rows.First().NameText.text);
                        return true;
                    }
                    var received = rows.First(r => r.RequestType == DeListItem_FriendRequest.eReqType.Recv);
                    var user = received.NetData;
                    int count = friends.Count;
                    received.OnClick_Accept();
                    Log("[DinoEcosystem] friends accept: requests " + tab.Custom2.GetComponent<Text>().text + ", friends " + count + " -> " + friends.Count
                        + ", befriended " + friends.Contains(user) + ", still requested " + requests.Any(r => r.user == user) + " (" + user.Name + ")");
                    return true;
                }
                case "switch":
                {
                    // The player clicks a tab (with "find NAME", the search tab and a search for NAME) and the next frame,
                    // before its rows are in, another tab; once the rows are in, the rows each tab holds are printed.
                    var pair = words[1].Split(',');
                    var from = pair[0].Split(' ', 2);
                    DeWindow_Friend.eTab tabOf(string name) => name == "list" ? DeWindow_Friend.eTab.List : name == "find" ? DeWindow_Friend.eTab.Find : DeWindow_Friend.eTab.Request;
                    friend.OnClick_Tab((int)tabOf(from[0]));
                    if (from.Length > 1)
                    {
                        tabs[(int)DeWindow_Friend.eTab.Find].Custom3.GetComponent<InputField>().text = from[1];
                        friend.OnClick_Find();
                    }
                    await host.Frames(1);
                    friend.OnClick_Tab((int)tabOf(pair[1]));
                    await host.Frames(90);
                    var held = new[] { "list", "find", "requests" }.Select(name => (name, content: tabs[(int)tabOf(name)].Custom1.transform))
                        .Select(t => t.name + " [" + string.Join(" ", Enumerable.Range(0, t.content.childCount).Select(i => System.IO.Path.GetFileNameWithoutExtension(t.content.GetChild(i).name)).OrderBy(n => n)) + "]");
                    Log("[DinoEcosystem] friends switch " + words[1] + ": " + string.Join(", ", held));
                    return true;
                }
            }
            return false;
        }
    }
}
