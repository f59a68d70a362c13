// DinoAdventure's jobs in the village menu's windows (--login ID:PASSWORD --job NAME): the inventory, the store, the
// mailbox, the friend and the guild windows, driven as the player would (see Scenes.DinoAdventureJobs.cs).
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
        // The message box once it shows: its text, answered yes (or OK).
        static async Task<string> daAnswer(HostScript host, bool yes)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            string text = box.MessageText.text;
            if (yes) box.OnClick_Yes(); else box.OnClick_OK();
            await host.Frames(2);
            return text;
        }

        // --job inventory: from the village the player opens the inventory on its equipment tab (the equipped sword is no
        // row of it); the storage tab lists the potions, and the red one used leaves the storage; on the equipment tab the
        // bow is equipped on the preview and the player's avatar (the sword joins the tab), then the sword again; a double
        // click on the right hand's slot leaves the weapon in hand. The bow's reinforce popup opens the quiz window, whose
        // right answer reinforces it (the success popup).
        static async Task daInventory(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Inventory();
            await host.Until(() => windows.IsOpends<DaWindow_Inventory>() && windows.FindWindow<DaWindow_Inventory>().InvenAvatar != null, 10f);
            var inventory = windows.FindWindow<DaWindow_Inventory>();
            var mine = JGameNetClient.MyAvatar;
            System.Func<DaListItem_InvenItem[]> rows = () => JWindow_base.GetListItems<DaListItem_InvenItem>(inventory.StorageItem.ListViewRoot).ToArray();
            System.Func<JAvatar, string> weapon = avatar => avatar.ItemInventory.GetEquipItem(eEquipItemSlot.RightHand)?.NetData.DataInfo.DisplayName ?? "none";
            System.Func<string> shown = () => "tab " + inventory.CurrentTab + ": " + string.Join(", ", rows().Select(r => r.ItemName.text))
                + "; my avatar's weapon " + weapon(mine) + ", preview's " + weapon(inventory.InvenAvatar);
            await host.Frames(2);
            Log("[DinoAdventure] inventory " + shown());

            inventory.OnTab(DaWindow_Inventory.eTab.StorageItem);
            await host.Frames(2);
            Log("[DinoAdventure] inventory " + shown());
            var storage = JNetDataCenter.ClientInstance.NetItemInventory;
            rows().First(r => r.NetData.ItemKey == 1000).OnClick_Use();
            await host.Until(() => !storage.MainStorageItems.Any(i => i?.ItemKey == 1000), 10f);
            await host.Frames(2);
            Log("[DinoAdventure] used the red potion: " + shown());

            inventory.OnTab(DaWindow_Inventory.eTab.EquipItem);
            await host.Frames(2);
            rows().First(r => r.NetData.ItemKey == 100051).OnClick_Equip();
            await host.Until(() => weapon(mine) == "Training Bow" && weapon(inventory.InvenAvatar) == "Training Bow", 10f);
            await host.Frames(2);
            Log("[DinoAdventure] equipped the bow: " + shown());
            rows().First(r => r.NetData.ItemKey == 100061).OnClick_Equip();
            await host.Until(() => weapon(mine) == "Training Sword" && weapon(inventory.InvenAvatar) == "Training Sword", 10f);
            await host.Frames(2);
            Log("[DinoAdventure] equipped the sword again: " + shown());
            inventory.OnDoubleClick_EquipItem((int)eEquipItemSlot.RightHand);
            await host.Frames(2);
            Log("[DinoAdventure] double click on the right hand: " + shown());

            var bow = rows().First(r => r.NetData.ItemKey == 100051);
            bow.OnClick_EquipReinforce();
            var popup = inventory.ReinforcePopup;
            Log("[DinoAdventure] reinforce popup shown " + popup.Root.activeSelf + " for " + inventory.SelectedNetdata.DataInfo.DisplayName + ": " + popup.NextItemDesc.text + ", " + popup.ReinforceButtonText.text);
            inventory.OnClick_ReinforcePopup_Reinforce();
            await host.Until(() => windows.IsOpends<DaWindow_ItemReinforceQuiz>() && windows.FindWindow<DaWindow_ItemReinforceQuiz>().Setting.Question.text != "", 10f);
            var quiz = windows.FindWindow<DaWindow_ItemReinforceQuiz>();
            Log("[DinoAdventure] reinforce quiz: " + quiz.Setting.Question.text + " " + string.Join(" / ", quiz.Setting.Views.Select(v => v.text)));
            quiz.OnClick_Answer(1);
            await host.Until(() => quiz.ItemReinforceSetting.SuccessPopup.activeSelf, 10f);
            Log("[DinoAdventure] answered view 1: correct popup " + quiz.Setting.CorrectPopup.activeSelf + ", success popup " + quiz.ItemReinforceSetting.SuccessPopup.activeSelf);
        }

        // --job store (1000 gold): from the village the player opens the store, whose buy tabs list the items for sale; it
        // buys blue potions (150; yes) until its gold is short, and the next is refused; the sell tab lists the storage's
        // items, and a blue potion is sold (yes) for its sell price.
        static async Task daStore(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var user = JNetDataCenter.ClientInstance.NetUser;
            var storage = JNetDataCenter.ClientInstance.NetItemInventory;
            windows.FindWindow<DaWindow_Village>().OnClick_Store();
            await host.Until(() => windows.IsOpends<DaWindow_Store>() && JNetDataCenter.ClientInstance.StoreItems.Count > 0, 10f);
            var store = windows.FindWindow<DaWindow_Store>();
            System.Func<DaListItem_StoreItem_Buy[]> buyRows = () => JWindow_base.GetListItems<DaListItem_StoreItem_Buy>(store.Buy.ListViewRoot).ToArray();
            System.Func<int> bluePotions = () => storage.MainStorageItems.Count(i => i?.ItemKey == 1001);
            for (int tab = 0; tab < (int)DaWindow_Store.eBuyTab.Max; tab++)
            {
                store.OnBuyTab(tab);
                await host.Frames(2);
                Log("[DinoAdventure] store " + (DaWindow_Store.eBuyTab)tab + ": " + string.Join(", ", buyRows().Select(r => r.ItemName.text + " " + r.Price.text)) + " (gold " + store.BaseInfo.Gold.text + ")");
            }

            store.OnBuyTab(DaWindow_Store.eBuyTab.ConsumeItem);
            await host.Frames(2);
            buyRows().First(r => r.ItemName.text == "BluePotion").OnClick_Item();
            await host.Until(() => store.Buy.Name.text == "BluePotion", 10f);
            int potions = bluePotions();
            Log("[DinoAdventure] picked " + store.Buy.Name.text + " for " + store.Buy.Price.text + ", blue potions " + potions);
            while (user.Gold >= 150)
            {
                int gold = user.Gold;
                store.OnClick_Purchase();
                string asked = await daAnswer(host, true);
                await host.Until(() => user.Gold < gold && store.BaseInfo.Gold.text == user.Gold.ToString(), 10f);
                Log("[DinoAdventure] buy BluePotion: " + asked + " -> gold " + store.BaseInfo.Gold.text + ", blue potions " + bluePotions());
            }
            store.OnClick_Purchase();
            Log("[DinoAdventure] buy BluePotion: " + await daAnswer(host, false) + " (gold " + user.Gold + ", blue potions " + bluePotions() + ")");

            store.OnTab(DaWindow_Store.eTab.Sell);
            await host.Frames(2);
            var items = storage.MainStorageItems.Where(i => i != null).ToList();
            var sellRows = JWindow_base.GetListItems<DaListItem_StoreItem_Sell>(store.Sell.ListViewRoot).ToArray();
            Log("[DinoAdventure] store sell tab: " + sellRows.Length + " rows for " + string.Join(", ", items.Select(i => i.DataInfo.Name)));
            sellRows[items.FindIndex(i => i.ItemKey == 1001)].OnClick_Item();
            await host.Until(() => store.Sell.Name.text == "BluePotion", 10f);
            Log("[DinoAdventure] picked " + store.Sell.Name.text + " for " + store.Sell.Price.text);
            int before = user.Gold;
            store.OnClick_Sell();
            string sell = await daAnswer(host, true);
            await host.Until(() => user.Gold != before && store.BaseInfo.Gold.text == user.Gold.ToString(), 10f);
            Log("[DinoAdventure] sell BluePotion: " + sell + " -> gold " + store.BaseInfo.Gold.text + ", blue potions " + bluePotions());
        }

        // --job store-full (every slot of the player's storage taken: the content server holds it full of blue potions):
        // from the village the player opens the store and buys a red potion (100) from its consumables: refused for want
        // of room.
        static async Task daStoreFull(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var storage = JNetDataCenter.ClientInstance.NetItemInventory;
            windows.FindWindow<DaWindow_Village>().OnClick_Store();
            await host.Until(() => windows.IsOpends<DaWindow_Store>() && JNetDataCenter.ClientInstance.StoreItems.Count > 0, 10f);
            var store = windows.FindWindow<DaWindow_Store>();
            store.OnBuyTab(DaWindow_Store.eBuyTab.ConsumeItem);
            await host.Frames(2);
            JWindow_base.GetListItems<DaListItem_StoreItem_Buy>(store.Buy.ListViewRoot).First(r => r.ItemName.text == "RedPotion").OnClick_Item();
            await host.Until(() => store.Buy.Name.text == "RedPotion", 10f);
            Log("[DinoAdventure] storage full: " + storage.MainStorageItems.Count(i => i != null) + " of " + storage.MainStorageItems.Count + " slots, gold " + store.BaseInfo.Gold.text);
            store.OnClick_Purchase();
            Log("[DinoAdventure] buy RedPotion: " + await daAnswer(host, false) + " (gold " + JNetDataCenter.ClientInstance.NetUser.Gold + ")");
        }

        // --job mail: from the village the player opens the mailbox on its received mails; it reads the first, removes
        // the second (yes); the sent tab lists the sent mail, whose row opens it; it writes a mail to a player by name (yes;
        // one no player has is refused, a friend's is sent, and the sent tab opens); on the received tab, remove all (yes)
        // keeps the mail that holds an item.
        static async Task daMail(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Mail();
            await host.Until(() => windows.IsOpends<DaWindow_MailBox>(), 10f);
            var mailBox = windows.FindWindow<DaWindow_MailBox>();
            var received = mailBox.ReceiveMailBox;
            System.Func<Transform, DaListItem_Mail[]> rows = root => JWindow_base.GetListItems<DaListItem_Mail>(root).ToArray();
            System.Func<Transform, string> list = root => string.Join(" | ", rows(root).Select(r => r.SenderNamer.text + r.Message.text));
            await host.Until(() => rows(received.ListViewRoot).Length > 0, 10f);
            Log("[DinoAdventure] mailbox " + mailBox.CurrentTab + ": " + list(received.ListViewRoot));

            var first = rows(received.ListViewRoot)[0];
            first.OnClick_ListItem();
            await host.Frames(2);
            Log("[DinoAdventure] read: " + received.Sender.text + ": " + received.Message.text + ", state " + first.NetData.State);

            var second = rows(received.ListViewRoot)[1].NetData;
            rows(received.ListViewRoot)[1].OnClick_Remove();
            string asked = await daAnswer(host, true);
            await host.Until(() => rows(received.ListViewRoot).Length == 2, 10f);
            Log("[DinoAdventure] remove: " + asked + " -> " + list(received.ListViewRoot) + ", kept " + JNetDataCenter.ClientInstance.NetMails.Contains(second));

            mailBox.OnTab(DaWindow_MailBox.eTab.Send);
            await host.Until(() => rows(mailBox.SendMailBox.ListViewRoot).Length > 0, 10f);
            rows(mailBox.SendMailBox.ListViewRoot)[0].OnClick_ListItem();
            Log("[DinoAdventure] mailbox " + mailBox.CurrentTab + ": " + list(mailBox.SendMailBox.ListViewRoot) + "; opened to " + mailBox.SendMailBox.Receiver.text);

            foreach (var receiver in new[] { "Nobody", "TestFriend1" })
            {
                mailBox.OnTab(DaWindow_MailBox.eTab.Write);
                mailBox.WritePage.ReceiveUserID.text = receiver;
                mailBox.WritePage.Message.text = "Roar to you";
                mailBox.OnClick_SendMail();
                asked = await daAnswer(host, true);
                await host.Until(() => mailBox.CurrentTab == DaWindow_MailBox.eTab.Send, 10f);
                Log("[DinoAdventure] send to " + receiver + ": " + asked + " -> tab " + mailBox.CurrentTab + ", refused " + (windows.IsOpends<JWindow_MessageBox>() ? await daAnswer(host, false) : "False"));
            }

            mailBox.OnTab(DaWindow_MailBox.eTab.Receive);
            await host.Frames(2);
            mailBox.OnClick_RemoveAllMails();
            Log("[DinoAdventure] remove all asked " + received.RemoveAllMessageBox.activeSelf);
            mailBox.OnClick_RemoveAllMessageBox_Yes();
            await host.Until(() => rows(received.ListViewRoot).Length == 1, 10f);
            Log("[DinoAdventure] removed all: " + list(received.ListViewRoot));
        }

        // --job friends: from the village the player opens the friend window on its friends; the make-friends tab lists
        // the requests (received, with the buttons to answer, and sent) and the players found; it finds a player by name
        // and sends it a request (a sent request, and it leaves the found list); the talk tab lists its line.
        static async Task daFriends(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Friend();
            await host.Until(() => windows.IsOpends<DaWindow_Friend>(), 10f);
            var window = windows.FindWindow<DaWindow_Friend>();
            var make = window.MakeFriends;
            System.Func<string> friends = () => string.Join(", ", JWindow_base.GetListItems<DaListItem_Friend>(window.MyFriend.ListViewRoot).Select(r => r.TextNickname.text));
            System.Func<string> requests = () => string.Join(", ", JWindow_base.GetListItems<DaListItem_FriendRequest>(make.ListViewRoot_Request).Select(r => r.UserName.text + (r.Buttons[0].activeSelf ? " (received)" : " (sent)")));
            System.Func<DaListItem_FriendRecommand[]> found = () => JWindow_base.GetListItems<DaListItem_FriendRecommand>(make.ListViewRoot_Finding).ToArray();
            await host.Until(() => friends() != "", 10f);
            await host.Frames(2);
            Log("[DinoAdventure] friends " + window.CurrentTab + ": " + friends());

            window.OnTab(DaWindow_Friend.eTab.MakeFriends);
            await host.Until(() => found().Length > 0, 10f);
            await host.Frames(2);
            Log("[DinoAdventure] friends " + window.CurrentTab + ": requests " + requests() + "; found " + string.Join(", ", found().Select(r => r.UserName.text)));

            make.InputField_Name.text = "12";
            window.OnInputField_FindFriend();
            await host.Until(() => found().Length == 1, 10f);
            Log("[DinoAdventure] find \"12\": " + string.Join(", ", found().Select(r => r.UserName.text)));
            var sent = JNetDataCenter.ClientInstance.NetFriends.Count(f => f.State == eUserFriendState.Request);
            found()[0].OnClick_RequestFriend();
            await host.Until(() => JNetDataCenter.ClientInstance.NetFriends.Count(f => f.State == eUserFriendState.Request) > sent, 10f);
            await host.Frames(2);
            Log("[DinoAdventure] request TestFriend12 -> requests " + requests() + "; found " + string.Join(", ", found().Select(r => r.UserName.text)));

            window.OnTab(DaWindow_Friend.eTab.FriendTalk);
            window.FriendTalk.InputField_Talk.text = "Want to hunt?";
            window.OnInputField_FriendTalk();
            await host.Frames(2);
            Log("[DinoAdventure] friend talk: " + string.Join(" | ", JWindow_base.GetListItems<DaListItem_FriendTalk>(window.FriendTalk.ListViewRoot).Select(r => r.MyName.text + ": " + r.Message.text))
                + ", input \"" + window.FriendTalk.InputField_Talk.text + "\"");
        }

        // --job guild: from the village the player opens the guild window on its info tab: the player's guild and its
        // members; on the talk tab it sends a guild talk, which comes back into the tab's list.
        static async Task daGuild(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_Guild();
            await host.Until(() => windows.IsOpends<DaWindow_Guild>(), 10f);
            var guild = windows.FindWindow<DaWindow_Guild>();
            var info = guild.GuildInfo;
            await host.Frames(2);
            Log("[DinoAdventure] guild " + guild.CurrentTab + ": " + info.Name.text + " \"" + info.Intro.text + "\", rank " + info.Rank.text + ", members " + info.MemberCount.text
                + ", member rows " + JWindow_base.GetListItems<DaListItem_GuildMember>(info.ListViewRoot).Count());

            guild.OnTab(DaWindow_Guild.eTab.GuildTalk);
            guild.GuildTalk.InputMessage.text = "Hunt at dawn";
            guild.OnClick_GuildTalk();
            await host.Until(() => JNetDataCenter.ClientInstance.NetTalks.Any(t => t.TalkType == eTalkType.Guild && t.Message == "Hunt at dawn"), 10f);
            guild.OnTab(DaWindow_Guild.eTab.GuildTalk);
            await host.Frames(2);
            Log("[DinoAdventure] guild talk: " + string.Join(" | ", JWindow_base.GetListItems<DaListItem_GuildTalk>(guild.GuildTalk.ListViewRoot).Select(t => t.SenderName.text + ": " + t.Message.text)));
        }
    }
}
