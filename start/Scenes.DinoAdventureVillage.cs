// DinoAdventure's sign-up with its avatar creation (--signup), and its jobs in the village and the battle field (--job
// village, battle, settings), driven as the player would (see Scenes.DinoAdventure.cs).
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
        // --signup school,grade,class,name,id,password,password2: the player opens the login window's sign-up form, types
        // them and signs up; a refusal is the message box's text. Signed up, the lobby window opens its avatar creation
        // window, which previews the first avatar; the player picks the second, names it as its id and creates it, and
        // enters the village with it.
        static async Task daSignUp(HostScript host, DaWindow_LobbyLogin login, string signUp)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var fields = signUp.Split(',');
            var form = login.SignUpSetting;
            var inputs = new[] { form.School, form.Grade, form.Class1, form.Name, form.LoginID, form.Password, form.Password2 };
            for (int i = 0; i < inputs.Length; i++) inputs[i].text = i < fields.Length ? fields[i] : "";
            login.OnClick_OpenSignupWindow();
            login.OnClick_SignUp();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>() || windows.IsOpends<DaWindow_AvatarCreation>(), 60f);
            if (!windows.IsOpends<DaWindow_AvatarCreation>())
            {
                Log("[DinoAdventure] sign-up refused: " + windows.FindWindow<JWindow_MessageBox>().MessageText.text + ", saved login \"" + PlayerPrefs.GetString("LoginUserID", "") + "\"");
                return;
            }
            var user = JNetDataCenter.ClientInstance.NetUser;
            Log("[DinoAdventure] signed up " + user.LoginID + " (name " + user.Name + ", school class " + user.SchoolClassID + "), saved login " + PlayerPrefs.GetString("LoginUserID", "")
                + "/" + PlayerPrefs.GetString("LoginUserPW", "") + ", window DaWindow_LobbyMain shown " + windows.IsOpends<DaWindow_LobbyMain>() + ", login window shown " + login.IsActive);

            var creation = windows.FindWindow<DaWindow_AvatarCreation>();
            await host.Until(() => JScene_Lobby.ClientInstance.LobbyAvatar != null, 60f);
            Log("[DinoAdventure] avatar creation: preview " + JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey);
            creation.OnClick_SelectAvatar(1);
            await host.Until(() => JScene_Lobby.ClientInstance.LobbyAvatar?.AvatarKey == DaBase.AvatarKey_Woman, 60f);
            Log("[DinoAdventure] avatar creation: preview " + JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey);
            creation.Setting.Name.text = fields[4];
            creation.OnClick_CreateAvatar();
            await host.Until(() => windows.IsOpends<DaWindow_Village>() && JGameNetClient.MyAvatar != null, 60f);
            var mine = JNetDataCenter.ClientInstance.NetMyAvatar;
            Log("[DinoAdventure] entered " + JGameNetClient.GameInstance.MyNetScene.UnitySceneName + " with the new avatar " + mine.Name + " (avatar " + mine.AvatarKey
                + ", active " + (user.ActiveAvatarID == mine.AvatarID) + "), my avatar " + JGameNetClient.MyAvatar.AvatarKey + ", creation window shown " + (UnityEngine.Object.FindObjectOfType<DaWindow_AvatarCreation>() != null));
        }

        // --job village: the village window shows the player's name, level, HP, experience and gold, its guard slots and
        // the quest menu; the on-screen stick (the one the player's avatar reads) pushed up runs the avatar forward and
        // letting go stops it; the attack button attacks; each menu button opens its window, which the player closes.
        static async Task daVillage(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DaWindow_Village>();
            var info = village.BaseInfo;
            Log("[DinoAdventure] village window: name " + info.Name.text + ", level " + info.Level.text + ", HP " + info.HpSlider.fillAmount + ", exp " + info.ExpSlider.fillAmount
                + ", gold " + info.Gold.text + ", guard slots " + string.Join("/", village.Dinosaurs.Select(d => d.Root.activeSelf ? d.Name.text : "-"))
                + ", quest menu " + string.Join(", ", JWindow_base.GetListItems<DaListItem_FieldQuestMenu>(village.QuestMenu.ListViewRoot).Select(q => q.Title.text)));

            var mine = JGameNetClient.MyAvatar;
            string chart() => mine.ActionScriptController.ActiveActionChart?.ActionName;
            var stick = village.Command.VirtualJoystick;
            var from = mine.Position;
            // (The portal to the battle field stands 3 ahead: the player lets go after one.)
            stick.Move(new Vector2(0f, 1f));
            await host.Until(() => chart() == "RUN" && mine.Position.z > from.z + 1f, 10f);
            Log("[DinoAdventure] stick up (my avatar's stick " + (stick == mine.PlayerInput.VirtualJoystick) + "): " + chart() + ", moved forward " + (mine.Position.z - from.z).ToString("F1"));
            stick.Release();
            await host.Until(() => chart() == "WAIT", 10f);
            Log("[DinoAdventure] stick let go: " + chart());
            village.OnClick_Attack();
            await host.Until(() => chart() != "WAIT", 10f);
            Log("[DinoAdventure] attack button: " + chart());

            await villageMenu<DaWindow_Inventory>(host, "DinoAdventure", "inventory", village.OnClick_Inventory);
            await villageMenu<DaWindow_Store>(host, "DinoAdventure", "store", village.OnClick_Store);
            await villageMenu<DaWindow_MailBox>(host, "DinoAdventure", "mail", village.OnClick_Mail);
            await villageMenu<DaWindow_Friend>(host, "DinoAdventure", "friends", village.OnClick_Friend);
            await villageMenu<DaWindow_GameSetting>(host, "DinoAdventure", "settings", village.OnClick_GameSetting);
            await villageMenu<DaWindow_DinoBook>(host, "DinoAdventure", "dino book", village.OnClick_DinoBook);
            await villageMenu<DaWindow_DinoManagement>(host, "DinoAdventure", "dinos", village.OnClick_BattleSetting);
            await villageMenu<DaWindow_Guild>(host, "DinoAdventure", "guild", village.OnClick_Guild);
        }

        // --job battle: the player runs through the village's portal into the battle field, whose window shows the HP of
        // the player and its guards; its attack button attacks; its return (yes in the message box) goes back to the
        // lobby, whose window shows the player's avatar.
        static async Task daBattle(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            var village = windows.FindWindow<DaWindow_Village>();
            village.Command.VirtualJoystick.Move(new Vector2(0f, 1f));
            await host.Until(() => windows.IsOpends<DaWindow_BattleField>() && JGameNetClient.MyAvatar != null && JFieldScene.ClientInstance.name == DaBattleField, 30f);
            village.Command.VirtualJoystick.Release();
            var battle = windows.FindWindow<DaWindow_BattleField>();
            var mine = JGameNetClient.MyAvatar;
            await host.Until(() => battle.AvatarInfos[0].Name.text != "", 10f);
            var guards = JGameInstance.ClientInstance.MyGuards;
            Log("[DinoAdventure] battle field: " + JFieldScene.ClientInstance.name + ", village window shown " + village.IsActive + ", me " + battle.AvatarInfos[0].Name.text
                + " HP " + battle.AvatarInfos[0].HealthBar.fillAmount + ", guards " + string.Join("/", Enumerable.Range(0, 2)
                    .Select(i => guards[i] == null ? "-" : battle.AvatarInfos[i + 1].Name.text + " HP " + battle.AvatarInfos[i + 1].HealthBar.fillAmount)));

            string chart() => mine.ActionScriptController.ActiveActionChart?.ActionName;
            await host.Until(() => chart() == "WAIT", 10f);
            battle.OnClick_Attack();
            await host.Until(() => chart() != "WAIT", 10f);
            Log("[DinoAdventure] battle attack button: " + chart());

            battle.OnClick_ToLobby();
            await host.Until(() => windows.IsOpends<JWindow_MessageBox>(), 10f);
            var box = windows.FindWindow<JWindow_MessageBox>();
            Log("[DinoAdventure] return: " + box.MessageText.text);
            box.OnClick_Yes();
            await host.Until(() => JScene_Lobby.ClientInstance != null && JScene_Lobby.ClientInstance.isActiveAndEnabled && JAppInstance.ClientInstance.MyUser.ActivePawn == null
                && windows.IsOpends<DaWindow_LobbyMain>() && JScene_Lobby.ClientInstance.LobbyAvatar != null, 30f);
            Log("[DinoAdventure] back in DinoAdventureLobby (loaded " + (UnityEngine.SceneManagement.SceneManager.GetSceneByName("DinoAdventureLobby").name == "DinoAdventureLobby")
                + "), lobby window shown " + windows.IsOpends<DaWindow_LobbyMain>() + ", lobby avatar " + JScene_Lobby.ClientInstance.LobbyAvatar.AvatarKey + ", my avatar in a field " + (JGameNetClient.MyAvatar != null));
        }

        // --job settings: the village's settings button opens the settings window on the user info tab; the game setting
        // tab shows the saved setting, the player moves the music and effect sliders, turns vibration on and picks the
        // third graphic option, which are applied to the user's; the learning tab shows the bars. Then the root's keys: 6
        // gives 30 experience, 5 the player's own death (its message box, whose OK enters the village again).
        static async Task daSettings(HostScript host)
        {
            var windows = JSingleton<JWindowManager>.Instance;
            windows.FindWindow<DaWindow_Village>().OnClick_GameSetting();
            await host.Until(() => windows.IsOpends<DaWindow_GameSetting>(), 10f);
            var setting = windows.FindWindow<DaWindow_GameSetting>();
            Log("[DinoAdventure] settings user info: " + string.Join(" | ", setting.UserInfo.Infos.Select(t => t.text)));
            setting.OnTab(DaWindow_GameSetting.eTab.GameSetting);
            var game = setting.GameSetting;
            var net = JNetDataCenter.ClientInstance.NetGameSetting;
            Log("[DinoAdventure] settings game: graphic options " + string.Join("/", game.GraphicOptions.Select(o => o.isOn)));
            (game.BGMSlider.value, game.EffectSlider.value, game.Vibration.isOn) = (0.4f, 0.7f, true);
            (game.GraphicOptions[0].isOn, game.GraphicOptions[2].isOn) = (false, true);
            setting.ApplyGameSetting();
            Log("[DinoAdventure] settings applied: music " + net.BgmVolumn + ", effects " + net.EffectVolumn + ", vibration " + net.UsingVibration + ", graphic option " + net.GraphicQuality);
            setting.OnTab(DaWindow_GameSetting.eTab.Learning);
            Log("[DinoAdventure] settings learning: " + string.Join(" ", setting.Learning.ValueTexts1.Select(t => t.text)) + "; " + string.Join(" ", setting.Learning.ValueTexts2.Select(t => t.text)));
            setting.CloseWindow();

            await rootKeys<DaWindow_Village>(host, "DinoAdventure");
        }
    }
}
