// A field server's players (see Scenes.cs): with --watch a game's client stays in the field and prints what reaches it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zensator;
using Zensator.Game;

namespace Start
{
    public static partial class Scenes
    {
        // The player in the field (a step of the game's host) prints each talk it receives, every change in the other
        // avatars it sees (where they stand on the ground, their action, HP and equipment), in its own avatar's HP and in
        // the items on the ground; it stays until stopped.
        static async Task WatchField(HostScript host, string game)
        {
            await host.Until(() => JFieldScene.ClientInstance != null && JGameNetClient.MyAvatar != null, 120f);
            Log("[" + game + "] watching in " + JGameNetClient.GameInstance.MyNetScene.UnitySceneName + ", my avatar " + describe(JGameNetClient.MyAvatar));
            JEventHandler.RegisterEvent("OnNetEvent_Talk", (Action<JNetData_Talk>)(talk => Log("[" + game + "] talk from " + talk.SenderName + ": " + talk.Message)));
            var seen = new Dictionary<long, string>();
            string items = null, mine = null;
            while (true)
            {
                var field = JFieldScene.ClientInstance;
                if (field != null && JGameNetClient.MyAvatar != null)
                {
                    foreach (var avatar in field.Avatars.Where(a => a != null && a != JGameNetClient.MyAvatar).ToArray())
                    {
                        var chart = avatar.ActionScriptController.ActiveActionChart;
                        var line = avatar.Nickname + "#" + avatar.AvatarID + " on the ground at " + avatar.Position.x.ToString("F1") + "," + avatar.Position.z.ToString("F1")
                            + " action " + (chart == null ? "none" : chart.ActionName) + " hp " + avatar.AvatarStatus.HP
                            + " equip [" + string.Join(" ", avatar.ItemInventory.EquipItems.Where(i => i != null).Select(i => i.ItemKey)) + "]";
                        if (!seen.TryGetValue(avatar.AvatarID, out var last) || last != line) Log("[" + game + "] sees " + line);
                        seen[avatar.AvatarID] = line;
                    }
                    var hp = "[" + game + "] my avatar hp " + JGameNetClient.MyAvatar.AvatarStatus.HP;
                    if (hp != mine) Log(hp);
                    mine = hp;
                    var now = string.Join(" ", field.FieldItems.Where(i => i != null).Select(i => i.NetData.ItemKey));
                    if (now != items && (items != null || now != "")) Log("[" + game + "] items on the ground [" + now + "]");
                    items = now;
                }
                await host.Frames(1);
            }
        }
    }
}
