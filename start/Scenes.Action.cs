// The action-script scene: the game client and the action-script editor (JGameEditor_ActionScript) that spawns
// avatars with their action scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Zensator;
using Zensator.Game;

namespace Start
{
    public static partial class Scenes
    {
        const int ActionScriptPlayerKey = 21000101;
        const int ActionScriptMonsterKey = 22000101;

        // A game client in single mode (no servers: damage is applied where the attack lands) whose field holds the
        // ground and the action-script editor (JGameEditor_ActionScript). The editor spawns its monster (AvatarKey) at
        // its spawn point; the host then moves the spawn point and picks the player in the editor's player dropdown.
        // JGameAssetManager.LoadAvatarAsync loads each avatar's action script, the XML its Avatar row names
        // (ActionFileName). The monster's AI finds the player within its search range and attacks it; the player
        // stands in WAIT, runs (RUN) while the host holds W and stands again when it lets go, out of the monster's
        // reach. Chart changes, hits and HP are printed.
        static Component ActionScript(StartOptions options)
        {
            // The main camera is the player's client camera once the player is picked.
            var camera = MainCamera(new Vector3(0f, 3f, -8f));
            camera.gameObject.AddComponent<JClientCamera>();
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            var root = CreateRoot<JGameClientRoot>("GameClient", r =>
            {
                r.NetSetting.NetworkArchitectureType = eNetworkArchitectureType.Single;
                r.NetSetting.NetSyncMode = eNetSyncMode.EventSync;
                r.ClientSetting.CanvasRoot = canvas;
                Child<JQuestSystem>(r, "QuestSystem");
            });

            root.RegisterGlobalEvent<long, long, bool, int, int>(JGameEvents.OnProcessClientParam4Type_DamageInfo, (target, attacker, critical, hpDamage, manaDamage) =>
            {
                var field = JFieldScene.ClientInstance;
                var targetAvatar = field.FindAvatar(target);
                Log($"[Action] {Time.time:F2}s {field.FindAvatar(attacker)?.name} hits {targetAvatar?.name}: {hpDamage} damage, HP {targetAvatar?.AvatarStatus.HP}/{targetAvatar?.NetData.BaseStat.HP}");
            }, eEntityEventAutoRemove.Destroy);

            Host(async host =>
            {
                // Logging in on a single-mode client makes the user and its game instance here.
                string login = await root.LoginAsync("tester", "");
                Log($"[Action] login: \"{login}\"");

                // The field scene: the field with its game mode (and the camera), its ground on the terrain layer, and
                // the action-script editor. Avatars stand 1 above the ground: their body capsule is centred on them.
                CreateRoot<JInstanceFieldScene>("ActionScriptField", field =>
                {
                    field.GameMode = Child<JGameMode>(field, "GameMode");
                    field.GameMode.UnityCamera = camera;
                });
                Ground(null);
                var spawn = new GameObject("SpawnPoint").transform;
                spawn.position = new Vector3(0f, 1f, -1.5f);
                var editor = CreateRoot<JGameEditor_ActionScript>("ActionScriptEditor", e =>
                {
                    e.SpawnTM = spawn;
                    e.AvatarKey = ActionScriptMonsterKey;
                    e.SpawnCount = 1;
                    e.SpawnRandomRange = 0f;
                });
                var field = JFieldScene.ClientInstance;
                await host.Until(() => field.AIAvatars.Any());

                spawn.position = new Vector3(0f, 1f, 0f);
                editor.AvatarKey = ActionScriptPlayerKey;
                editor.OnDropdown_PlayerType();
                await host.Until(() => JGameInstance.ClientInstance.MyAvatar != null);
                var player = JGameInstance.ClientInstance.MyAvatar;
                var monster = field.AIAvatars.First();

                var charts = new Dictionary<JAvatar, string>();
                async Task watch(float seconds)
                {
                    float end = Time.time + seconds;
                    while (Time.time < end)
                    {
                        foreach (var avatar in field.Avatars)
                        {
                            string chart = avatar.ActionScriptController.ActiveActionChart?.ActionName;
                            if (chart != null && (!charts.TryGetValue(avatar, out var was) || was != chart))
                            {
                                charts[avatar] = chart;
                                Log($"[Action] {Time.time:F2}s {avatar.name} ({avatar.ActionScriptController.GetType().Name}) chart {chart} at {avatar.Position}");
                            }
                        }
                        await host.Frames(1);
                    }
                }

                await watch(2.5f);
                Log($"[Action] {Time.time:F2}s holding W");
                Input.SetKey(KeyCode.W, true);
                await watch(1f);
                Input.SetKey(KeyCode.W, false);
                Log($"[Action] {Time.time:F2}s let go of W");
                await watch(2f);
                Log($"[Action] player {player.name} at {player.Position}, HP {player.AvatarStatus.HP}; monster {monster.name} at {monster.Position}, chart {monster.ActionScriptController.ActiveActionChart.ActionName}");
            });
            return root;
        }
    }
}
