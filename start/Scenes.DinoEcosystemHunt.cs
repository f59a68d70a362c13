// DinoEcosystem's meat-eater hunting another animal, as the player sets it up (see Scenes.DinoEcosystemWorld.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        // One step (--step "hunt HUNTER,PREY", two animals' keys): the meat-eater chosen through the inventory and placed
        // three tiles ahead of the avatar; then its prey chosen, and placed on a tile beside the meat-eater as it is about
        // to get hungry (a meat-eater goes to where its prey stood when it started looking, so the prey is put within
        // reach before it wanders off). What the meat-eater does is printed as it changes, and each bite: the food the
        // prey lost and the meat-eater gained. True once the meat-eater has eaten its fill.
        static async Task<bool> DeHunt(HostScript host, DeRoot client, string arg)
        {
            var keys = arg.Split(',').Select(int.Parse).ToArray();
            System.Func<int, DeAnimal> find = key => DeGameObjectManager.Instance.UpdateObjects.Values.SelectMany(l => l).OfType<DeAnimal>().FirstOrDefault(a => a != null && a.Live && a.Key == key);
            if (!await DePick(host, client, keys[0])) return false;
            await DeWorldStep(host, client, "tap", "0,3");
            var hunter = find(keys[0]);
            if (hunter == null) return false;
            if (!await DePick(host, client, keys[1])) return false;
            await host.Until(() => hunter.FoodGauge <= 56f, 30f);

            // The prey tapped onto a tile beside the meat-eater (the first free one; not behind it, where the tap would
            // touch the meat-eater), and looked for on each frame after the tap, so the watch begins before the first bite.
            DeAnimal prey = null;
            var ground = DeClientInstance.Background.GroundLayer;
            foreach (var d in new[] { new Vector3Int(1, 0, 0), new Vector3Int(-1, 0, 0), new Vector3Int(0, 0, -1) })
            {
                var tile = DeBase.ToTilePosition(hunter.Position);
                var at = new Vector3Int(tile.x, 0, tile.z) + d;
                if (ground.GetTile(at) == null) continue;
                await DeClick(host, DeClientInstance.UnityCamera.WorldToScreenPoint(DeBase.ToWorldPosition(at) + Vector3.up * DeBase.TileHalfSize));
                for (int frame = 0; frame < 10 && (prey = find(keys[1])) == null; frame++) await host.Frames(1);
                if (prey != null) break;
            }
            Log("[DinoEcosystem] hunt: " + hunter.Name + " (food " + Mathf.RoundToInt(hunter.FoodGauge) + ") and " + (prey == null ? "no prey" : prey.Name + " placed "
                + Vector3.Distance(prey.Position, hunter.Position).ToString("F1") + " away"));
            if (prey == null) return false;

            string was = null;
            float preyFood = prey.FoodGauge, hunterFood = hunter.FoodGauge;
            bool bitten = false;
            var deadline = System.DateTime.UtcNow.AddSeconds(30);
            while (System.DateTime.UtcNow < deadline && !(bitten && !hunter.IsHungry))
            {
                await host.Frames(1);
                if (hunter == null || !hunter.Live) break;
                string now = DeUnitState(hunter);
                if (now != was) Log("[DinoEcosystem] " + hunter.Name + ": " + now);
                was = now;
                if (prey != null && 5f < preyFood - prey.FoodGauge)
                {
                    int lost = Mathf.RoundToInt(preyFood - prey.FoodGauge), gained = Mathf.RoundToInt(hunter.FoodGauge - hunterFood);
                    bitten = true;
                    Log("[DinoEcosystem] " + hunter.Name + " bit " + prey.Name + ": the prey lost " + lost + " food, the hunter gained " + gained
                        + " (the same " + (lost == gained) + ", 30 to 59 " + (30 <= lost && lost < 60) + "), prey " + (prey.FoodGauge <= 0f ? "starved of it" : "left with some"));
                }
                if (prey != null) preyFood = prey.FoodGauge;
                hunterFood = hunter.FoodGauge;
            }
            Log("[DinoEcosystem] hunt over: " + hunter.Name + " ate " + bitten + ", fed " + !hunter.IsHungry);
            return bitten;
        }
    }
}
