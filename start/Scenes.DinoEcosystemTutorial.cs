// DinoEcosystem's tutorial past the character's first move, as the player works it (see Scenes.DinoEcosystemWorld.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        // The item the tutorial has the player place: the house, from the terrain tab ("지형 버튼을 눌러 보세요"), on the
        // tile two to the right of the avatar's (a placement moves the tutorial on; a land repaint is not one).
        const int DeTutorialItem = 201;

        // The tutorial's pages after the joystick's (the game's clock runs): the player walks forward (W) until the jump
        // page shows, taps through the jump and object pages, opens the inventory on the terrain tab, clicks the house's
        // slot, presses Select, taps the terrain quick slot, taps the ground (the house is placed), then taps through the
        // help and end pages (with the right button, so that the selected slot does not place again): the tutorial is
        // done and its window closed. Each page reached is printed; false where the tutorial stops.
        static async Task<bool> DeTutorialRest(HostScript host, DeWindow_Tutorial tutorial)
        {
            var pages = tutorial.Popups;
            System.Func<DeWindow_Tutorial.ePopupType, bool> shown = page => !DeClosed(tutorial) && pages[(int)page].activeSelf;
            var main = DeRoot.Instance.Scene_DinoWorld.Window_DinoWorld;
            var windows = JSingleton<JWindowManager>.Instance;

            var avatar = DeClientInstance.MainAvatar;
            var from = avatar.Position;
            Input.SetKey(KeyCode.W, true);
            try
            {
                await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Jump), 30f);
            }
            catch (System.TimeoutException)
            {
                Log("[DinoEcosystem] tutorial stopped at JoyStickMovement: avatar moved " + (avatar.Position - from).magnitude.ToString("F1"));
                return false;
            }
            finally
            {
                Input.SetKey(KeyCode.W, false);
            }
            await host.Until(() => tutorial.DescText.text == "캐릭터 점프 버튼 입니다.");
            Log("[DinoEcosystem] tutorial page Jump: " + tutorial.DescText.text + " (walked over 5: " + (5f < (avatar.Position - from).magnitude) + "), time scale " + DeRoot.TimeScale);

            await DeTapUntil(host, () => shown(DeWindow_Tutorial.ePopupType.Object));
            await host.Until(() => tutorial.DescText.text.StartsWith("오브젝트"));
            Log("[DinoEcosystem] tutorial page Object: " + tutorial.DescText.text.Split('\n')[0]);
            await DeTapUntil(host, () => shown(DeWindow_Tutorial.ePopupType.Object2));
            Log("[DinoEcosystem] tutorial page Object2");

            // The terrain button: the inventory opens on its tab.
            var item = DeDataInfoManager.FindFieldObject(DeTutorialItem);
            main.OnClick_Inventory(item.InstallType);
            await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Object3), 30f);
            Log("[DinoEcosystem] tutorial page Object3: inventory open " + !DeClosed(DeWindow_Inventory.Instance));

            // The item's slot: its tooltip and description open.
            DeListItem_InvenSlot slot = null;
            await host.Until(() => DeWindow_Inventory.Instance.CurrentTab == item.InstallType
                && (slot = DeWindow_Inventory.Instance.GetComponentsInChildren<DeListItem_InvenSlot>().FirstOrDefault(i => i.DataInfo != null && i.DataInfo.Key == item.Key)) != null);
            slot.OnClick_InvenItem();
            await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Object4), 30f);
            var desc = windows.FindWindow<DeWindow_InvenDesc>();
            Log("[DinoEcosystem] tutorial page Object4: description " + !DeClosed(desc) + ", tooltip " + !DeClosed(windows.FindWindow<DeWindow_ItemTooltip>()));

            // Select: the item goes to its quick slot and the windows close.
            await host.Until(() => desc.ItemDesc.text == item.JokeDesc);
            desc.OnClick_Select();
            await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Object5), 30f);
            var quickSlot = main.QuickSlots[(int)item.InstallType];
            Log("[DinoEcosystem] tutorial page Object5: quick slot " + quickSlot.DataInfoFieldObject?.Name + ", inventory closed " + DeClosed(DeWindow_Inventory.Instance));

            // The quick slot tapped: it is selected.
            quickSlot.OnTouchDown();
            await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Object6), 30f);
            Log("[DinoEcosystem] tutorial page Object6: selected " + (DeQuickSlot.Selected == quickSlot));

            // The ground tapped two tiles to the right: the house is placed there (no energy is spent while the tutorial runs).
            var at = avatar.TilePosition + new Vector3Int(2, -1, 0);
            float energy = DeResourceManager.Instance.Energy;
            await DeClick(host, DeClientInstance.UnityCamera.WorldToScreenPoint(DeBase.ToWorldPosition(at) + Vector3.up * DeBase.TileHalfSize));
            try
            {
                await host.Until(() => shown(DeWindow_Tutorial.ePopupType.Help), 10f);
            }
            catch (System.TimeoutException)
            {
            }
            Log("[DinoEcosystem] tutorial page Help: units " + DeUnitCount() + ", energy " + energy + " -> " + DeResourceManager.Instance.Energy);
            if (!shown(DeWindow_Tutorial.ePopupType.Help)) return false;

            await DeRightTapUntil(host, () => shown(DeWindow_Tutorial.ePopupType.End));
            Log("[DinoEcosystem] tutorial page End: " + shown(DeWindow_Tutorial.ePopupType.End));
            await DeRightTapUntil(host, () => DeClosed(tutorial));
            Log("[DinoEcosystem] tutorial done: window closed " + DeClosed(tutorial) + ", complete " + string.Join(",", DeTutorialManager.Instance.CompleteTutorials)
                + ", in progress " + DeTutorialManager.Instance.IsProgress + ", time scale " + DeRoot.TimeScale);
            return DeClosed(tutorial);
        }

        // As DeTapUntil, with the right button (a page takes either).
        static async Task DeRightTapUntil(HostScript host, System.Func<bool> done)
        {
            var deadline = System.DateTime.UtcNow.AddSeconds(30);
            while (!done() && System.DateTime.UtcNow < deadline)
            {
                Input.SetMouseButton(1, true);
                await host.Frames(1);
                Input.SetMouseButton(1, false);
                await host.Frames(10);
            }
        }
    }
}
