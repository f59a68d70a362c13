// The world of DinoEcosystem: the prefabs its field objects are made of (see Scenes.DinoEcosystem.cs).
using System.Linq;
using System.Threading.Tasks;
using Pathfinding;
using UnityEngine;
using Zensator;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        const string DeTilePath = "Assets/Data/12. FieldUnits/04. Tiles/";
        const string DeUnitPath = "Assets/Data/12. FieldUnits/";

        // The scene's pathfinding object (AstarPath.active, scanned once the ground is in) and the prefabs the world's
        // table rows (AssetName) and DeBackground name, as they are stored: saved inactive (a field
        // object's key is read when it is enabled), each with its model and its collider. Tiles are 2 wide (DeBase.TileSize)
        // with their top at half a tile; the water tile kills the animals that fall in (DeFieldTileCollisionDetected).
        // Plants, buildings and animals are touched on the layer "Touch".
        static void DeWorldPrefabs()
        {
            new GameObject("AstarPath").AddComponent<AstarPath>();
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
            Log("[DinoEcosystem] unknown step " + step);
            return false;
        }

        // A window destroyed or hidden.
        static bool DeClosed(JWindow_base window) => window == null || !window.gameObject.activeInHierarchy;

        // The tutorial stepped through as the player does: Start pressed, then each page's tap (a click), the avatar moved,
        // ... as far as the pages go; each page reached is printed.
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
            return true;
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

        // The layer the tap on a field unit looks at (Layer_Name.Touch), as the project's settings name it.
        static int DeTouchLayer
        {
            get
            {
                int layer = LayerMask.NameToLayer(Layer_Name.Touch);
                return layer < 0 ? 0 : layer;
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
