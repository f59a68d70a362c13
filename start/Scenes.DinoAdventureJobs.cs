// DinoAdventure's jobs after login (--login ID:PASSWORD --job NAME): the windows the village opens, driven as the player
// would (see Scenes.DinoAdventure.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoAdventure;

namespace Start
{
    public static partial class Scenes
    {
        // What the windows' prefabs hold beyond the blank objects the engine fills their references with (the mailbox's
        // and friend window's rows are set in Scenes.DinoAdventure.cs): their rows' prefabs (the village's quest menu too),
        // texts and bars, and the bubble over a speaker.
        static void DaJobPrefabs()
        {
            DaPrefab<DaWindow_Village>().QuestMenu.ListViewPrefab = DaPrefab<DaListItem_FieldQuestMenu>().gameObject;
            var talk = DaPrefab<DaWindow_Talk>();
            talk.MinimumWindow.ListViewPrefab = DaPrefab<DaListItem_Talk>().gameObject;
            talk.NormalWindow.ListViewPrefab = DaPrefab<DaListItem_Talk>().gameObject;
            talk.HudTalkBubble = DaPrefab<DaHud_TalkBubble>().gameObject;
            var book = DaPrefab<DaWindow_DinoBook>();
            book.StoryLog.Titles = DaChildren<UnityEngine.UI.Text>(book, "StoryTitle", 4);
            book.Quest.ListViewPrefab_Quest = DaPrefab<DaListItem_Quest>().gameObject;
            book.DinoBook.ListViewPrefab = DaPrefab<DaListItem_DinoBook>().gameObject;
            book.Learning.ValueTexts = DaChildren<UnityEngine.UI.Text>(book, "LearningText", 5);
            book.Learning.Values = DaChildren<UnityEngine.UI.Image>(book, "Learning", 6);
            DaPrefab<DaWindow_DinoManagement>().DinoList.ListViewPrefab = DaPrefab<DaListItem_DinoManagement>().gameObject;

            // The NPC dialog the quest system opens (the window JWindow_NpcDialog, DinoAdventure's DaWindow_NpcDialog).
            var npcDialogPrefab = Resources.Load<GameObject>("Assets/Data/30. DinoAdventure/15. Gui/Prefabs/JWindow_NpcDialog.prefab");
            UnityEngine.Object.DestroyImmediate(npcDialogPrefab.GetComponent<JWindow_NpcDialog>());
            var npcDialog = npcDialogPrefab.AddComponent<DaWindow_NpcDialog>();
            npcDialog.Setting.Title = Child<UnityEngine.UI.Text>(npcDialog, "Title");
            npcDialog.Setting.Message = Child<UnityEngine.UI.Text>(npcDialog, "Message");
            npcDialog.Setting.QuestButtonRoot = new GameObject("QuestButtons");
            npcDialog.Setting.QuestButtonRoot.transform.SetParent(npcDialog.transform, false);
            npcDialog.Setting.QuestCompleteRoot = new GameObject("QuestComplete");
            npcDialog.Setting.QuestCompleteRoot.transform.SetParent(npcDialog.transform, false);
        }

        // What the content server holds for a job before the player logs in: for dinos, a Raptor among the player's guards;
        // for hatch, a Dino Egg in the player's storage; for costume, an Explorer Hat in it; for store-full, blue potions in
        // each of its free slots.
        static void DaJobBeforeLogin(string job)
        {
            if (job == "dinos") JVirtualContentServer.NetGuardAvatars.Add(JVirtualContentServer.MakeGuardAvatar(JVirtualContentServer.NetUser.UserID, 22000004));
            if (job == "hatch") JVirtualContentServer.NetMyAvatar.ItemInventory.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1200 });
            if (job == "costume") JVirtualContentServer.NetMyAvatar.ItemInventory.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 100071 });
            if (job == "store-full")
                while (JVirtualContentServer.NetMyAvatar.ItemInventory.MainStorageEmptySlotCount > 0)
                    JVirtualContentServer.NetMyAvatar.ItemInventory.AddStorageItem(0, new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
        }

        static async Task DaJob(HostScript host, string job)
        {
            if (job == "inventory") await daInventory(host);
            else if (job == "store") await daStore(host);
            else if (job == "store-full") await daStoreFull(host);
            else if (job == "mail") await daMail(host);
            else if (job == "friends") await daFriends(host);
            else if (job == "guild") await daGuild(host);
            else if (job == "friendrequests") await daFriendRequests(host);
            else if (job == "talk") await daTalk(host);
            else if (job == "dinobook") await daDinoBook(host);
            else if (job == "quiz") await daQuiz(host);
            else if (job == "dinos") await daDinos(host);
            else if (job == "quest") await daQuest(host);
            else if (job == "hatch") await daHatch(host);
            else if (job == "quickslot") await daQuickSlot(host);
            else if (job == "costume") await daCostume(host);
            else if (job == "guildnotice") await daGuildNotice(host);
            else if (job == "village") await daVillage(host);
            else if (job == "battle") await daBattle(host);
            else if (job == "settings") await daSettings(host);
            else { Log("[DinoAdventure] unknown job " + job); return; }
            Log("[DinoAdventure] job " + job + " done");
        }

        // The message box's question, answered yes.
        static async Task daYes(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] asked: " + box.MessageText.text);
            box.OnClick_Yes();
            await host.Frames(1);
        }

        // --job friendrequests: from the village the player opens the friends window; on the make-friends tab the
        // requests are listed (the received ones with accept and refuse); it accepts one request, refuses (yes) another and
        // removes (yes) the one it sent.
        static async Task daFriendRequests(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            // Another player (Dilo) has asked the player to be friends.
            var me = JNetDataCenter.ClientInstance.NetUser;
            JVirtualContentServer.NetFriends.Add(JVirtualContentServer.MakeNetFriend(JUniqueID.NewID(), "Dilo", DaBase.AvatarKey_RedKnight, eUserFriendState.Request, me.UserID, me.Nickname, JNetDataCenter.ClientInstance.MyAvatarKey));
            windows.FindWindow<DaWindow_Village>().OnClick_Friend();
            await host.Until(() => windows.IsOpends<DaWindow_Friend>(), 10f);
            var window = windows.FindWindow<DaWindow_Friend>();
            System.Func<DaListItem_Friend[]> friends = () => JWindow_base.GetListItems<DaListItem_Friend>(window.MyFriend.ListViewRoot).ToArray();
            System.Func<DaListItem_FriendRequest[]> requests = () => JWindow_base.GetListItems<DaListItem_FriendRequest>(window.MakeFriends.ListViewRoot_Request).ToArray();
            System.Func<string> requestList = () => string.Join(", ", requests().Select(r => r.UserName.text + (r.Buttons[0].activeSelf ? " (received)" : " (sent)")));
            // (The requests come with the friends the window fetches as it opens.)
            await host.Until(() => friends().Length > 0, 10f);

            window.OnTab(DaWindow_Friend.eTab.MakeFriends);
            await host.Until(() => requests().Length > 0, 10f);
            Log("[DinoAdventure] requests: " + requestList());

            // A player accepts the first received request, refuses the second (yes) and removes the sent one (yes); the
            // tab is shown again once the answer's message box is closed.
            System.Func<DaListItem_FriendRequest, System.Action, Task> answer = async (row, click) =>
            {
                var name = row.UserName.text;
                var request = JNetDataCenter.ClientInstance.NetFriends.First(f => f.State == eUserFriendState.Request
                    && (f.FriendID == me.UserID && f.UserNickname == name || f.UserID == me.UserID && f.FriendNickname == name));
                click();
                await host.Frames(1);
                if (windows.FindWindow<JWindow_MessageBox>()?.MessageText.text.EndsWith("?") == true) await daYes(host);
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var box = windows.FindWindow<JWindow_MessageBox>();
                Log("[DinoAdventure] answered: " + box.MessageText.text);
                box.OnClick_OK();
                await host.Until(() => !JNetDataCenter.ClientInstance.NetFriends.Any(f => f.UserFriendID == request.UserFriendID && f.State == eUserFriendState.Request), 10f);
                window.OnTab(DaWindow_Friend.eTab.MakeFriends);
                await host.Frames(1);
                Log("[DinoAdventure] requests: " + requestList() + "; friends: " + string.Join(", ", JNetDataCenter.ClientInstance.NetFriends.Where(f => f.State == eUserFriendState.Friend && (f.UserID == me.UserID || f.FriendID == me.UserID))
                    .Select(f => f.UserID == me.UserID ? f.FriendNickname : f.UserNickname)));
            };
            var received = requests().Where(r => r.Buttons[0].activeSelf).ToArray();
            await answer(received[0], received[0].OnClick_AcceptFriend);
            await answer(received[1], received[1].OnClick_RejectFriend);
            var sent = requests().First(r => !r.Buttons[0].activeSelf);
            await answer(sent, sent.OnClick_RemoveFriend);
        }

        // --job talk: in the village the talk window (the village's HUD holds it) shows its minimum view; in the normal
        // view the player opens and closes the emoticon popup, then talks in each tab (all, whisper, guild, system; the
        // words go as text), each tab listing its talks, and a bubble with the words stands over the player's avatar.
        static async Task daTalk(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.OpenWindow<DaWindow_Talk>();
            await host.Until(() => windows.IsOpends<DaWindow_Talk>(), 10f);
            var window = windows.FindWindow<DaWindow_Talk>();
            Log("[DinoAdventure] talk window: " + window.CurrentTab + " shown " + window.SubWindowRoots[0].activeSelf);
            window.OnClick_NormalMode();
            System.Func<Transform, string> list = root => string.Join(" | ", JWindow_base.GetListItems<DaListItem_Talk>(root).Select(t => t.Speaker.text + ": " + t.Message.text));
            var words = new[] { "Hello village", "psst", "Guild, gather", "Server notice" };
            window.OnClick_OpenEmoticonPopup();
            window.OnClick_CloseEmoticonPopup();
            for (int tab = 0; tab < words.Length; tab++)
            {
                window.OnClick_NormalWindowTab(tab);
                window.OnClick_OpenInputPopup();
                window.NormalWindow.InputMessage.text = words[tab];
                window.OnInputField_Normal_Message();
                await host.Frames(2);
                var bubble = UnityEngine.Object.FindObjectsOfType<DaHud_TalkBubble>().LastOrDefault();
                Log("[DinoAdventure] talk tab " + (DaWindow_Talk.eNormalWindowTab)tab + " (popup shown " + window.NormalWindow.InputPopup.activeSelf + "): " + list(window.NormalWindow.ListViewRoot)
                    + "; bubble \"" + bubble?.Message.text + "\" over my avatar " + (bubble != null && bubble.TargetTM == JGameNetClient.MyAvatar.transform));
            }
            Log("[DinoAdventure] talks sent as " + string.Join(", ", JNetDataCenter.ClientInstance.NetTalks.Where(t => words.Contains(t.Message)).Select(t => t.MessageType).Distinct()));
            window.OnClick_CloseNormalMode();
            Log("[DinoAdventure] minimum view: " + list(window.MinimumWindow.ListViewRoot));
            await host.Until(() => UnityEngine.Object.FindObjectsOfType<DaHud_TalkBubble>().Length == 0, 10f);
            Log("[DinoAdventure] bubbles gone after 3 s");
        }
    
        // --job dinobook: from the village the player opens the dino book: it opens on the quest tab (the table's missions
        // and achievements); the story log tab lists the episodes and tells the one picked; the dinos tab lists the table's
        // monster characters and describes the one picked; the learning tab shows the bars.
        static async Task daDinoBook(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_DinoBook();
            await host.Until(() => windows.IsOpends<DaWindow_DinoBook>(), 10f);
            var window = windows.FindWindow<DaWindow_DinoBook>();
            Log("[DinoAdventure] dino book: tab " + window.CurrentTab + " shown " + window.TabRoots[1].activeSelf + ", quests " + string.Join(" | ",
                JWindow_base.GetListItems<DaListItem_Quest>(window.Quest.ListViewRoot_Quest).Select(q => q.Title.text + ": " + q.Description.text)));

            window.OnTab(DaWindow_DinoBook.eTab.StoryLog);
            window.OnClick_StoryLog(1);
            Log("[DinoAdventure] story log shown " + window.TabRoots[0].activeSelf + ": " + string.Join(", ", window.StoryLog.Titles.Select(t => t.text)) + "; picked: " + window.StoryLog.DetailStory.text);

            window.OnTab(DaWindow_DinoBook.eTab.DinoBook);
            await host.Frames(2);
            var dinos = JWindow_base.GetListItems<DaListItem_DinoBook>(window.DinoBook.ListViewRoot).ToArray();
            dinos[0].OnClick_ListItem();
            Log("[DinoAdventure] dinos shown " + window.TabRoots[2].activeSelf + ": " + string.Join(", ", dinos.Select(d => d.DisplayName.text)) + "; picked: " + window.DinoBook.DetailText.text);

            JNetDataCenter.ClientInstance.NetLearningState.LearningValues[2] = 0.75f;
            window.OnTab(DaWindow_DinoBook.eTab.Learning);
            Log("[DinoAdventure] learning shown " + window.TabRoots[3].activeSelf + ": " + string.Join(" ", window.Learning.ValueTexts.Select(t => t.text))
                + ", bars " + string.Join(" ", window.Learning.Values.Select(v => v.fillAmount)));
        }
    
        // --job quiz: in the village the quiz window asks a random question (from the content server); the player picks
        // a view, the server's verdict shows its popup and ends the question (a second answer leaves that result), and
        // the player closes the popup.
        static async Task daQuiz(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var window = await windows.OpenWindowAsync<DaWindow_Quiz>(false);
            var asked = window.ShowRandomQuizPopup(false);
            await host.Until(() => window.Setting.Question.text != "", 10f);
            Log("[DinoAdventure] quiz shown " + window.IsActive + ": " + window.Setting.Question.text + " " + string.Join(" / ", window.Setting.Views.Select(v => v.text)));
            window.OnClick_Answer(2);
            await host.Until(() => asked.IsCompleted, 10f);
            Log("[DinoAdventure] answered view 2: " + asked.Result + ", correct popup " + window.Setting.CorrectPopup.activeSelf + ", wrong popup " + window.Setting.WrongPopup.activeSelf);
            window.OnClick_Answer(3);
            await host.Frames(10);
            Log("[DinoAdventure] answered again view 3: " + asked.Result);
            window.OnClick_CloseAnswerPopup();
            Log("[DinoAdventure] popups closed: " + (window.Setting.CorrectPopup.activeSelf || window.Setting.WrongPopup.activeSelf));
        }
    
        // --job quest: in the village the player talks to the ranger (NPC 5102; a click on it calls OnTouch): the NPC dialog
        // offers the quest 4103, the player accepts it (its message box) and the village quest menu shows it in play (with
        // the missions 4101 and 4102 the login put in play);
        // talking to the ranger again completes it (the dialog's completion) and receiving gives its reward (the item's
        // message; the Red Potion joins the player's storage).
        static async Task daQuest(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DaWindow_Village>();
            var ranger = UnityEngine.Object.FindObjectOfType<JVillageNpc>();
            var mine = JGameNetClient.MyAvatar;
            ranger.OnTouch(mine);
            DaWindow_NpcDialog dialog = null;
            await host.Until(() => windows.IsOpends<JWindow_NpcDialog>() && (dialog = (DaWindow_NpcDialog)windows.FindWindow<JWindow_NpcDialog>()).Setting.Message.text != "", 10f);
            Log("[DinoAdventure] ranger: " + dialog.Setting.Message.text + ", accept buttons " + dialog.Setting.QuestButtonRoot.activeSelf);
            dialog.OnClick_QuestAccept();
            await host.Until(() => !windows.IsOpends<JWindow_NpcDialog>() && windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            var netQuest = JNetDataCenter.ClientInstance.FindQuest(4103);
            Log("[DinoAdventure] accepted: " + box.MessageText.text + ", quest " + netQuest.DataInfo.Title + " " + netQuest.State);
            box.OnClick_OK();
            // (DinoAdventure's quest menu lists the quests as of the village window's last refresh, which a field UI
            // update brings, a store purchase or a status change; its own refresh stands in for one here.)
            village.RefreshQuestMenu();
            village.OnClick_QuestMenuOn();
            // (The rows made before go at the end of the frame.)
            await host.Frames(1);
            Log("[DinoAdventure] quest menu: " + string.Join(", ", JWindow_base.GetListItems<DaListItem_FieldQuestMenu>(village.QuestMenu.ListViewRoot)
                .Select(q => q.Title.text + (q.ProgressRoot.activeSelf ? " (in play)" : ""))) + ", no-quest message " + village.QuestMenu.NoQuestMessage.activeSelf);
            await host.Frames(2);

            ranger.OnTouch(mine);
            await host.Until(() => windows.IsOpends<JWindow_NpcDialog>(), 10f);
            Log("[DinoAdventure] ranger again: " + dialog.Setting.Message.text + ", reward button " + dialog.Setting.QuestCompleteRoot.activeSelf + ", quest " + netQuest.State);
            var potions = JNetDataCenter.ClientInstance.NetItemInventory.AllStorageItems.Count(i => i.ItemKey == 1000);
            dialog.OnClick_ReceiveReward();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            box = windows.FindWindow<JWindow_MessageBox>();
            await host.Until(() => JNetDataCenter.ClientInstance.NetItemInventory.AllStorageItems.Count(i => i.ItemKey == 1000) > potions, 10f);
            Log("[DinoAdventure] reward: " + box.MessageText.text + ", dialog shown " + windows.IsOpends<JWindow_NpcDialog>() + ", red potions " + potions + " -> "
                + JNetDataCenter.ClientInstance.NetItemInventory.AllStorageItems.Count(i => i.ItemKey == 1000));
            box.OnClick_OK();
        }

        // --job hatch (a Dino Egg in the player's storage): from the village the player opens the inventory and hatches the
        // egg from its storage tab row (DaNetClient.DinoHatchingAsync); the Raptor it links to joins the player's guards.
        static async Task daHatch(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Inventory();
            await host.Until(() => windows.IsOpends<DaWindow_Inventory>() && windows.FindWindow<DaWindow_Inventory>().InvenAvatar != null, 10f);
            var inventory = windows.FindWindow<DaWindow_Inventory>();
            inventory.OnTab(DaWindow_Inventory.eTab.StorageItem);
            DaListItem_InvenItem egg = null;
            await host.Until(() => (egg = inventory.StorageItem.ListViewRoot
                .GetComponentsInChildren<DaListItem_InvenItem>().FirstOrDefault(r => r != null && r.NetData.ItemKey == 1200)) != null, 10f);
            System.Func<string> guards = () => string.Join(", ", JVirtualContentServer.NetGuardAvatars.Select(g => g.Avatar.DataInfo_Avatar.DisplayName));
            Log("[DinoAdventure] egg row: " + egg.NetData.DataInfo.DisplayName + ", guards " + guards());
            int count = JVirtualContentServer.NetGuardAvatars.Count;
            egg.OnClick_DinoHatching();
            await host.Until(() => JVirtualContentServer.NetGuardAvatars.Count > count, 10f);
            Log("[DinoAdventure] hatched: guards " + guards());
        }

        // --job quickslot: the player runs through the village's portal into the battle field and presses the battle
        // window's quick slot 0, which holds the skill the content server put in it (the equipped weapon's first): its
        // action plays.
        static async Task daQuickSlot(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var stick = windows.FindWindow<DaWindow_Village>().Command.VirtualJoystick;
            stick.Move(new Vector2(0f, 1f));
            await host.Until(() => windows.IsOpends<DaWindow_BattleField>() && JGameNetClient.MyAvatar != null && JFieldScene.ClientInstance.name == DaBattleField, 30f);
            stick.Release();
            var controller = JGameNetClient.MyAvatar.ActionScriptController;
            await host.Until(() => controller.ActiveActionChart?.ActionName == "WAIT", 10f);
            var slotSkill = JNetDataCenter.ClientInstance.NetQuickSlots[0]?.SlotElement as JNetData_Skill;
            windows.FindWindow<DaWindow_BattleField>().OnClick_QuickSlot(0);
            await host.Until(() => controller.ActiveActionChart.ActionName != "WAIT", 10f);
            Log("[DinoAdventure] battle quick slot 0: skill " + slotSkill?.DataInfo_Skill.ActionName + ", action " + controller.ActiveActionChart.ActionName);
        }

        // --job dinos (the player owns a Raptor: the content server's guard list holds one): from the village the player
        // opens the dino management window; the dino list shows the table's dinosaurs, the owned one unlocked; its info
        // shows; the player places it in a guard slot (the village's slot shows it); then opens the evolution popup (the
        // next form, Raptor King) and its quiz, answers, and the new form joins the player's dinos; the Raptor King's own
        // evolution popup is refused.
        static async Task daDinos(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DaWindow_Village>();
            village.OnClick_BattleSetting();
            await host.Until(() => windows.IsOpends<DaWindow_DinoManagement>(), 10f);
            var window = windows.FindWindow<DaWindow_DinoManagement>();
            await host.Frames(5);
            Log("[DinoAdventure] dino management: tab " + window.CurrentTab + ", slots \"" + window.Formation.DinoNames[0].text + "\" \"" + window.Formation.DinoNames[1].text + "\"");

            window.OnTab(DaWindow_DinoManagement.eTab.DinoList);
            System.Func<DaListItem_DinoManagement[]> rows = () => JWindow_base.GetListItems<DaListItem_DinoManagement>(window.DinoList.ListViewRoot).ToArray();
            await host.Frames(5);
            Log("[DinoAdventure] dino list: " + string.Join(", ", rows().Select(r => r.DinoName.text + (r.LockPicture.activeSelf ? " (locked)" : ""))));

            var raptor = rows().First(r => r.NetData != null);
            raptor.OnClick_ShowInfo();
            await host.Frames(5);
            Log("[DinoAdventure] dino info (tab " + window.CurrentTab + "): " + window.DinoInfo.DinoName.text + " " + window.DinoInfo.Level.text + ", set shown " + window.DinoInfo.Buttons[1].gameObject.activeSelf);

            window.OnClick_SetFormation();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] formation: " + box.MessageText.text + ", guard slot 0 " + (JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs[0] == raptor.NetData.AvatarID)
                + ", village slot shown " + village.Dinosaurs[0].Root.activeSelf + ", unset shown " + window.DinoInfo.Buttons[2].gameObject.activeSelf);
            box.OnClick_OK();
            await host.Frames(2);

            window.OnClick_OpenEvolutionPopup();
            await host.Frames(5);
            var popup = window.EvolutionPopup;
            Log("[DinoAdventure] evolution: " + popup.DinoNames[0].text + " -> " + popup.DinoNames[1].text + ", pieces " + popup.PieceCount.text);
            window.OnClick_OpenEvolutionQuizPopup();
            await host.Until(() => windows.IsOpends<DaWindow_EvolutionQuiz>() && windows.FindWindow<DaWindow_EvolutionQuiz>().Setting.Question.text != "", 10f);
            var quiz = windows.FindWindow<DaWindow_EvolutionQuiz>();
            Log("[DinoAdventure] evolution quiz: " + quiz.Setting.Question.text);
            quiz.OnClick_Answer(1);
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] evolved: " + box.MessageText.text + ", dinos " + string.Join(", ", JNetDataCenter.ClientInstance.NetGuardAvatars.Where(g => g.Avatar.DataInfo_Avatar.IsDinosaur).Select(g => g.Avatar.DataInfo_Avatar.DisplayName)));
            box.OnClick_OK();
            await host.Frames(5);
            Log("[DinoAdventure] dino list: " + string.Join(", ", rows().Select(r => r.DinoName.text + (r.LockPicture.activeSelf ? " (locked)" : ""))) + ", popup shown " + popup.PopupRoot.activeSelf);

            // The Raptor King, now on the info tab, evolves no further: the player opens the evolution popup again.
            window.OnClick_OpenEvolutionPopup();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] evolution of " + window.DinoInfo.DinoName.text + ": " + box.MessageText.text + ", popup shown " + popup.PopupRoot.activeSelf);
            box.OnClick_OK();
        }

        // --job costume (an Explorer Hat, a costume, in the player's storage): from the village the player opens the
        // inventory; its costume tab lists the hat; the player puts it on (the preview and its own avatar wear it on the
        // head, the head slot shows its icon, the tab lists it no more) and takes it off its slot again (a double click on
        // the head): both heads are bare and the tab lists the hat again.
        static async Task daCostume(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Inventory();
            await host.Until(() => windows.IsOpends<DaWindow_Inventory>() && windows.FindWindow<DaWindow_Inventory>().InvenAvatar != null, 10f);
            var inventory = windows.FindWindow<DaWindow_Inventory>();
            var preview = inventory.InvenAvatar;
            var mine = JGameNetClient.MyAvatar;
            System.Func<JAvatar, string> head = avatar => avatar.ItemInventory.GetEquipItem(eEquipItemSlot.Head)?.NetData.DataInfo.DisplayName ?? "none";
            System.Func<string> shown = () => "preview's head " + head(preview) + ", mine " + head(mine) + ", head slot icon " + inventory.EquipItemSlots[(int)eEquipItemSlot.Head].Icon.gameObject.activeSelf
                + ", costume tab: " + string.Join(", ", JWindow_base.GetListItems<DaListItem_InvenItem>(inventory.StorageItem.ListViewRoot).Select(r => r.ItemName.text));
            inventory.OnTab(DaWindow_Inventory.eTab.CostumeItem);
            await host.Frames(2);
            Log("[DinoAdventure] costumes: " + shown());

            JWindow_base.GetListItems<DaListItem_InvenItem>(inventory.StorageItem.ListViewRoot).First().OnClick_PutOnCostume();
            await host.Until(() => head(mine) != "none" && head(preview) != "none", 10f);
            await host.Frames(2);
            Log("[DinoAdventure] put on the hat: " + shown());

            inventory.OnDoubleClick_EquipItem((int)eEquipItemSlot.Head);
            await host.Until(() => head(mine) == "none" && head(preview) == "none", 10f);
            await host.Frames(2);
            Log("[DinoAdventure] took off the hat: " + shown());
        }

        // --job guildnotice (with --server-port: a DinoAdventureServer on 127.0.0.1): from the village the player opens the
        // guild window; on its talk tab it writes a notice and sends it; the field server hands it to the guild's members
        // (the player among them) as a guild talk, which the talk tab lists.
        static async Task daGuildNotice(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Guild();
            await host.Until(() => windows.IsOpends<DaWindow_Guild>(), 10f);
            var guild = windows.FindWindow<DaWindow_Guild>();
            guild.OnTab(DaWindow_Guild.eTab.GuildTalk);
            guild.GuildTalk.InputMessage.text = "Raid at dawn";
            guild.OnClick_GuildNotice();
            await host.Until(() => JNetDataCenter.ClientInstance.NetTalks.Any(t => t.TalkType == eTalkType.Guild && t.Message == "Raid at dawn"), 10f);
            guild.OnTab(DaWindow_Guild.eTab.GuildTalk);
            await host.Frames(1);
            Log("[DinoAdventure] guild notice: " + string.Join(" | ", JWindow_base.GetListItems<DaListItem_GuildTalk>(guild.GuildTalk.ListViewRoot).Select(t => t.SenderName.text + ": " + t.Message.text)));
        }
    }
}
