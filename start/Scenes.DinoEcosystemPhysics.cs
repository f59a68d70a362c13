// DinoEcosystem's animals on the move: walking to their food and dying in water (see Scenes.DinoEcosystem.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator.Game.DinoEcosystem;

namespace Start
{
    public static partial class Scenes
    {
        static readonly string[] DePhysicsStepNames = { "walk", "drown" };

        // The project's physics setting: a placed animal stays kinematic (DeAvatar.Awake; only OnLoadComplete, once the world
        // is loaded, frees a body) and the tiles are static, yet the water tiles kill the animals that touch them
        // (DeFieldTileCollisionDetected.OnCollisionEnter): kinematic and static colliders make contacts.
        static void DePhysicsSettings()
        {
            Physics.contactPairsMode = ContactPairsMode.EnableKinematicStaticPairs;
        }

        // One step (--step "walk NAME" (the animal of that name followed from the moment it looks for food until it eats),
        // "drown NAME" (the animal of that name followed until it dies and is removed)): prints where it went.
        static async Task<bool> DePhysicsStep(HostScript host, DeRoot client, string step, string arg)
        {
            var unit = DeGameObjectManager.Instance.UpdateObjects.Values.SelectMany(l => l).OfType<DeAnimal>().FirstOrDefault(u => u != null && u.Live && u.Name == arg);
            if (unit == null)
            {
                Log("[DinoEcosystem] no " + arg + " in the world");
                return false;
            }
            switch (step)
            {
                case "walk":
                {
                    // It looks for food when hungry (after about 15 s) and walks to the food it found until it can eat. The
                    // frames keep pace with the fixed steps, one each, as on a device that holds its frame rate: the Eat
                    // animation starts on the frame after the state, and a second step in that frame would end it at once.
                    EngineLoop.FrameTime = Time.fixedDeltaTime;
                    await host.Until(() => DeStateName(unit) == "FindFood" && DeTarget(unit) != null, 60f);
                    var food = DeTarget(unit);
                    Vector3 from = unit.Position;
                    float away = DeFlatDistance(food.Position, from);
                    Log("[DinoEcosystem] " + arg + " walks to its food " + food.Name + ", " + away.ToString("0.0") + " away");
                    float walked = 0f;
                    Vector3 last = from;
                    while (unit != null && unit.Live && DeStateName(unit) == "FindFood")
                    {
                        await host.Frames(1);
                        walked += DeFlatDistance(unit.Position, last);
                        last = unit.Position;
                    }
                    float reach = food.ColliderRadius + unit.ColliderRadius * 1.3f;
                    float left = DeFlatDistance(food.Position, unit.Position);
                    Log("[DinoEcosystem] " + arg + " reached " + food.Name + ": walked " + walked.ToString("0.0") + ", " + left.ToString("0.0") + " away (reach " + reach.ToString("0.0")
                        + "), out of reach at the start " + (away > reach) + ", within reach now " + (left <= reach) + ", " + DeStateName(unit));
                    EngineLoop.FrameTime = 0f;
                    return DeStateName(unit) == "Eat";
                }
                case "drown":
                {
                    // It dies (the Die state), then fades out and is removed from the world. The tiles it touches are those
                    // within the contact offset of each of the two.
                    await host.Until(() => DeStateName(unit) == "Die", 60f);
                    var bounds = unit.CapsuleCollider.bounds;
                    var touched = Physics.OverlapBox(bounds.center, bounds.extents + Vector3.one * (2f * Physics.defaultContactOffset), Quaternion.identity)
                        .Select(c => c.GetComponentInParent<DeFieldTile>()).Where(t => t != null).Select(DeTileName).Distinct().OrderBy(n => n);
                    Log("[DinoEcosystem] " + arg + " died standing on " + string.Join(" ", touched) + ", food gauge " + (unit.FoodGauge > 0f ? "left" : "empty"));
                    await host.Until(() => unit == null, 30f);
                    Log("[DinoEcosystem] " + arg + " removed, units left " + DeUnitCount());
                    return true;
                }
            }
            return false;
        }

        static string DeStateName(DeAnimal animal) => (typeof(DeAnimalController).GetField("_currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(animal.AnimalController) as State)?.Name;

        static DeFieldUnit DeTarget(DeAnimal animal) => typeof(DeAnimalController).GetField("_targetUnit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(animal.AnimalController) as DeFieldUnit;

        static float DeFlatDistance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            d.y = 0f;
            return d.magnitude;
        }
    }
}
