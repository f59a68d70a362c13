// DinoAdventure's jobs after login (--login ID:PASSWORD --job NAME): the windows the village opens, driven as the player
// would (see Scenes.DinoAdventure.cs).
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Zensator;
using Zensator.Game;
using Zensator.Game.DinoAdventure;

namespace Start
{
    public static partial class Scenes
    {
        // What the windows' prefabs hold beyond the blank objects the engine fills their references with: the arrays of
        // texts, toggles and bars.
        static void DaJobPrefabs()
        {
            var setting = DaPrefab<DaWindow_GameSetting>();
            setting.UserInfo.Infos = DaChildren<Text>(setting, "Info", 4);
            setting.GameSetting.GraphicOptions = DaChildren<Toggle>(setting, "GraphicOption", 3);
            setting.Learning.Values1 = DaChildren<Image>(setting, "Learning", 6);
            setting.Learning.ValueTexts1 = DaChildren<Text>(setting, "LearningText", 6);
            setting.Learning.Values2 = DaChildren<Image>(setting, "CorrectRate", 6);
            setting.Learning.ValueTexts2 = DaChildren<Text>(setting, "CorrectRateText", 6);
        }

        // count children of a window prefab, each holding a T, named name0, name1...
        static T[] DaChildren<T>(Component parent, string name, int count) where T : Component
        {
            return Enumerable.Range(0, count).Select(i => Child<T>(parent, name + i)).ToArray();
        }

        static async Task DaJob(HostScript host, string job)
        {
            if (job == "settings") await daSettings(host);
            else if (job == "keys") await daRootKeys(host);
            Log("[DinoAdventure] job " + job + " done");
        }

        // --job settings: from the village the player opens the settings window: the user info tab shows the avatar's
        // name, level, learning sum and correct rate; on the game settings tab it turns the music down, the vibration on
        // and picks the third graphic quality, and applies them; the learning tab shows its bars.
        static async Task daSettings(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_GameSetting();
            await host.Until(() => windows.IsOpends<DaWindow_GameSetting>(), 10f);
            var window = windows.FindWindow<DaWindow_GameSetting>();
            Log("[DinoAdventure] settings: tab " + window.CurrentTab + " shown " + window.TabRoots[0].activeSelf + ", info " + string.Join(" / ", window.UserInfo.Infos.Select(t => t.text)));

            window.OnTab(DaWindow_GameSetting.eTab.GameSetting);
            var setting = JNetDataCenter.ClientInstance.NetGameSetting;
            Log("[DinoAdventure] game settings tab shown " + window.TabRoots[1].activeSelf + ": music " + window.GameSetting.BGMSlider.value + ", vibration " + window.GameSetting.Vibration.isOn
                + ", quality " + setting.GraphicQuality + " toggled " + window.GameSetting.GraphicOptions[setting.GraphicQuality].isOn);
            window.GameSetting.BGMSlider.value = 0.25f;
            window.GameSetting.EffectSlider.value = 0.5f;
            window.GameSetting.Vibration.isOn = true;
            window.GameSetting.GraphicOptions[setting.GraphicQuality].isOn = false;
            window.GameSetting.GraphicOptions[2].isOn = true;
            window.ApplyGameSetting();
            Log("[DinoAdventure] applied: music " + setting.BgmVolumn + ", effects " + setting.EffectVolumn + ", vibration " + setting.UsingVibration + ", quality " + setting.GraphicQuality);

            JNetDataCenter.ClientInstance.NetLearningState.LearningValues[0] = 0.456f;
            window.OnTab(DaWindow_GameSetting.eTab.Learning);
            Log("[DinoAdventure] learning tab shown " + window.TabRoots[2].activeSelf + ": " + string.Join(" ", window.Learning.ValueTexts1.Select(t => t.text))
                + " bar " + window.Learning.Values1[0].fillAmount + " | " + string.Join(" ", window.Learning.ValueTexts2.Select(t => t.text)));
            window.CloseWindow();
            await host.Frames(1);
            Log("[DinoAdventure] settings closed, shown " + windows.IsOpends<DaWindow_GameSetting>());
        }

        // --job keys: in the village the player presses 6 (30 experience) and then 5 (its own death: the message box, whose
        // OK takes it back to the village with a new avatar object).
        static async Task daRootKeys(HostScript host)
        {
            long exp = JNetDataCenter.ClientInstance.NetMyAvatar.Exp;
            await host.HoldKeys(new[] { KeyCode.Alpha6 }, 2);
            Log("[DinoAdventure] key 6: experience " + exp + " -> " + JNetDataCenter.ClientInstance.NetMyAvatar.Exp + ", level " + JNetDataCenter.ClientInstance.NetMyAvatar.Level);
            var before = JGameNetClient.MyAvatar;
            await host.HoldKeys(new[] { KeyCode.Alpha5 }, 2);
            var windows = JSingleton<JWindowManager>.Instance;
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] key 5: " + box.MessageText.text);
            box.OnClick_OK();
            await host.Until(() => JGameNetClient.MyAvatar != null && JGameNetClient.MyAvatar != before && windows.IsOpends<DaWindow_Village>(), 30f);
            Log("[DinoAdventure] back in " + JFieldScene.ClientInstance.Name + " with a new avatar object, window DaWindow_Village shown True");
        }
    }
}
