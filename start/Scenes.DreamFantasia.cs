// Scenes of the game DreamFantasia: its client (DfRoot) and its field server (DffsServerRoot) (see Scenes.cs).
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;
using Zensator.Game.DreamFantasia;

namespace Start
{
    public static partial class Scenes
    {
        // DfRoot's scene: the canvas with its HUD manager, the quest system, the scene manager, the game
        // instance (the net data the lobby reads), the lobby, and the settings: the web content server answered in-process (DfVirtualContentServer), the field server
        // virtual too unless --server-port names a DreamFantasiaServer on 127.0.0.1. The lobby (JScene_Lobby) holds the
        // login and lobby window prefabs and the avatar root; the village's Unity scene holds the field (a village), its
        // game mode and start position. With --login id:password the player types them into the login window and logs in; with
        // --signup school,grade,class,name,id,password,password2 it signs up instead and creates its avatar (named as its
        // id) in the creation window the lobby window opens.
        const string DfBattleFieldScene = "DreamFantasiaBattleField";
        const string DfLobbyScene = "DreamFantasiaLobby";

        static Component DreamFantasia(StartOptions options)
        {
            var contents = SceneContents.Create();
            contents.Add(DfBase.SceneName_Village, () =>
            {
                var village = FieldSceneObjects(DfBase.SceneName_Village);
                village.FieldSetting.Village = true;
                // The portal to the battle field, 8 units ahead of the start position (a box the player's avatar walks into).
                var portal = Child<JFieldZoneTrigger_Portal>(village, "PortalToBattleField");
                portal.FieldName = DfBattleFieldScene;
                portal.transform.localPosition = new Vector3(0f, 0f, 8f);
                portal.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 2f);
                // The teacher NPC (5101) the quest job talks to.
                var teacher = Child<JVillageNpc>(village, "Teacher");
                teacher.NpcID = 5101;
                teacher.transform.localPosition = new Vector3(3f, 0f, 0f);
                return village.gameObject;
            });
            contents.Add(DfBattleFieldScene, () => FieldSceneObjects(DfBattleFieldScene).gameObject);
            // The lobby's scene, which the battle field window's return loads.
            contents.Add(DfLobbyScene, () => DfLobbySceneObjects().gameObject);

            var client = CreateRoot<DfRoot>("DfRoot", root =>
            {
                root.ClientSetting.CanvasRoot = Child<Canvas>(root, "Canvas");
                var hud = Child<JHeadUpDisplayManager>(root.ClientSetting.CanvasRoot, "Hud");
                hud.Setting.MakingDefaultCanvas = true;
                hud.Setting.HudPrefabs = new GameObject[0];
                root.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Multi_WebContent_TcpFieldServer;
                root.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                root.NetSetting.FieldServerIP = "127.0.0.1";
                root.NetSetting.UsingVirtualFieldServer = options.ServerPort <= 0;
                if (options.ServerPort > 0) root.NetSetting.FieldServerPort = options.ServerPort;
                root.ContentServerSetting.UsingVirtualContentServer = true;

                var sceneManager = Child<JSceneManager>(root, "SceneManager");
                sceneManager.BaseSetting.SceneType = eSceneSettingType.UnityScene;
                root.Managers.SceneManager = sceneManager;
                Child<JQuestSystem>(root, "QuestSystem");
            });
            new GameObject("GameInstance").AddComponent<JGameInstance>();
            DfLobbySceneObjects();
            DfWindowPrefabs();
            var host = Host(async host =>
            {
                await host.Until(() => JScene_Lobby.ClientInstance != null && JSingleton<JWindowManager>.Instance.IsOpends<DfWindow_LobbyLogin>(), 60f);
                var login = JSingleton<JWindowManager>.Instance.FindWindow<DfWindow_LobbyLogin>();
                Log("[DreamFantasia] window open: " + login.GetType().Name + " (saved id \"" + login.LoginSetting.Input_LoginID.text + "\")");
                if (options.SignUp != null)
                {
                    // The village job plays Demiman (the second avatar), whose action script runs, attacks and casts.
                    if (!await dfSignUpAndCreateAvatar(host, login, options.SignUp, options.Job == "village" || options.Job == "battle" ? 1 : 0)) return;
                    if (options.Job == "village") await dfVillage(host);
                    else if (options.Job == "battle") await dfBattleField(host);
                    else if (options.Job == "colleagues") await dfColleagues(host);
                    return;
                }
                if (options.Login == null) return;

                var idPassword = options.Login.Split(':', 2);
                login.LoginSetting.Input_LoginID.text = idPassword[0];
                login.LoginSetting.Input_Password.text = idPassword.Length > 1 ? idPassword[1] : "";
                await login.LoginAsync();
                if (JNetDataCenter.ClientInstance.NetUser == null) return;
                Log("[DreamFantasia] logged in: " + JNetDataCenter.ClientInstance.NetUser.LoginID);

                await host.Until(() => JSingleton<JWindowManager>.Instance.IsOpends<DfWindow_Village>(), 60f);
                var mine = JGameNetClient.MyAvatar;
                Log("[DreamFantasia] village: " + JGameNetClient.GameInstance.MyNetScene.Name + ", my avatar " + describe(mine));
                if (options.Job == "inventory") await dfInventory(host);
                else if (options.Job == "store") await dfStore(host);
                else if (options.Job == "store-full") await dfStoreFull(host);
                else if (options.Job == "mail") await dfMail(host);
                else if (options.Job == "mailitem") await dfMailItem(host);
                else if (options.Job == "friends") await dfFriends(host);
                else if (options.Job == "talk") await dfTalk(host);
                else if (options.Job == "settings") await dfSettings(host);
                else if (options.Job == "quest") await dfQuest(host);
                else if (options.Job == "missions") await dfMissions(host);
                else if (options.Job == "dinos") await dfDinoManagement(host);
                else if (options.Job == "guildnotice") await dfGuildNotice(host);
                if (options.Watch) await WatchField(host, "DreamFantasia");
            });
            UnityEngine.Object.DontDestroyOnLoad(host.gameObject);
            return client;
        }

        static async Task<bool> dfSignUpAndCreateAvatar(HostScript host, DfWindow_LobbyLogin login, string signUp, int avatar)
        {
            var fields = signUp.Split(',');
            var form = login.SignUpSetting;
            var inputs = new[] { form.School, form.Grade, form.Class1, form.Name, form.LoginID, form.Password, form.Password2 };
            for (int i = 0; i < inputs.Length; i++) inputs[i].text = i < fields.Length ? fields[i] : "";
            login.OnClick_OpenSignupWindow();
            login.OnClick_SignUp();

            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>() || windows.IsOpends<DfWindow_AvatarCreation>(), 60f);
            if (!windows.IsOpends<DfWindow_AvatarCreation>()) return false;
            Log("[DreamFantasia] signed up: " + JNetDataCenter.ClientInstance.NetUser.LoginID + ", guards " + JNetDataCenter.ClientInstance.NetGuardAvatars.Count);

            var creation = windows.FindWindow<DfWindow_AvatarCreation>();
            // The player waits for the first avatar's preview (Elvin, which the window shows on opening), picks the avatar
            // (0 Elvin, 1 Demiman) and waits for its preview.
            await host.Until(() => !creation.Setting.LoadingRoot.activeSelf, 60f);
            creation.OnClick_SelectAvatar(avatar);
            await host.Until(() => !creation.Setting.LoadingRoot.activeSelf && JScene_Lobby.ClientInstance.LobbyAvatar?.AvatarKey == DfBase.ToAvatarKey(eAvatarType.Elvin + avatar), 60f);
            Log("[DreamFantasia] avatar creation: preview " + JScene_Lobby.ClientInstance.LobbyAvatar?.AvatarKey);
            creation.Setting.Name.text = fields[4];
            creation.OnClick_CreateAvatar();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>() || windows.IsOpends<DfWindow_Village>(), 60f);
            if (!windows.IsOpends<DfWindow_Village>()) return false;
            Log("[DreamFantasia] village: " + JGameNetClient.GameInstance.MyNetScene.Name + ", my avatar " + describe(JGameNetClient.MyAvatar));
            return true;
        }

        // --job village: the village window shows the player's name, level, HP and experience, gold, guard slots and
        // quest menu; its attack and skill buttons and its on-screen stick drive the avatar (its action-script chart and
        // position), and its menu buttons open the other windows.
        static async Task dfVillage(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DfWindow_Village>();
            var info = village.BaseInfo;
            Log("[DreamFantasia] village window: name " + info.Name.text + ", level " + info.Level.text + ", HP " + info.HpSlider.fillAmount
                + ", exp " + info.ExpSlider.fillAmount + ", gold " + info.Gold.text
                + ", guard slots " + string.Join("/", village.Colleagues.Select(c => c.Root.activeSelf ? c.Name.text : "-")));
            village.OnClick_QuestMenuOn();
            Log("[DreamFantasia] quest menu open " + village.QuestMenu.OpenRoot.activeSelf + ", rows " + village.QuestMenu.ListViewRoot.childCount
                + ", no-quest message " + village.QuestMenu.NoQuestMessage.activeSelf);

            var mine = JGameNetClient.MyAvatar;
            string chart() => mine.ActionScriptController.ActiveActionChart?.ActionName;
            async Task press(string button, Action click)
            {
                click();
                await host.Until(() => chart() != "WAIT", 10f);
                Log("[DreamFantasia] " + button + ": " + chart());
                await host.Until(() => chart() == "WAIT", 10f);
            }
            await press("attack button", village.OnClick_Attack);
            await press("skill button 1", () => village.OnClick_UseSkill(1));

            var stick = village.Command.VirtualJoystick;
            var from = mine.Position;
            stick.Move(new Vector2(0f, 1f));
            float end = Time.time + 1f;
            await host.Until(() => Time.time >= end, 10f);
            Log("[DreamFantasia] stick up: " + chart() + ", moved " + Vector3.Distance(from, mine.Position).ToString("F1"));
            stick.Release();
            await host.Until(() => chart() == "WAIT", 10f);
            Log("[DreamFantasia] stick let go: " + chart());

            await villageMenu<DfWindow_Inventory>(host, "DreamFantasia", "inventory", village.OnClick_Inventory);
            await villageMenu<DfWindow_Store>(host, "DreamFantasia", "store", village.OnClick_Store);
            await villageMenu<DfWindow_MailBox>(host, "DreamFantasia", "mail", village.OnClick_Mail);
            await villageMenu<DfWindow_Friend>(host, "DreamFantasia", "friends", village.OnClick_Friend);
            await villageMenu<DfWindow_GameSetting>(host, "DreamFantasia", "settings", village.OnClick_GameSetting);
            await villageMenu<DfWindow_Colleague>(host, "DreamFantasia", "colleagues", village.OnClick_Colleague);
            await villageMenu<DfWindow_Guild>(host, "DreamFantasia", "guild", village.OnClick_Guild);
            await villageMenu<DfWindow_Mission>(host, "DreamFantasia", "missions", village.OnClick_Mission);
        }

        // --job battle: the player runs through the village's portal into the battle field, whose window shows the HP
        // of the player and its guards; its attack, skill and quick-slot buttons; its return (yes in the message box) goes
        // back to the game's lobby.
        static async Task dfBattleField(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var stick = JSingleton<JWindowManager>.Instance.FindWindow<DfWindow_Village>().Command.VirtualJoystick;
            stick.Move(new Vector2(0f, 1f));
            await host.Until(() => windows.IsOpends<DfWindow_BattleField>() && JGameNetClient.MyAvatar != null, 30f);
            stick.Release();
            var battle = windows.FindWindow<DfWindow_BattleField>();
            await host.Frames(2);
            var mine = JGameNetClient.MyAvatar;
            Log("[DreamFantasia] battle field: " + JFieldScene.ClientInstance.Name + ", village window shown " + windows.IsOpends<DfWindow_Village>()
                + ", me " + battle.AvatarInfos[0].Name.text + " HP " + battle.AvatarInfos[0].HealthBar.fillAmount
                + ", guards " + string.Join("/", JGameInstance.ClientInstance.MyGuards.Select(g => g == null ? "-" : g.NetData.Name)));

            string chart() => mine.ActionScriptController.ActiveActionChart?.ActionName;
            foreach (var (button, click) in new (string, Action)[] { ("attack", battle.OnClick_Attack), ("skill 1", () => battle.OnClick_UseSkill(1)) })
            {
                await host.Until(() => chart() == "WAIT", 10f);
                click();
                await host.Until(() => chart() != "WAIT", 10f);
                Log("[DreamFantasia] battle " + button + " button: " + chart());
            }
            // Quick slot 0 holds the skill the content server put in it (the equipped weapon's first): its action plays.
            await host.Until(() => chart() == "WAIT", 10f);
            var slotSkill = JNetDataCenter.ClientInstance.NetQuickSlots[0]?.SlotElement as JNetData_Skill;
            battle.OnClick_QuickSlot(0);
            await host.Until(() => chart() != "WAIT", 10f);
            Log("[DreamFantasia] battle quick slot 0: skill " + slotSkill?.DataInfo_Skill.ActionName + ", action " + chart());

            battle.OnClick_ToLobby();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DreamFantasia] return: " + box.MessageText.text);
            var lobby = JScene_Lobby.ClientInstance;
            box.OnClick_Yes();
            await host.Until(() => JScene_Lobby.ClientInstance != lobby && JScene_Lobby.ClientInstance != null, 30f);
            await host.Frames(2);
            Log("[DreamFantasia] back in " + DfLobbyScene + " (loaded " + (UnityEngine.SceneManagement.SceneManager.GetSceneByName(DfLobbyScene).name == DfLobbyScene) + "), lobby window shown " + windows.IsOpends<DfWindow_LobbyMain>()
                + ", my avatar in a field " + (JGameNetClient.MyAvatar != null));
        }

        // --job inventory (logged in as the virtual server's test1): the village's inventory button opens the inventory
        // on its weapon tab; the equipment tab lists the weapons in storage (the bow); the bow is equipped on the preview and
        // on the player's avatar (the sword goes to the storage's list), then the sword again.
        static async Task dfInventory(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_Inventory();
            await host.Until(() => windows.IsOpends<DfWindow_Inventory>() && windows.FindWindow<DfWindow_Inventory>().InvenAvatar != null, 30f);
            var inventory = windows.FindWindow<DfWindow_Inventory>();
            string weapons()
            {
                var mine = JGameClientInstance.MyAvatarItemInventory.CurrentWeapon;
                var preview = inventory.InvenAvatar.ItemInventory.CurrentWeapon;
                return "my avatar's weapon " + (mine == null ? "none" : mine.name) + ", preview's " + (preview == null ? "none" : preview.name);
            }
            Log("[DreamFantasia] inventory: tab " + inventory.CurrentTab + " (weapon info shown " + inventory.WeaponInfo.Root.activeSelf + "), gold " + inventory.BaseInfo.Gold.text + ", " + weapons());

            DfListItem_InvenItem[] rows() => inventory.StorageEquipItem.ListViewRoot.GetComponentsInChildren<DfListItem_InvenItem>();
            inventory.OnTab_EquipItem(true);
            await host.Frames(2);
            Log("[DreamFantasia] inventory tab " + inventory.CurrentTab + ": " + string.Join(", ", rows().Select(r => r.ItemName.text)));

            var bow = rows().First(r => r.NetData.ItemKey == 100051);
            bow.OnClick_Equip();
            await host.Until(() => JGameClientInstance.MyAvatarItemInventory.CurrentWeapon?.name == "TrainingBow", 10f);
            await host.Frames(2);
            Log("[DreamFantasia] equip the bow: " + weapons());
            Log("[DreamFantasia] inventory tab " + inventory.CurrentTab + ": " + string.Join(", ", rows().Select(r => r.ItemName.text)));
            rows().First(r => r.NetData.ItemKey == 100061).OnClick_Equip();
            await host.Until(() => JGameClientInstance.MyAvatarItemInventory.CurrentWeapon?.name == "TrainingSword", 10f);
            await host.Frames(2);
            Log("[DreamFantasia] equip the sword again: " + weapons() + "; tab " + inventory.CurrentTab + ": " + string.Join(", ", rows().Select(r => r.ItemName.text)));

            // The weapon's reinforcement: its popup, then the item quiz; a right answer reinforces the weapon.
            inventory.OnClick_OpenWeaponReinforcePopup();
            var popup = inventory.WeaponEvolutionPopup;
            await host.Until(() => popup.Root.activeSelf, 10f);
            Log("[DreamFantasia] reinforce popup: " + popup.NextItemDesc.text + ", " + popup.EvolutionButtonText.text);
            inventory.OnClick_OpenReinforceQuiz();
            await host.Until(() => windows.IsOpends<DfWindow_ItemQuiz>() && windows.FindWindow<DfWindow_ItemQuiz>().Setting.Question.text != "", 10f);
            var quiz = windows.FindWindow<DfWindow_ItemQuiz>();
            Log("[DreamFantasia] item quiz: " + quiz.Setting.Question.text + " [" + string.Join(" | ", quiz.Setting.Views.Select(v => v.text)) + "]");
            quiz.OnClick_Answer(0);
            await host.Until(() => quiz.ResultSetting.Root.activeSelf || windows.IsOpends<JWindow_MessageBox>(), 10f);
            Log("[DreamFantasia] item quiz answered: right " + quiz.Setting.CorrectPopup.activeSelf + ", success popup " + quiz.ResultSetting.Root.activeSelf);
        }

        // --job store (logged in as test1, 1000 gold): the village's store button opens the store, whose buy tabs list
        // the items for sale; the knight armor (5000) is refused for want of gold; the school hat (300) is bought (yes in
        // the message box) into the storage; a red potion is sold from the sell tab; then the hat, a costume, is put on from
        // the inventory's costume tab and taken off with a double click on its head slot.
        static async Task dfStore(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var user = JNetDataCenter.ClientInstance.NetUser;
            windows.FindWindow<DfWindow_Village>().OnClick_Store();
            await host.Until(() => windows.IsOpends<DfWindow_Store>(), 30f);
            var store = windows.FindWindow<DfWindow_Store>();
            DfListItem_StoreItem_Buy[] buyRows() => store.Buy.ListViewRoot.GetComponentsInChildren<DfListItem_StoreItem_Buy>();
            // The rows a tab replaces go at the end of the frame.
            await host.Until(() => buyRows().Length > 0, 10f);
            for (int tab = 0; tab < (int)DfWindow_Store.eBuyTab.Max; tab++)
            {
                store.OnBuyTab(tab);
                await host.Frames(2);
                Log("[DreamFantasia] store " + (DfWindow_Store.eBuyTab)tab + ": " + string.Join(", ", buyRows().Select(r => r.ItemName.text + " " + r.Price.text)) + " (gold " + store.BaseInfo.Gold.text + ")");
            }

            async Task<string> messageBox(bool yes)
            {
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var box = windows.FindWindow<JWindow_MessageBox>();
                string text = box.MessageText.text;
                if (yes) box.OnClick_Yes(); else box.OnClick_OK();
                await host.Frames(1);
                return text;
            }
            store.OnBuyTab(DfWindow_Store.eBuyTab.EquipItem);
            await host.Frames(2);
            buyRows().First(r => r.ItemName.text == "KnightArmor").OnClick_Item();
            store.OnClick_Purchase();
            Log("[DreamFantasia] buy KnightArmor: " + await messageBox(false) + " (gold " + user.Gold + ")");

            store.OnBuyTab(DfWindow_Store.eBuyTab.Costume);
            await host.Frames(2);
            buyRows().First(r => r.ItemName.text == "SchoolHat").OnClick_Item();
            store.OnClick_Purchase();
            string asked = await messageBox(true);
            await host.Until(() => !store.Buy.PopupRoot.activeSelf, 10f);
            var storage = JNetDataCenter.ClientInstance.NetItemInventory;
            Log("[DreamFantasia] buy SchoolHat: " + asked + " -> gold " + store.BaseInfo.Gold.text + ", in storage " + storage.MainStorageItems.Any(i => i?.ItemKey == 100071));

            store.OnTab(DfWindow_Store.eTab.Sell);
            DfListItem_StoreItem_Sell[] sellRows() => store.Sell.ListViewRoot.GetComponentsInChildren<DfListItem_StoreItem_Sell>();
            await host.Frames(2);
            // The sell rows follow the storage's items.
            var items = storage.MainStorageItems.Where(i => i != null).ToList();
            Log("[DreamFantasia] store sell tab: " + sellRows().Length + " rows for " + string.Join(", ", items.Select(i => i.DataInfo.Name)));
            sellRows()[items.FindIndex(i => i.ItemKey == 1000)].OnClick_Item();
            await host.Until(() => store.Sell.Name.text == "RedPotion", 10f);
            store.OnClick_Sell();
            asked = await messageBox(true);
            await host.Until(() => user.Gold != 700, 10f);
            Log("[DreamFantasia] sell RedPotion: " + asked + " -> gold " + store.BaseInfo.Gold.text + ", in storage " + storage.MainStorageItems.Any(i => i?.ItemKey == 1000));
            windows.CloseWindow<DfWindow_Store>();

            windows.FindWindow<DfWindow_Village>().OnClick_Inventory();
            await host.Until(() => windows.IsOpends<DfWindow_Inventory>() && windows.FindWindow<DfWindow_Inventory>().InvenAvatar != null, 30f);
            var inventory = windows.FindWindow<DfWindow_Inventory>();
            inventory.OnTab_CostumeItem(true);
            DfListItem_InvenItem[] costumes() => inventory.StorageConsumeItem.ListViewRoot.GetComponentsInChildren<DfListItem_InvenItem>();
            await host.Until(() => costumes().Length > 0, 10f);
            string head()
            {
                var mine = JGameClientInstance.MyAvatarItemInventory.GetEquipItem(eEquipItemSlot.Head);
                var preview = inventory.InvenAvatar.ItemInventory.GetEquipItem(eEquipItemSlot.Head);
                return "my avatar's head " + (mine == null ? "none" : mine.name) + ", preview's " + (preview == null ? "none" : preview.name)
                    + ", head slot icon shown " + inventory.EquipItemSlots[(int)eEquipItemSlot.Head].Icon.gameObject.activeSelf;
            }
            Log("[DreamFantasia] inventory costumes: " + string.Join(", ", costumes().Select(r => r.ItemName.text)) + "; " + head());
            costumes()[0].OnClick_PutOnCostume();
            await host.Until(() => JGameClientInstance.MyAvatarItemInventory.GetEquipItem(eEquipItemSlot.Head) != null, 10f);
            await host.Frames(2);
            Log("[DreamFantasia] put on the hat: " + head() + "; costumes: " + string.Join(", ", costumes().Select(r => r.ItemName.text)));
            // Worn, it has left the costume list: a double click on the head slot takes it off.
            inventory.OnDoubleClick_EquipItem((int)eEquipItemSlot.Head);
            await host.Until(() => JGameClientInstance.MyAvatarItemInventory.GetEquipItem(eEquipItemSlot.Head) == null, 10f);
            await host.Frames(2);
            Log("[DreamFantasia] take off the hat: " + head() + "; costumes: " + string.Join(", ", costumes().Select(r => r.ItemName.text)));
        }

        // --job store-full (logged in as test1, 1000 gold): with every storage slot taken (blue potions, as bought ones are
        // put there), buying a red potion (100) from the store's consumables is refused for want of room.
        static async Task dfStoreFull(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var storage = JNetDataCenter.ClientInstance.NetItemInventory;
            while (storage.MainStorageEmptySlotCount > 0)
                storage.AddStorageItem(new JNetData_Item { ItemID = JUniqueID.NewID(), ItemKey = 1001 });
            windows.FindWindow<DfWindow_Village>().OnClick_Store();
            await host.Until(() => windows.IsOpends<DfWindow_Store>(), 30f);
            var store = windows.FindWindow<DfWindow_Store>();
            store.OnBuyTab(DfWindow_Store.eBuyTab.ConsumeItem);
            DfListItem_StoreItem_Buy[] buyRows() => store.Buy.ListViewRoot.GetComponentsInChildren<DfListItem_StoreItem_Buy>();
            await host.Until(() => buyRows().Any(r => r.ItemName.text == "RedPotion"), 10f);
            buyRows().First(r => r.ItemName.text == "RedPotion").OnClick_Item();
            Log("[DreamFantasia] storage full: " + storage.MainStorageItems.Count(i => i != null) + " of " + storage.MainStorageItems.Count + " slots, gold " + JNetDataCenter.ClientInstance.NetUser.Gold);
            store.OnClick_Purchase();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            Log("[DreamFantasia] buy RedPotion: " + windows.FindWindow<JWindow_MessageBox>().MessageText.text + " (gold " + JNetDataCenter.ClientInstance.NetUser.Gold + ")");
        }

        // --job mail (logged in as test1): the village's mail button opens the mailbox on its received mails; the first is
        // read; the second is removed (yes); the sent tab; a mail is written to a player by name (one no player has, refused,
        // then a friend) and sent; remove all (yes) leaves the mail with an item.
        static async Task dfMail(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_Mail();
            await host.Until(() => windows.IsOpends<DfWindow_MailBox>(), 30f);
            var mailBox = windows.FindWindow<DfWindow_MailBox>();
            DfListItem_Mail[] rows() => mailBox.ReceiveMailBox.ListViewRoot_Mail.GetComponentsInChildren<DfListItem_Mail>();
            string list() => string.Join(", ", rows().Select(r => r.SenderNamer.text + r.Message.text + (r.ReadIcon.activeSelf ? " (read)" : "")));
            await host.Until(() => rows().Length > 0, 10f);
            Log("[DreamFantasia] mailbox " + mailBox.CurrentTab + ": " + list());

            var first = rows()[0];
            first.OnClick_ListItem();
            await host.Frames(2);
            var box = mailBox.ReceiveMailBox;
            Log("[DreamFantasia] read: " + box.Title.text + " from " + box.Sender.text + ": " + box.Message.text + ", state " + first.NetData.State);

            async Task<string> messageBox(bool yes)
            {
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var message = windows.FindWindow<JWindow_MessageBox>();
                string text = message.MessageText.text;
                if (yes) message.OnClick_Yes(); else message.OnClick_OK();
                await host.Frames(2);
                return text;
            }
            rows()[1].OnClick_Remove();
            Log("[DreamFantasia] remove: " + await messageBox(true) + " -> " + list());

            mailBox.OnTab(DfWindow_MailBox.eSubWindowType.Send);
            await host.Frames(2);
            Log("[DreamFantasia] mailbox " + mailBox.CurrentTab + " shown " + mailBox.SubWindows[(int)DfWindow_MailBox.eSubWindowType.Send].activeSelf);

            // The mail is written to a player by name: a name no player has is refused; a friend's is sent.
            foreach (var receiver in new[] { "Nobody", "TestFriend1" })
            {
                mailBox.OnTab(DfWindow_MailBox.eSubWindowType.Write);
                mailBox.WritePage.ReceiveUserID.text = receiver;
                mailBox.WritePage.Message.text = "Hello from test1";
                mailBox.OnClick_SendMail();
                var asked = await messageBox(true);
                Log("[DreamFantasia] send to " + receiver + ": " + asked + " -> tab " + mailBox.CurrentTab + ", refused " + (windows.IsOpends<JWindow_MessageBox>() ? await messageBox(false) : "False"));
            }

            // Sending opened the sent tab, which lists the sent mails; a row opens its mail.
            DfListItem_Mail[] sentRows() => mailBox.SendMailBox.ListViewRoot_Mail.GetComponentsInChildren<DfListItem_Mail>();
            await host.Until(() => sentRows().Length == 2, 10f);
            sentRows()[1].OnClick_ListItem();
            Log("[DreamFantasia] sent: " + string.Join(", ", sentRows().Select(r => r.SenderNamer.text + ": " + r.Message.text)) + "; opened " + mailBox.SendMailBox.Title.text);
            mailBox.OnTab(DfWindow_MailBox.eSubWindowType.Receive);
            await host.Frames(2);
            mailBox.OnClick_RemoveAllMails();
            Log("[DreamFantasia] remove all asked " + box.RemoveMessageBox.activeSelf);
            mailBox.OnClick_RemoveAllMessageBox_Yes();
            await host.Frames(5);
            Log("[DreamFantasia] removed all: " + list());
        }

        // --job mailitem (logged in as test1): the village's mail button opens the mailbox on its received mails; the item
        // of the mail that holds one is taken through the row the window listed for it in the item list: the mail and its
        // row go, and the list fetched again lacks it.
        static async Task dfMailItem(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_Mail();
            await host.Until(() => windows.IsOpends<DfWindow_MailBox>(), 30f);
            var mailBox = windows.FindWindow<DfWindow_MailBox>();
            var box = mailBox.ReceiveMailBox;
            DfListItem_Mail[] rows() => box.ListViewRoot_Mail.GetComponentsInChildren<DfListItem_Mail>();
            string list() => string.Join(", ", rows().Select(r => r.SenderNamer.text + r.Message.text));
            await host.Until(() => rows().Length > 0, 10f);
            Log("[DreamFantasia] mailbox " + mailBox.CurrentTab + ": " + list());

            DfListItem_MailItem[] itemRows() => box.ListViewRoot_Item.GetComponentsInChildren<DfListItem_MailItem>();
            var itemRow = itemRows().First();
            var withItem = itemRow.NetData;
            Log("[DreamFantasia] item rows listed " + itemRows().Length + ", item mail: " + itemRow.SenderNamer.text + " " + itemRow.Message.text + ", items " + string.Join(",", withItem.Items.Select(i => i.ItemID + "x" + i.Count)));
            itemRow.OnClick_ReceiveItem();
            await host.Until(() => !JNetDataCenter.ClientInstance.NetMails.Contains(withItem), 10f);
            await host.Frames(1);
            Log("[DreamFantasia] item taken: item row gone " + (itemRow == null));

            mailBox.OnTab(DfWindow_MailBox.eSubWindowType.Receive);
            await host.Frames(2);
            Log("[DreamFantasia] mailbox " + mailBox.CurrentTab + ": " + list() + ", item rows " + itemRows().Length);
        }

        // --job friends (logged in as test1): the village's friends button opens the friend list; the make-friends tab
        // lists the requests received (with accept and refuse) and sent, and the players found; a received request is
        // refused (answered no) and then accepted; a sent one is removed; a found player is sent a request; the talk tab
        // sends a line.
        static async Task dfFriends(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_Friend();
            await host.Until(() => windows.IsOpends<DfWindow_Friend>(), 30f);
            var friends = windows.FindWindow<DfWindow_Friend>();
            string names<T>(Transform root, Func<T, string> name) where T : Component => string.Join(", ", root.GetComponentsInChildren<T>().Select(name));
            string myFriends() => names<DfListItem_Friend>(friends.MyFriend.ListViewRoot, r => r.TextNickname.text);
            string requests() => names<DfListItem_FriendRequest>(friends.MakeFriends.ListViewRoot_Request, r => r.UserName.text + (r.Buttons[0].activeSelf ? " (received)" : " (sent)"));
            string found() => names<DfListItem_FriendRecommand>(friends.MakeFriends.ListViewRoot_Finding, r => r.UserName.text);
            await host.Until(() => myFriends() != "", 10f);
            await host.Frames(2);
            Log("[DreamFantasia] friends " + friends.CurrentTab + ": " + myFriends());

            friends.OnTab(DfWindow_Friend.eTab.MakeFriends);
            await host.Until(() => found() != "", 10f);
            await host.Frames(2);
            Log("[DreamFantasia] friends " + friends.CurrentTab + ": requests " + requests() + "; found " + found());

            async Task<string> messageBox(bool yes)
            {
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var message = windows.FindWindow<JWindow_MessageBox>();
                string text = message.MessageText.text;
                if (yes) message.OnClick_Yes(); else message.OnClick_No();
                await host.Frames(2);
                return text;
            }
            async Task<string> okBox()
            {
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
                var message = windows.FindWindow<JWindow_MessageBox>();
                string text = message.MessageText.text;
                message.OnClick_OK();
                await host.Frames(3);
                return text;
            }
            // (A received request's row names its FriendNickname: the player's own.)
            DfListItem_FriendRequest request(bool received) => friends.MakeFriends.ListViewRoot_Request.GetComponentsInChildren<DfListItem_FriendRequest>().First(r => r.Buttons[0].activeSelf == received);
            request(true).OnClick_RejectFriend();
            Log("[DreamFantasia] refuse: " + await messageBox(false) + " (no) -> requests " + requests());
            request(true).OnClick_AcceptFriend();
            Log("[DreamFantasia] accept: " + await okBox() + " -> requests " + requests() + "; friends " + myFriends());
            request(false).OnClick_RemoveFriend();
            string asked = await messageBox(true);
            Log("[DreamFantasia] remove: " + asked + " -> " + await okBox() + " -> requests " + requests());
            var sent = JNetDataCenter.ClientInstance.NetFriends.Count(f => f.State == eUserFriendState.Request);
            friends.MakeFriends.ListViewRoot_Finding.GetComponentsInChildren<DfListItem_FriendRecommand>().First(r => r.UserName.text == "TestFriend11").OnClick_RequestFriend();
            await host.Until(() => JNetDataCenter.ClientInstance.NetFriends.Count(f => f.State == eUserFriendState.Request) > sent, 10f);
            await host.Frames(2);
            Log("[DreamFantasia] request TestFriend11 -> requests " + requests() + "; found " + found());

            friends.OnTab(DfWindow_Friend.eTab.FriendTalk);
            friends.FriendTalk.InputField_Talk.text = "Hi friends";
            friends.OnInputField_FriendTalk();
            await host.Frames(2);
            Log("[DreamFantasia] friend talk: " + names<DfListItem_FriendTalk>(friends.FriendTalk.ListViewRoot, r => r.MyName.text + ": " + r.Message.text) + ", input \"" + friends.FriendTalk.InputField_Talk.text + "\"");
        }

        // --job talk (logged in as test1): the village's talk window (the village's HUD holds it: the host opens it) shows
        // the short list; in its normal mode the player types a line in each tab (all, whisper, guild, system) and sends
        // it; each line is listed in its tab and shows in a speech bubble over the player's avatar.
        static async Task dfTalk(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.OpenWindow<DfWindow_Talk>();
            await host.Until(() => windows.IsOpends<DfWindow_Talk>(), 30f);
            var talk = windows.FindWindow<DfWindow_Talk>();
            Log("[DreamFantasia] talk window: minimum shown " + talk.SubWindowRoots[(int)DfWindow_Talk.eSubWindow.Minimum].activeSelf);
            talk.OnClick_NormalMode();
            var mine = JGameNetClient.MyAvatar;
            for (int tab = 0; tab < (int)DfWindow_Talk.eNormalWindowTab.Max; tab++)
            {
                talk.OnClick_NormalWindowTab(tab);
                await host.Frames(1);
                talk.OnClick_OpenInputPopup();
                talk.NormalWindow.InputMessage.text = "line " + tab;
                talk.OnInputField_Normal_Message();
                await host.Frames(2);
                var bubbles = UnityEngine.Object.FindObjectsOfType<DfHud_TalkBubble>().Where(b => b.TargetTM == mine.transform).Select(b => b.Message.text).OrderBy(t => t);
                Log("[DreamFantasia] talk " + (DfWindow_Talk.eNormalWindowTab)tab + ": "
                    + string.Join(", ", talk.NormalWindow.ListViewRoot.GetComponentsInChildren<DfListItem_Talk>().Select(r => r.Message.text))
                    + "; bubbles over me: " + string.Join(", ", bubbles));
            }
        }

        // --job settings (logged in as test1): the village's settings button opens the settings window on the user info
        // tab; the game setting tab shows the saved setting, the player moves the music slider and picks the low graphic
        // option, which are applied; the learning tab. Then the root's keys: 6 gives 30 experience, 5 the player's own
        // death (its message box, whose OK enters the village again).
        static async Task dfSettings(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_GameSetting();
            await host.Until(() => windows.IsOpends<DfWindow_GameSetting>(), 30f);
            var setting = windows.FindWindow<DfWindow_GameSetting>();
            Log("[DreamFantasia] settings user info: " + string.Join(" | ", setting.UserInfo.Infos.Select(t => t.text)));
            setting.OnTab_GameSetting(true);
            var game = setting.GameSetting;
            var net = JNetDataCenter.ClientInstance.NetGameSetting;
            Log("[DreamFantasia] settings game: music " + game.BGMSlider.value + ", effects " + game.EffectSlider.value + ", vibration " + game.Vibration.isOn + ", graphic option " + net.GraphicQuality);
            game.BGMSlider.value = 0.25f;
            game.GraphicOptions[0].isOn = false;
            game.GraphicOptions[1].isOn = true;
            setting.ApplyGameSetting();
            Log("[DreamFantasia] settings applied: music " + net.BgmVolumn + ", graphic option " + net.GraphicQuality);
            setting.OnTab(DfWindow_GameSetting.eTab.Learning);
            Log("[DreamFantasia] settings learning: " + string.Join(" ", setting.Learning.ValueTexts1.Select(t => t.text)) + "; " + string.Join(" ", setting.Learning.ValueTexts2.Select(t => t.text))
                + ", tab shown " + setting.TabRoots[(int)DfWindow_GameSetting.eTab.Learning].activeSelf);
            windows.CloseWindow<DfWindow_GameSetting>();

            await rootKeys<DfWindow_Village>(host, "DreamFantasia");
        }

        // --job colleagues (after signing up, which makes the five colleagues): the village's colleague button opens the
        // formation view (the player's avatar, no guard); the player chooses the first colleague: its detail window with
        // the story and status tabs; it is set in the formation (a guard slot of the village window and a guard in the
        // field), then unset.
        static async Task dfColleagues(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DfWindow_Village>();
            village.OnClick_Colleague();
            await host.Until(() => windows.IsOpends<DfWindow_Colleague>(), 30f);
            var colleague = windows.FindWindow<DfWindow_Colleague>();
            var roots = colleague.Formation.AvatarRoots;
            await host.Until(() => roots[0].childCount > 0, 30f);
            string formation() => string.Join(", ", roots.Select(r => r.childCount == 0 ? "-" : r.GetChild(0).name));
            Log("[DreamFantasia] colleagues formation: " + formation() + ", detail shown " + colleague.Window_ColleagueDetail.gameObject.activeSelf);

            colleague.OnClick_Colleague((int)eAvatarType.ColleagueStart);
            var detail = colleague.Window_ColleagueDetail;
            await host.Until(() => detail.gameObject.activeSelf && detail.AvatarSetting.AvatarRoot.childCount > 0, 30f);
            Log("[DreamFantasia] colleague " + detail.AvatarSetting.Name.text + ": tab " + detail.CurrentTab + ", set button " + detail.StoryTab.Buttons[0].activeSelf + ", unset button " + detail.StoryTab.Buttons[1].activeSelf);
            detail.OnTab_Status(true);
            Log("[DreamFantasia] colleague status tab shown " + detail.StatusTab.Root.activeSelf + ": " + string.Join(" ", detail.StatusTab.Stats.Select(t => t.text)));
            detail.OnTab_Story(true);

            async Task<string> okBox()
            {
                await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 30f);
                var message = windows.FindWindow<JWindow_MessageBox>();
                string text = message.MessageText.text;
                message.OnClick_OK();
                await host.Frames(2);
                return text;
            }
            string guards() => "guard slots " + string.Join("/", village.Colleagues.Select(c => c.Root.activeSelf ? c.Name.text : "-"))
                + ", guards in the field " + string.Join("/", JGameInstance.ClientInstance.MyGuards.Select(g => g == null ? "-" : g.NetData.Name));
            detail.OnClick_SetFormation();
            Log("[DreamFantasia] set formation: " + await okBox() + " -> " + formation() + "; " + guards() + "; set button " + detail.StoryTab.Buttons[0].activeSelf);
            detail.OnClick_UnsetFormation();
            Log("[DreamFantasia] unset formation: " + await okBox() + " -> " + formation() + "; " + guards() + "; set button " + detail.StoryTab.Buttons[0].activeSelf);
        }

        // --job quest (logged in as test1): the player touches the village's teacher NPC: its dialog (the NPC dialog
        // window the village's HUD holds) offers quest 4101, which the player accepts; the village's quest menu lists it;
        // touching the teacher again completes it, and the dialog's reward button gives the reward (the school hat and 30
        // experience). Then the quiz window asks a random question, answered right.
        static async Task dfQuest(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var dialog = await windows.OpenWindowAsync<DfWindow_NpcDialog>();
            dialog.CloseWindow();
            var village = windows.FindWindow<DfWindow_Village>();
            var teacher = UnityEngine.Object.FindObjectOfType<JVillageNpc>();
            var mine = JGameNetClient.MyAvatar;
            var quests = JNetDataCenter.ClientInstance.Quests;

            teacher.OnTouch(mine);
            await host.Until(() => windows.IsOpends<DfWindow_NpcDialog>(), 10f);
            Log("[DreamFantasia] teacher: " + dialog.Setting.Message.text + " (accept buttons shown " + dialog.Setting.QuestButtonRoot.activeSelf + ")");
            dialog.OnClick_QuestAccept();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            string accepted = box.MessageText.text;
            box.OnClick_OK();
            await host.Until(() => !windows.IsOpends<DfWindow_NpcDialog>() && quests.Any(q => q?.QuestKey == 4101), 10f);
            Log("[DreamFantasia] accept: " + accepted + " -> quest 4101 " + quests.First(q => q?.QuestKey == 4101).State);
            village.OnClick_QuestMenuOn();
            await host.Frames(2);
            Log("[DreamFantasia] quest menu: " + string.Join(", ", village.QuestMenu.ListViewRoot.GetComponentsInChildren<DfListItem_FieldQuestMenu>().Select(r => r.GetComponentsInChildren<UnityEngine.UI.Text>().FirstOrDefault(t => t.text != "")?.text)));

            long exp = JNetDataCenter.ClientInstance.NetMyAvatar.Exp;
            teacher.OnTouch(mine);
            await host.Until(() => windows.IsOpends<DfWindow_NpcDialog>(), 10f);
            Log("[DreamFantasia] teacher again: " + dialog.Setting.Message.text + " (reward button shown " + dialog.Setting.QuestCompleteRoot.activeSelf + ") -> quest 4101 " + quests.First(q => q?.QuestKey == 4101).State);
            dialog.OnClick_ReceiveReward();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            box = windows.FindWindow<JWindow_MessageBox>();
            await host.Frames(2);
            Log("[DreamFantasia] reward: " + box.MessageText.text + " -> experience " + exp + " -> " + JNetDataCenter.ClientInstance.NetMyAvatar.Exp
                + ", hat in storage " + JNetDataCenter.ClientInstance.NetItemInventory.MainStorageItems.Any(i => i?.ItemKey == 100071));
            box.OnClick_OK();

            var quiz = await windows.OpenWindowAsync<DfWindow_Quiz>();
            var answer = quiz.ShowRandomQuizPopup();
            await host.Until(() => quiz.Setting.Question.text != "", 10f);
            Log("[DreamFantasia] quiz: " + quiz.Setting.Question.text + " [" + string.Join(" | ", quiz.Setting.Views.Select(v => v.text)) + "]");
            quiz.OnClick_Answer(1);
            await host.Until(() => answer.IsCompleted, 10f);
            Log("[DreamFantasia] quiz answered: " + answer.Result + ", right popup " + quiz.Setting.CorrectPopup.activeSelf + ", quiz window shown " + windows.IsOpends<DfWindow_Quiz>());
        }

        // --job missions (logged in as test1): the player plays the teacher's quest to its end (accepted and completed,
        // the reward left in the dialog); the village's mission button opens the missions: the quest tab lists the quests
        // with their state, the cleared one's receive button gives its reward; the learning tab. The guild window (the
        // village's guild button): its info and members, a line in its talk, a notice. The dino book (nothing in the game
        // opens it: the host does): its quest and story tabs.
        static async Task dfMissions(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var dialog = await windows.OpenWindowAsync<DfWindow_NpcDialog>();
            dialog.CloseWindow();
            var village = windows.FindWindow<DfWindow_Village>();
            var teacher = UnityEngine.Object.FindObjectOfType<JVillageNpc>();
            var quests = JNetDataCenter.ClientInstance.Quests;
            teacher.OnTouch(JGameNetClient.MyAvatar);
            await host.Until(() => windows.IsOpends<DfWindow_NpcDialog>(), 10f);
            dialog.OnClick_QuestAccept();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            windows.FindWindow<JWindow_MessageBox>().OnClick_OK();
            await host.Until(() => !windows.IsOpends<DfWindow_NpcDialog>() && quests.Any(q => q?.QuestKey == 4101), 10f);
            teacher.OnTouch(JGameNetClient.MyAvatar);
            await host.Until(() => windows.IsOpends<DfWindow_NpcDialog>() && quests.Any(q => q?.QuestKey == 4101 && q.State == eQuestState.QuestClear), 10f);
            dialog.OnClick_QuestReject();

            village.OnClick_Mission();
            await host.Until(() => windows.IsOpends<DfWindow_Mission>(), 10f);
            await host.Frames(2);
            var mission = windows.FindWindow<DfWindow_Mission>();
            DfListItem_Mission[] rows() => mission.Quest.ListViewRoot.GetComponentsInChildren<DfListItem_Mission>();
            Log("[DreamFantasia] missions " + mission.CurrentTab + ": " + string.Join(", ", rows().Select(r => r.Title.text + " " + r.ProgressText.text + (r.ReceiveButton.activeSelf ? " (receive)" : ""))));
            long exp = JNetDataCenter.ClientInstance.NetMyAvatar.Exp;
            rows().First(r => r.ReceiveButton.activeSelf).OnClick_Receive();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DreamFantasia] mission reward: " + box.MessageText.text + " -> experience " + exp + " -> " + JNetDataCenter.ClientInstance.NetMyAvatar.Exp + ", quest 4101 " + quests.First(q => q?.QuestKey == 4101).State);
            box.OnClick_OK();
            mission.OnTab((int)DfWindow_Mission.eTab.Learning);
            Log("[DreamFantasia] missions " + mission.CurrentTab + " shown " + mission.TabRoots[(int)DfWindow_Mission.eTab.Learning].activeSelf);
            windows.CloseWindow<DfWindow_Mission>();

            village.OnClick_Guild();
            await host.Until(() => windows.IsOpends<DfWindow_Guild>(), 10f);
            await host.Frames(2);
            var guild = windows.FindWindow<DfWindow_Guild>();
            var info = guild.GuildInfo;
            Log("[DreamFantasia] guild " + guild.CurrentTab + ": " + info.Name.text + ", members " + info.MemberCount.text + " (rows "
                + info.ListViewRoot.GetComponentsInChildren<DfListItem_GuildMember>().Length + ")");
            guild.OnTab((int)DfWindow_Guild.eTab.GuildTalk);
            guild.GuildTalk.InputMessage.text = "Hello guild";
            guild.OnClick_GuildTalk();
            guild.OnTab((int)DfWindow_Guild.eTab.GuildTalk);
            await host.Frames(2);
            Log("[DreamFantasia] guild " + guild.CurrentTab + ": " + string.Join(", ", guild.GuildTalk.ListViewRoot.GetComponentsInChildren<DfListItem_GuildTalk>().Select(r => r.SenderName.text + ": " + r.Message.text)));
            guild.GuildTalk.InputMessage.text = "Meet at noon";
            guild.OnClick_GuildNotice();
            await host.Frames(2);
            Log("[DreamFantasia] guild notice sent, input \"" + guild.GuildTalk.InputMessage.text + "\"");
            windows.CloseWindow<DfWindow_Guild>();

            var book = await windows.OpenWindowAsync<DfWindow_DinoBook>();
            await host.Frames(2);
            Log("[DreamFantasia] dino book " + book.CurrentTab + ": " + string.Join(", ", book.Quest.ListViewRoot_Quest.GetComponentsInChildren<DfListItem_Mission>().Select(r => r.Title.text)));
            book.OnTab((int)DfWindow_DinoBook.eTab.StoryLog);
            book.OnClick_StoryLog(1);
            Log("[DreamFantasia] dino book " + book.CurrentTab + ": " + string.Join(", ", book.StoryLog.Titles.Select(t => t.text)) + "; " + book.StoryLog.DetailStory.text);
        }

        // --job dinos (logged in as test1): the dino management window (nothing in the game opens it: the host does) on its
        // formation tab (the player's avatar, no guard), its dino list tab and its info tab (the player's avatar).
        static async Task dfDinoManagement(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var dinos = await windows.OpenWindowAsync<DfWindow_DinoManagement>();
            await host.Until(() => dinos.AvatarRoot.childCount > 0, 30f);
            Log("[DreamFantasia] dino management " + dinos.CurrentTab + ": avatar " + dinos.AvatarRoot.GetChild(0).name + ", guards \"" + string.Join("\", \"", dinos.Formation.DinoNames.Select(t => t.text)) + "\"");
            dinos.OnTab((int)DfWindow_DinoManagement.eTab.DinoList);
            await host.Frames(2);
            Log("[DreamFantasia] dino management " + dinos.CurrentTab + ": " + dinos.DinoList.ListViewRoot.GetComponentsInChildren<DfListItem_DinoManagement>().Length + " rows");
            dinos.OnTab((int)DfWindow_DinoManagement.eTab.DinoInfo);
            await host.Frames(2);
            var info = dinos.DinoInfo;
            Log("[DreamFantasia] dino management " + dinos.CurrentTab + ": " + info.DinoName.text + " " + info.Level.text + ", pieces " + info.PieceCount.text + ", stats " + string.Join(" ", info.DinoStats.Select(t => t.text)));
        }

        // --job guildnotice (with --server-port: a DreamFantasiaServer on 127.0.0.1): the village's guild button opens the
        // guild window; on its talk tab the player writes a notice and sends it; the field server hands it to the guild's
        // members (the player among them) as a guild talk, which the talk tab lists.
        static async Task dfGuildNotice(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DfWindow_Village>().OnClick_Guild();
            await host.Until(() => windows.IsOpends<DfWindow_Guild>(), 10f);
            var guild = windows.FindWindow<DfWindow_Guild>();
            guild.OnTab(DfWindow_Guild.eTab.GuildTalk);
            guild.GuildTalk.InputMessage.text = "Meet at noon";
            guild.OnClick_GuildNotice();
            await host.Until(() => JNetDataCenter.ClientInstance.NetTalks.Any(t => t.TalkType == eTalkType.Guild && t.Message == "Meet at noon"), 10f);
            guild.OnTab(DfWindow_Guild.eTab.GuildTalk);
            await host.Frames(1);
            Log("[DreamFantasia] guild notice: " + string.Join(", ", guild.GuildTalk.ListViewRoot.GetComponentsInChildren<DfListItem_GuildTalk>().Select(r => r.SenderName.text + ": " + r.Message.text)));
        }

        // A village menu button (DreamFantasia's and DinoAdventure's): the window it opens, which the player closes again.
        static async Task villageMenu<T>(HostScript host, string game, string button, Action click) where T : JWindow_base
        {
            var windows = JSingleton<JWindowManager>.Instance;
            click();
            await host.Until(() => windows.IsOpends<T>(), 10f);
            Log("[" + game + "] menu " + button + ": " + typeof(T).Name + " shown");
            windows.CloseWindow<T>();
            await host.Frames(1);
        }

        // The window prefab JWindowManager loads (under the root's GuiPath).
        static T DfWindowPrefab<T>() where T : JWindow_base
        {
            return Resources.Load<GameObject>(JWindow_base.GuiPath.TrimEnd('/') + "/" + typeof(T).Name + ".prefab").GetComponent<T>();
        }

        // The blank objects an array of a prefab holds (as many as its inspector lists), under the prefab's object.
        static GameObject[] DfChildren(Component prefab, string name, int count)
        {
            return Enumerable.Range(0, count).Select(i => Child<Transform>(prefab, name + i).gameObject).ToArray();
        }

        // What the windows' prefabs point at in the inspector: the list rows' prefabs (each a prefab of its row class)
        // and the objects their arrays hold (tab roots, row buttons).
        static void DfWindowPrefabs()
        {
            DfWindowPrefab<DfWindow_Village>().QuestMenu.ListViewPrefab = Prefab<DfListItem_FieldQuestMenu>().gameObject;

            var invenItem = Prefab<DfListItem_InvenItem>();
            if (invenItem.EquipTabButtons == null || invenItem.EquipTabButtons.Length == 0)
            {
                invenItem.EquipTabButtons = DfChildren(invenItem, "EquipTabButton", 3);
                invenItem.CostumeTabButtons = DfChildren(invenItem, "CostumeTabButton", 3);
            }
            var inventory = DfWindowPrefab<DfWindow_Inventory>();
            inventory.StorageEquipItem.ListViewPrefab = invenItem.gameObject;
            inventory.StorageConsumeItem.ListViewPrefab = invenItem.gameObject;

            var mailBox = DfWindowPrefab<DfWindow_MailBox>();
            mailBox.ReceiveMailBox.ListViewPrefab_Mail = Prefab<DfListItem_Mail>().gameObject;
            mailBox.SendMailBox.ListViewPrefab_Mail = Prefab<DfListItem_Mail>().gameObject;
            mailBox.ReceiveMailBox.ListViewPrefab_Item = Prefab<DfListItem_MailItem>().gameObject;

            var friend = DfWindowPrefab<DfWindow_Friend>();
            friend.MyFriend.ListViewPrefab = Prefab<DfListItem_Friend>().gameObject;
            friend.FriendTalk.ListViewPrefab = Prefab<DfListItem_FriendTalk>().gameObject;
            friend.MakeFriends.ListViewPrefab_Request = Prefab<DfListItem_FriendRequest>().gameObject;
            friend.MakeFriends.ListViewPrefab_Finding = Prefab<DfListItem_FriendRecommand>().gameObject;

            var talk = DfWindowPrefab<DfWindow_Talk>();
            talk.MinimumWindow.ListViewPrefab = Prefab<DfListItem_Talk>().gameObject;
            talk.NormalWindow.ListViewPrefab = Prefab<DfListItem_Talk>().gameObject;
            talk.HudTalkBubble = Prefab<DfHud_TalkBubble>().gameObject;

            var setting = DfWindowPrefab<DfWindow_GameSetting>();
            if (setting.UserInfo.Infos == null || setting.UserInfo.Infos.Length == 0)
            {
                // Its user info (name, grade and class, experience, learning, correct rate), its graphic options (high,
                // low) and its learning bars and texts (one for each of the six learning values and correct rates).
                T[] parts<T>(string name, int count) where T : Component => DfChildren(setting, name, count).Select(go => go.AddComponent<T>()).ToArray();
                setting.UserInfo.Infos = parts<UnityEngine.UI.Text>("Info", 5);
                setting.GameSetting.GraphicOptions = parts<UnityEngine.UI.Toggle>("GraphicOption", 2);
                setting.Learning.Values1 = parts<UnityEngine.UI.Image>("LearningValue", 6);
                setting.Learning.ValueTexts1 = parts<UnityEngine.UI.Text>("LearningValueText", 6);
                setting.Learning.Values2 = parts<UnityEngine.UI.Image>("CorrectRate", 6);
                setting.Learning.ValueTexts2 = parts<UnityEngine.UI.Text>("CorrectRateText", 6);
            }

            // The colleague window's detail window is its child (the detail window's own prefab), hidden until a colleague
            // is chosen; its story tab's buttons: set and unset the formation.
            var colleague = DfWindowPrefab<DfWindow_Colleague>();
            if (colleague.Window_ColleagueDetail.StoryTab.Root == null)
            {
                // (It takes the place of the blank one the prefab was given.)
                UnityEngine.Object.DestroyImmediate(colleague.Window_ColleagueDetail.gameObject);
                var detail = Prefab<DfWindow_ColleagueDetail>();
                detail.StoryTab.Buttons = DfChildren(detail, "FormationButton", 2);
                detail.gameObject.SetActive(false);
                detail.transform.SetParent(colleague.transform, false);
                colleague.Window_ColleagueDetail = detail;
            }

            DfWindowPrefab<DfWindow_Mission>().Quest.ListViewPrefab = Prefab<DfListItem_Mission>().gameObject;
            DfWindowPrefab<DfWindow_Mission>().Learning.ListViewPrefab = Prefab<DfListItem_Mission>().gameObject;

            var guild = DfWindowPrefab<DfWindow_Guild>();
            guild.GuildInfo.ListViewPrefab = Prefab<DfListItem_GuildMember>().gameObject;
            guild.GuildTalk.ListViewPrefab = Prefab<DfListItem_GuildTalk>().gameObject;

            var dinoBook = DfWindowPrefab<DfWindow_DinoBook>();
            dinoBook.Quest.ListViewPrefab_Quest = Prefab<DfListItem_Mission>().gameObject;
            dinoBook.DinoBook.ListViewPrefab = Prefab<DfListItem_DinoBook>().gameObject;
            if (dinoBook.StoryLog.Titles == null || dinoBook.StoryLog.Titles.Length == 0)
                dinoBook.StoryLog.Titles = DfChildren(dinoBook, "StoryTitle", 4).Select(go => go.AddComponent<UnityEngine.UI.Text>()).ToArray();

            DfWindowPrefab<DfWindow_DinoManagement>().DinoList.ListViewPrefab = Prefab<DfListItem_DinoManagement>().gameObject;

            var store = DfWindowPrefab<DfWindow_Store>();
            store.Buy.ListViewPrefab = Prefab<DfListItem_StoreItem_Buy>().gameObject;
            store.Sell.ListViewPrefab = Prefab<DfListItem_StoreItem_Sell>().gameObject;
        }

        // DfRoot's lobby: JScene_Lobby with the login and lobby windows it opens and the avatar root.
        static JScene_Lobby DfLobbySceneObjects()
        {
            var go = new GameObject("Lobby");
            go.SetActive(false);
            var lobby = go.AddComponent<JScene_Lobby>();
            lobby.Setting.WindowLoginPrefab = Prefab<DfWindow_LobbyLogin>().gameObject;
            // The lobby window's prefab (where JWindowManager loads it, under the root's GuiPath) holds the avatar creation
            // window as a child.
            var lobbyMain = Resources.Load<GameObject>(JWindow_base.GuiPath.TrimEnd('/') + "/" + nameof(DfWindow_LobbyMain) + ".prefab").GetComponent<DfWindow_LobbyMain>();
            var creation = lobbyMain.Window_AvatarCreation;
            if (creation.Setting.LoadingRoot == null)
            {
                // Its settings are the objects of the creation window's own prefab, moved under it.
                creation.Setting = Prefab<DfWindow_AvatarCreation>().Setting;
                var st = creation.Setting;
                foreach (var part in new Component[] { st.Contents.transform, st.Name, st.CreateButton, st.GuiTouchRotator, st.LoadingRoot.transform, st.LoadingIcon, st.LoadingText })
                    part.transform.SetParent(creation.transform, false);
            }
            lobby.Setting.WindowLobbyPrefab = lobbyMain.gameObject;
            lobby.Setting.AvatarRoot = new GameObject("AvatarRoot");
            lobby.Setting.AvatarRoot.transform.SetParent(go.transform, false);
            go.SetActive(true);
            return lobby;
        }

        // DffsServerRoot's scene: the field manager (a DffsFieldManager, the root's SceneManager) with the field prefabs
        // under its FieldPrefabRoot (one disabled child a field, named like its Unity scene: DreamFantasiaVillage, DreamFantasiaBattleField) and
        // the FieldRoot the fields are made in; and the settings: the web content server answered in-process
        // (DffsVirtualContentServer answers Field/New), event sync (as its clients), the TCP port (--port, else the
        // code's FieldServerPort). Prints a line once it is ready and serves until stopped.
        static Component DreamFantasiaServer(StartOptions options)
        {
            var prefabRoot = new GameObject("FieldPrefabs");
            var village = new GameObject(DfBase.SceneName_Village);
            village.SetActive(false);
            village.AddComponent<JInstanceFieldScene>().FieldSetting.Village = true;
            village.transform.SetParent(prefabRoot.transform, false);

            // The battle field the client's village portal leads to (a field that is no village).
            var battleField = new GameObject(DfBattleFieldScene);
            battleField.SetActive(false);
            battleField.AddComponent<JInstanceFieldScene>();
            battleField.transform.SetParent(prefabRoot.transform, false);

            var server = CreateRoot<DffsServerRoot>("DffsServerRoot", root =>
            {
                FieldServerSettings(root, options);

                var manager = Child<DffsFieldManager>(root, "FieldManager");
                manager.ServerSetting.FieldPrefabRoot = prefabRoot.transform;
                manager.ServerSetting.FieldRoot = new GameObject("Fields").transform;
                root.Managers.SceneManager = manager;
            });
            Host(async host =>
            {
                await host.Until(() => DffsServerBase.ServerReady, 60f);
                Log("[DreamFantasiaServer] ready on port " + server.NetSetting.FieldServerPort + " (project " + JGameBase.ProjectName + ")");
                await new TaskCompletionSource<bool>().Task;
            });
            return server;
        }
    }
}
