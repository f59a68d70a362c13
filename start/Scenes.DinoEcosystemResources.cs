// DinoEcosystem's resources, quests, level and collection book, as the player works them (see Scenes.DinoEcosystem.cs).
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
        static readonly string[] DeResourceStepNames = { "hud", "recover", "quests", "complete", "report", "exp" };

        // One step (--step "hud" (what the main window's counters and level show), "recover" (the game's clock run fast
        // until the next energy recovery), "quests" (the quest window opened), "complete KEY" (its complete button
        // pressed), "report [KEY]" (the collection book opened, the item of that key tapped), "exp N" (the experience the
        // player has gathered so far, as a restored save gives it)): prints what the windows show.
        static async Task<bool> DeResourceStep(HostScript host, DeRoot client, string step, string arg)
        {
            var main = client.Scene_DinoWorld.Window_DinoWorld;
            var windows = JSingleton<JWindowManager>.Instance;
            switch (step)
            {
                case "hud":
                    Log("[DinoEcosystem] hud: " + DeHud(main));
                    return true;
                case "recover":
                {
                    // An energy recovery comes every 60 s of game time: the game's clock is run fast until it comes (the game
                    // time it took is printed to the nearest 10 s).
                    var resources = DeResourceManager.Instance;
                    float before = resources.Energy;
                    float gameTime = 0f;
                    DeRoot.TimeScale = 8f;
                    var deadline = System.DateTime.UtcNow.AddSeconds(30);
                    while (resources.Energy == before && System.DateTime.UtcNow < deadline)
                    {
                        await host.Frames(1);
                        gameTime += DeRoot.DeltaTime;
                    }
                    DeRoot.TimeScale = 1f;
                    Log("[DinoEcosystem] recovered: energy " + before + " -> " + resources.Energy + " (recovery " + resources.RecoveryEnergy + " x level " + DeClientInstance.NetMyUser.Level + "), hud " + DeHud(main)
                        + ", after about " + Mathf.Round(gameTime / 10f) * 10f + " s of game time");
                    return resources.Energy != before;
                }
                case "quests":
                {
                    DeQuestPrefabs();
                    main.OnClick_Quest();
                    int count = DeQuestManager.Instance.ActiveQuests.Count;
                    await host.Until(() => DeWindow_Quest.Instance != null && DeQuestRows().Length == count);
                    foreach (var row in DeQuestRows())
                    {
                        var quest = DeQuestManager.Instance.FindActiveQuest(DeRowQuest(row).Key);
                        Log("[DinoEcosystem] quest " + quest.Key + " " + row.Title.text + " " + row.SubTitle.text + ": " + quest.IntParams[0] + "/" + quest.IntParams[1]
                            + ", reward " + row.Reward.text + ", complete button " + row.Complete.activeSelf);
                    }
                    return true;
                }
                case "complete":
                {
                    int key = int.Parse(arg);
                    var row = DeQuestRows().First(r => DeRowQuest(r).Key == key);
                    bool shown = row.Complete.activeSelf && !row.Block.activeSelf;
                    row.OnClick_CompleteButton();
                    await host.Frames(2);
                    Log("[DinoEcosystem] completed quest " + key + ": button shown " + shown + ", done " + (DeQuestManager.Instance.FindCompleteQuest(key) != null)
                        + ", active " + string.Join(" ", DeQuestManager.Instance.ActiveQuests.Keys.OrderBy(k => k)) + ", hud " + DeHud(main));
                    return DeQuestManager.Instance.FindCompleteQuest(key) != null;
                }
                case "exp":
                {
                    // As a restore sets the player's experience: the level window is told of it.
                    DeClientInstance.NetMyUser.CurExp = int.Parse(arg);
                    JEventHandler.ExecuteEvent("OnChangeLevelInfo");
                    Log("[DinoEcosystem] experience: hud " + DeHud(main));
                    return true;
                }
                case "report":
                {
                    DeReportPrefab();
                    if (DeWindow_Report.Instance == null || DeClosed(DeWindow_Report.Instance)) main.OnClick_Report();
                    await host.Until(() => DeWindow_Report.Instance != null && !DeClosed(DeWindow_Report.Instance));
                    var report = DeWindow_Report.Instance;
                    var slots = report.Setting.SlotRoot.GetComponentsInChildren<DeListItem_Collection>();
                    Log("[DinoEcosystem] collection book " + report.CurrentTab + " (" + report.Setting.SlotCountText.text + "): "
                        + string.Join(" ", slots.Select(s => s.Key + (s.ButtonMask.interactable ? "" : "(locked)"))));
                    if (arg == "") return slots.Length > 0;
                    var slot = slots.First(s => s.Key == int.Parse(arg));
                    slot.OnClick_Item();
                    await host.Until(() => windows.FindWindow<DeWindow_CollectionDesc>() != null && !DeClosed(windows.FindWindow<DeWindow_CollectionDesc>()));
                    var desc = windows.FindWindow<DeWindow_CollectionDesc>();
                    Log("[DinoEcosystem] collection " + desc.NumberText.text + " (" + desc.MiddleCategoryText.text + "): " + desc.CollectionDesc.text);
                    return true;
                }
            }
            return false;
        }

        // The main window's counters (energy, plants, animals) and the player's experience.
        static string DeHud(DeWindow_DinoWorld main) =>
            "energy " + main.Setting.ResourceTexts[(int)eResourceType.Energy].text + ", plants " + main.Setting.ResourceTexts[(int)eResourceType.Plant].text
            + ", animals " + main.Setting.ResourceTexts[(int)eResourceType.Animal].text + ", level " + DeClientInstance.NetMyUser.Level + " exp " + main.UserInfo.ExpText.text;

        static DeListItem_Quest[] DeQuestRows() =>
            DeWindow_Quest.Instance == null ? new DeListItem_Quest[0] : DeWindow_Quest.Instance.Content.GetComponentsInChildren<DeListItem_Quest>().Where(r => DeRowQuest(r) != null).ToArray();

        // The quest a row shows (set when the row is refreshed).
        static DeQuestManager.NQuest DeRowQuest(DeListItem_QuestSmall row) =>
            (DeQuestManager.NQuest)typeof(DeListItem_QuestSmall).GetField("_quest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(row);

        // The quest window's row prefab, as it is stored: its titles, progress, reward, complete button and the block
        // over it while the quest is not done.
        static void DeQuestPrefabs()
        {
            var row = Resources.Load<GameObject>(DeGuiPath + "ListItem_Quest.prefab");
            if (row.GetComponent<DeListItem_Quest>() != null) return;
            var item = row.AddComponent<DeListItem_Quest>();
            item.Title = DePrefabPart<Text>(item, "Title");
            item.SubTitle = DePrefabPart<Text>(item, "SubTitle");
            item.Count = DePrefabPart<Text>(item, "Count");
            item.Complete = DePrefabPart<Transform>(item, "Complete").gameObject;
            item.CountFill = DePrefabPart<Image>(item, "CountFill");
            item.Reward = DePrefabPart<Text>(item, "Reward");
            item.Block = DePrefabPart<Transform>(item, "Block").gameObject;
        }

        // The collection book's slot prefab (its inspector SlotPrefab): icon, name, the mask over locked ones, selection.
        static void DeReportPrefab()
        {
            var report = Resources.Load<GameObject>(DeGuiPath + nameof(DeWindow_Report) + ".prefab").GetComponent<DeWindow_Report>();
            var slotGo = report.Setting.SlotPrefab;
            if (slotGo.GetComponent<DeListItem_Collection>() != null) return;
            var slot = slotGo.AddComponent<DeListItem_Collection>();
            slot.SelectGo = DePrefabPart<Transform>(slot, "Select").gameObject;
            slot.MainIcon = DePrefabPart<Image>(slot, "MainIcon");
            slot.NameText = DePrefabPart<Text>(slot, "Name");
            slot.ButtonMask = DePrefabPart<Button>(slot, "Mask");
            slot.ImageMask = slot.ButtonMask.gameObject.AddComponent<Image>();
        }
    }
}
