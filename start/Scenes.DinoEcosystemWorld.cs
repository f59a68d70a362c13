// The world of DinoEcosystem: the prefabs its field objects are made of (see Scenes.DinoEcosystem.cs).
using System.Linq;
using System.Threading.Tasks;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        const string DeTilePath = "Assets/Data/12. FieldUnits/04. Tiles/";
        const string DeUnitPath = "Assets/Data/12. FieldUnits/";
        const string DeGuiPath = "Assets/Data/15. Gui/Prefabs/";

        // The prefabs the world's table rows (AssetName) and DeBackground name, as they are stored: saved inactive (a field
        // object's key is read when it is enabled), each with its model and its collider. Tiles are 2 wide (DeBase.TileSize)
        // with their top at half a tile; the water tile kills the animals that fall in (DeFieldTileCollisionDetected).
        // Plants, buildings and animals are touched on the layer "Touch".
        static void DeWorldPrefabs()
        {
            foreach (var name in new[] { "GrassTile", "FloorTile", "WastelandTile", "WaterTile" })
            {
                // One object: its root, its model (the renderer) and its collider (4900 tiles make the ground).
                var tile = DePrefab<DeFieldTile>(DeTilePath + name + ".prefab");
                tile.Setting.Root = tile.Setting.ModelRoot = tile.gameObject;
                tile.gameObject.AddComponent<MeshRenderer>();
                tile.gameObject.AddComponent<BoxCollider>().size = Vector3.one * DeBase.TileSize;
                if (name == "WaterTile") tile.gameObject.AddComponent<DeFieldTileCollisionDetected>();
            }

            var house = DePrefab<DeBuilding>(DeUnitPath + "03. Buildings/House.prefab");
            house.MeshRenderer = DePrefabPart<MeshRenderer>(house, "Model");
            DeUnitCollider(house, new Vector3(1.8f, 2f, 1.8f));

            foreach (var name in new[] { "Fern", "Cycad" })
            {
                var plant = DePrefab<DePlant>(DeUnitPath + "01. Plants/" + name + ".prefab");
                plant.MeshRenderers = new[] { DePrefabPart<MeshRenderer>(plant, "Model") };
                DeUnitCollider(plant, new Vector3(1f, 1.5f, 1f));
            }

            foreach (var name in new[] { "Triceratops", "TRex", "Chick" })
            {
                var go = Resources.Load<GameObject>(DeUnitPath + "02. Animals/" + name + ".prefab");
                go.SetActive(false);
                go.layer = DeTouchLayer;
                go.AddComponent<Rigidbody>().isKinematic = true;
                var capsule = go.AddComponent<CapsuleCollider>();
                capsule.center = new Vector3(0f, 1.5f, 0f);
                capsule.radius = 0.5f;
                capsule.height = 1f;
                var ai = go.AddComponent<AIPath>();
                ai.maxSpeed = 3f;
                go.AddComponent<Animator>();
                var animal = go.AddComponent<DeAnimal>();
                animal.SkinnedMeshRenderer = DePrefabPart<SkinnedMeshRenderer>(animal, "Model");
                animal.HudTM = DePrefabPart<Transform>(animal, "Hud");
                go.AddComponent<DeAnimalController>();
            }

            // The inventory window's scroll view (its slots are made in its content) and the slot's prefab.
            var inventory = DePrefab<DeWindow_Inventory>(DeGuiPath + "DeWindow_Inventory.prefab");
            var scroll = DePrefabPart<ScrollRect>(inventory, "Scroll");
            scroll.viewport = DePrefabPart<RectTransform>(scroll, "Viewport");
            scroll.content = DePrefabPart<RectTransform>(scroll.viewport, "Content");
            // The tooltip window is placed on the screen by its RectTransform.
            Resources.Load<GameObject>(DeGuiPath + "DeWindow_ItemTooltip.prefab").AddComponent<RectTransform>();
            var invenSlot = DePrefab<DeListItem_InvenSlot>(DeGuiPath + "ListItem_InvenSlot.prefab");
            invenSlot.gameObject.SetActive(true);
            invenSlot.MainIcon = DePrefabPart<Image>(invenSlot, "MainIcon");
            invenSlot.OutlineIcon = DePrefabPart<Image>(invenSlot, "OutlineIcon");
            invenSlot.SelectIcon = DePrefabPart<Image>(invenSlot, "SelectIcon");
            invenSlot.ItemNameText = DePrefabPart<Text>(invenSlot, "ItemName");
            invenSlot.DescText = DePrefabPart<Text>(invenSlot, "Desc");
            invenSlot.ItemCountText = DePrefabPart<Text>(invenSlot, "ItemCount");
        }

        // One step of the player in the world (--step "world ID", "tutorial skip|steps"): works the game as a player
        // would and prints what it shows. False when the step did not get where it should (the next steps are skipped).
        static async Task<bool> DeWorldStep(HostScript host, DeRoot client, string step, string arg)
        {
            switch (step)
            {
                case "world":
                {
                    // The lobby's ID and password typed in and Login pressed: the world's ground is built, the loading
                    // curtain lifts and the tutorial asks whether to start.
                    var lobby = client.Scene_Lobby.Setting.Window_Lobby;
                    lobby.Setting.InputUserid.text = arg;
                    lobby.Setting.InputPassword.text = "pw";
                    lobby.OnClick_Login();
                    await host.Until(() => DeWindow_Tutorial.Instance != null && DeWindow_Tutorial.Instance.IsActive, 60f);
                    var background = DeClientInstance.Background;
                    var ground = background.GroundLayer;
                    var wasteland = background.WastelandFloor;
                    int grass = 0, border = 0, inside = 0;
                    for (int z = 0; z < background.TileCountZ; z++)
                        for (int x = 0; x < background.TileCountX; x++)
                        {
                            var tile = ground.GetTile(x, 0, z);
                            if (tile != null && tile.DataInfo != null && tile.DataInfo.Key == (int)eFieldObjectType.Tile_Grass) grass++;
                            if (wasteland.GetTile(x, 0, z) != null) border++;
                            bool isBorder = x < background.SandCountX || background.TileCountX - background.SandCountX <= x || z < background.SandCountZ || background.TileCountZ - background.SandCountZ <= z;
                            if (!isBorder && tile != null) inside++;
                        }
                    var curtain = GameObject.Find("FadeCurtain")?.GetComponent<CanvasGroup>();
                    Log("[DinoEcosystem] world: grass " + grass + " (inside " + inside + "), wasteland " + border + ", scans " + AstarPath.active.ScanCount
                        + ", curtain " + (curtain == null || !curtain.gameObject.activeSelf ? "lifted" : "alpha " + curtain.alpha)
                        + ", tutorial asks " + DeWindow_Tutorial.Instance.Popups[(int)DeWindow_Tutorial.ePopupType.YesNo].activeSelf + ", time scale " + DeRoot.TimeScale);
                    return grass > 0;
                }
                case "pick":
                    return await DePick(host, client, int.Parse(arg));
                case "hunt":
                    return await DeHunt(host, client, arg);
                case "tap":
                {
                    // A tap on the ground, that many tiles away from the avatar's tile (x,z): the selected quick slot's
                    // item is placed there.
                    var d = arg.Split(',');
                    var at = DeClientInstance.MainAvatar.TilePosition + new Vector3Int(int.Parse(d[0]), -1, int.Parse(d[1]));
                    var ground = DeClientInstance.Background.GroundLayer;
                    var units = DeUnitCount();
                    float energy = DeResourceManager.Instance.Energy;
                    var camera = DeClientInstance.UnityCamera;
                    var top = DeBase.ToWorldPosition(at) + Vector3.up * DeBase.TileHalfSize;
                    await DeClick(host, camera.WorldToScreenPoint(top));
                    await host.Frames(30);
                    var tile = ground.GetTile(at) ?? ground.GetTile(at + Vector3Int.up);
                    var upper = ground.GetTile(at + Vector3Int.up);
                    var main = client.Scene_DinoWorld.Window_DinoWorld.Setting;
                    Log("[DinoEcosystem] tapped " + at.x + "," + at.z + " with " + DeQuickSlot.Selected.DataInfoFieldObject.Name + ": tile " + DeTileName(ground.GetTile(at))
                        + (upper != null ? ", raised " + DeTileName(upper) : "") + ", units " + units + " -> " + DeUnitCount()
                        + ", energy " + energy + " -> " + DeResourceManager.Instance.Energy + ", weather " + main.WeatherDescText.text.Split(' ')[0]
                        + " rain " + main.Rain.activeSelf + " snow " + main.Snow.activeSelf);
                    return true;
                }
                case "watch":
                {
                    // The ecosystem left to itself for that many seconds; what each unit does is printed as it happens: its
                    // state, a plant's growth and hit points, an animal's food gauge; units that die are removed.
                    if (!s_deWatching)
                    {
                        s_deWatching = true;
                        JEventHandler.RegisterEvent<DeFieldUnit>("OnRemoveGameObject", unit => Log("[DinoEcosystem] removed " + unit.Name + ", units left " + DeUnitCount()));
                    }
                    var until = Time.time + float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                    var seen = new System.Collections.Generic.Dictionary<DeFieldUnit, string>();
                    while (Time.time < until)
                    {
                        foreach (var unit in DeGameObjectManager.Instance.UpdateObjects.Values.SelectMany(l => l).ToList())
                        {
                            if (unit == null) continue;
                            string now = DeUnitState(unit);
                            if (!seen.TryGetValue(unit, out var was) || was != now) Log("[DinoEcosystem] " + unit.Name + ": " + now);
                            seen[unit] = now;
                        }
                        await host.Frames(5);
                    }
                    return true;
                }
                case "touch":
                {
                    // A tap on the unit of that name: its info panel shows (and follows it); "touch remove" presses the
                    // panel's remove button.
                    var info = DeFieldUnitInfo.Instance;
                    if (arg == "remove")
                    {
                        var target = info.Target;
                        info.OnClick_RemoveTarget();
                        Log("[DinoEcosystem] removed from the panel: " + target.Name + " live " + target.Live + ", panel shown " + info.gameObject.activeSelf);
                        return true;
                    }
                    // A unit that walks past another may be under it: the player taps again a moment later.
                    var unit = DeGameObjectManager.Instance.UpdateObjects.Values.SelectMany(l => l).First(u => u != null && u.Live && u.Name == arg);
                    for (int tries = 0; tries < 10 && info.Target != unit; ++tries)
                    {
                        if (tries > 0) await host.Frames(15);
                        await DeClick(host, Camera.main.WorldToScreenPoint(unit.transform.position + unit.ColliderCenter));
                    }
                    Log("[DinoEcosystem] touched " + arg + ": info panel shown " + info.gameObject.activeSelf + " on " + (info.Target == null ? "nothing" : info.Target.Name));
                    return info.Target == unit;
                }
                case "energy":
                    DeResourceManager.Instance.Energy = float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                case "tutorial":
                {
                    var tutorial = DeWindow_Tutorial.Instance;
                    if (arg == "skip")
                    {
                        tutorial.OnSkip_Tutorial();
                        await host.Frames(2);
                        Log("[DinoEcosystem] tutorial skipped: window closed " + DeClosed(tutorial) + ", complete " + string.Join(",", DeTutorialManager.Instance.CompleteTutorials) + ", time scale " + DeRoot.TimeScale);
                        return DeClosed(tutorial);
                    }
                    return await DeTutorialSteps(host, tutorial);
                }
            }
            var menu = await DeMenuStep(host, client, step, arg);
            if (menu != null) return menu.Value;
            if (DeResourceStepNames.Contains(step)) return await DeResourceStep(host, client, step, arg);
            if (DePhysicsStepNames.Contains(step)) return await DePhysicsStep(host, client, step, arg);
            Log("[DinoEcosystem] unknown step " + step);
            return false;
        }

        // The item of that key chosen for its quick slot as the player does: the inventory opened on the item's tab, its
        // slot clicked (the tooltip and the description open), Select pressed, then the quick slot tapped.
        static async Task<bool> DePick(HostScript host, DeRoot client, int key)
        {
            var item = DeDataInfoManager.FindFieldObject(key);
            var main = client.Scene_DinoWorld.Window_DinoWorld;
            if (DeWindow_Inventory.Instance == null || DeClosed(DeWindow_Inventory.Instance))
                main.OnClick_Inventory(item.InstallType);
            else
                DeWindow_Inventory.Instance.OnTab(item.InstallType);
            DeListItem_InvenSlot slot = null;
            await host.Until(() => DeWindow_Inventory.Instance != null && DeWindow_Inventory.Instance.CurrentTab == item.InstallType
                && (slot = DeWindow_Inventory.Instance.GetComponentsInChildren<DeListItem_InvenSlot>().FirstOrDefault(i => i.DataInfo != null && i.DataInfo.Key == key)) != null);
            slot.OnClick_InvenItem();
            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.FindWindow<DeWindow_ItemTooltip>() != null && !DeClosed(windows.FindWindow<DeWindow_ItemTooltip>())
                && windows.FindWindow<DeWindow_InvenDesc>() != null && !DeClosed(windows.FindWindow<DeWindow_InvenDesc>()));
            var tooltip = windows.FindWindow<DeWindow_ItemTooltip>();
            var desc = windows.FindWindow<DeWindow_InvenDesc>();
            await host.Until(() => desc.ItemDesc.text == item.JokeDesc);
            Log("[DinoEcosystem] inventory tab " + DeWindow_Inventory.Instance.CurrentTab + " (" + DeWindow_Inventory.Instance.Setting.SlotCount.text + "): tooltip " + tooltip.ItemNameText.text + " " + tooltip.ItemDescText.text
                + ", description " + desc.ItemName.text + " " + desc.ItemDesc.text);
            desc.OnClick_Select();
            var quickSlot = main.QuickSlots[(int)item.InstallType];
            await host.Until(() => quickSlot.DataInfoFieldObject == item);
            if (DeQuickSlot.Selected != quickSlot) quickSlot.OnTouchDown();
            Log("[DinoEcosystem] quick slot " + item.InstallType + ": " + item.Name + ", selected " + (DeQuickSlot.Selected == quickSlot) + ", inventory closed " + DeClosed(DeWindow_Inventory.Instance));
            return DeQuickSlot.Selected == quickSlot;
        }

        static bool s_deWatching;

        // What a unit is doing, in steps coarse enough to print when it changes.
        static string DeUnitState(DeFieldUnit unit)
        {
            switch (unit)
            {
                case DePlant plant:
                    return "grown " + Mathf.FloorToInt(plant.transform.localScale.x / plant.OriginScale.x * 4f) * 25 + "%, hp " + (plant.HP > 0f ? "up" : "none") + (plant.Live ? "" : ", dead");
                case DeAnimal animal:
                    var state = typeof(DeAnimalController).GetField("_currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(animal.AnimalController) as State;
                    return state?.Name + ", " + (animal.IsHungry ? "hungry" : "fed") + (animal.Live ? "" : ", dead");
            }
            return unit.Live ? "standing" : "dead";
        }

        // The field units alive in the world (DeGameObjectManager's lists).
        static int DeUnitCount() => DeGameObjectManager.Instance.UpdateObjects.Values.Sum(l => l.Count(u => u != null && u.Live));

        static string DeTileName(DeFieldTile tile) => tile == null ? "none" : tile.DataInfo == null ? "wasteland" : tile.DataInfo.Name + "(" + tile.LandType + ")";

        // A window destroyed or hidden.
        static bool DeClosed(JWindow_base window) => window == null || !window.gameObject.activeInHierarchy;

        // The tutorial stepped through as the player does: Start pressed, then each page's tap (a click), the avatar moved,
        // and the pages after it to the end (Scenes.DinoEcosystemTutorial.cs); each page reached is printed.
        static async Task<bool> DeTutorialSteps(HostScript host, DeWindow_Tutorial tutorial)
        {
            var pages = tutorial.Popups;
            System.Func<DeWindow_Tutorial.ePopupType, bool> shown = page => !DeClosed(tutorial) && pages[(int)page].activeSelf;
            tutorial.OnStart_Tutorial();
            Log("[DinoEcosystem] tutorial page Start: " + shown(DeWindow_Tutorial.ePopupType.Start));
            await DeTapUntil(host, () => shown(DeWindow_Tutorial.ePopupType.JoyStick));
            Log("[DinoEcosystem] tutorial page JoyStick: " + tutorial.DescText.text.Split('\n')[0]);
            await host.Until(() => shown(DeWindow_Tutorial.ePopupType.JoyStickMovement), 30f);
            Log("[DinoEcosystem] tutorial page JoyStickMovement: time scale " + DeRoot.TimeScale);
            return await DeTutorialRest(host, tutorial);
        }

        // The player taps the screen now and then until the page asks for something else (a page takes its tap once its
        // text is written).
        static async Task DeTapUntil(HostScript host, System.Func<bool> done)
        {
            var deadline = System.DateTime.UtcNow.AddSeconds(30);
            while (!done() && System.DateTime.UtcNow < deadline)
            {
                await DeClick(host, new Vector2(960f, 540f));
                await host.Frames(10);
            }
        }

        // A click (the left mouse button pressed for a frame) at that point of the screen.
        static async Task DeClick(HostScript host, Vector2 point)
        {
            Input.SetMousePosition(point);
            Input.SetMouseButton(0, true);
            await host.Frames(1);
            Input.SetMouseButton(0, false);
            await host.Frames(1);
        }

        // The layer the tap on a field unit looks at (Layer_Name.Touch): the first user layer, as the project's settings
        // name it.
        static int DeTouchLayer
        {
            get
            {
                LayerMask.SetLayerName(8, Layer_Name.Touch);
                return LayerMask.NameToLayer(Layer_Name.Touch);
            }
        }

        // A field unit's collider (on the layer "Touch"), standing on the tile it is placed on, and the point its gauge
        // follows.
        static void DeUnitCollider(DeFieldUnit unit, Vector3 size)
        {
            var box = DePrefabPart<BoxCollider>(unit, "Collider");
            box.size = size;
            box.center = new Vector3(0f, DeBase.TileHalfSize + size.y * 0.5f, 0f);
            box.gameObject.layer = DeTouchLayer;
            unit.HudTM = DePrefabPart<Transform>(unit, "Hud");
            unit.HudTM.localPosition = new Vector3(0f, DeBase.TileHalfSize + size.y, 0f);
        }

        // The stored prefab at that path, with its component (saved inactive).
        static T DePrefab<T>(string path) where T : Component
        {
            var go = Resources.Load<GameObject>(path);
            go.SetActive(false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        // An object of a prefab under parent.
        static T DePrefabPart<T>(Component parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
