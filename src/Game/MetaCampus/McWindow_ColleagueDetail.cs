/*
 * Detail window for one guard avatar, with a Story tab, a Status tab, a 3D model, and buttons that
 * add the avatar to the guard formation or remove it. Initialize stores the selected avatar, then
 * activates the window. Activation runs OnEnable, which selects the Story tab and fills the story
 * and status texts from that avatar, so the avatar has to be stored first. SetFormationImpl edits
 * the user's guard ID array in place and sends the change to the server. It then reloads the
 * changed slot in the colleague window and refreshes the village window.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.MetaCampus
{
    public class McWindow_ColleagueDetail : JWindow_base
    {
        //################################################################################
        // Constants
        //################################################################################
        public enum eTab { Story, Status, Max, }
        //################################################################################
        // Classes
        //################################################################################
        [Serializable] public class NAvatarSetting
        {
            public Transform AvatarRoot;
            public Text Name;
        }

        [Serializable] public class NTabBase
        {
            public GameObject Root;
            //################################################################################
            // Functions
            //################################################################################
        }

        [Serializable] public class NStoryTab : NTabBase
        {
            public Text Story;
            public Image MaterialIcon;
            public Text MaterialValue;
            /// <summary>
            /// Index 0 is shown while the avatar is not in the formation and index 1 while it is;
            /// see RefreshAvatarInfo.
            /// </summary>
            public GameObject[] Buttons;
            //################################################################################
            // Functions
            //################################################################################
        }

        [Serializable] public class NStatusTab : NTabBase
        {
            /// <summary>
            /// Four stat texts, filled by RefreshStatus.
            /// </summary>
            public Text[] Stats = new Text[4];
            //################################################################################
            // Functions
            //################################################################################
        }

        //################################################################################
        // Data Members
        //################################################################################
        public NAvatarSetting AvatarSetting = new NAvatarSetting();
        public NStoryTab StoryTab = new NStoryTab();
        public NStatusTab StatusTab = new NStatusTab();

        //################################################################################
        // Properties
        //################################################################################
        public eTab CurrentTab { get { return _currentTab; } }
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_ColleagueDetail Instance;

        private eTab _currentTab;
        private JNetData_AvatarDetail _selectedAvatar;

        /// <summary>
        /// Tab sections indexed by eTab, built in Awake so that OnTab can toggle them in one loop.
        /// </summary>
        private NTabBase[] _tabRoots;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            Instance = this;

            // Each tab below Max gets its entry in enum order, so OnTab can index the array by the
            // tab value.
            _tabRoots = new NTabBase[(int)eTab.Max];
            _tabRoots[(int)eTab.Story] = StoryTab;
            _tabRoots[(int)eTab.Status] = StatusTab;

        }
        //--------------------------------------------------------------------------------
        public void OnEnable()
        {
            // Runs when Initialize activates the window, after _selectedAvatar is set; both
            // refresh methods read it directly.
            OnTab(eTab.Story);
            RefreshStory();
            RefreshStatus();
        }

        //--------------------------------------------------------------------------------
        public override void OnDisable()
        {
            // Destroying the model on close means RefreshAvatar always builds into an empty root.
            AvatarSetting.AvatarRoot.DestroyAllChildren();
            base.OnDisable();
        }
        //--------------------------------------------------------------------------------
        public void Initialize(JNetData_AvatarDetail netdata)
        {
            _selectedAvatar = netdata;

            gameObject.SetActive(true);

            // The button state is refreshed at once; the model load runs without being awaited.
            RefreshAvatarInfo();
            RefreshAvatar().WrapErrors();
        }
        //--------------------------------------------------------------------------------
        public void OnTab_Story(bool active)
        {
            // Toggle callbacks fire on both on and off; only the toggle turning on switches the
            // tab.
            if (active) OnTab(eTab.Story);
        }
        //--------------------------------------------------------------------------------
        public void OnTab_Status(bool active)
        {
            if (active) OnTab(eTab.Status);
        }
        //--------------------------------------------------------------------------------
        public void OnTab(eTab tab)
        {
            Debug.Log("[ColleagueTab]" + tab);
            _currentTab = tab;
            for (int i = 0; i < _tabRoots.Length; ++i)
            {
                // Exactly one tab root is active at a time.
                _tabRoots[i].Root.SetActive(i == (int)tab);
            }
        }


        //--------------------------------------------------------------------------------
        public async Task RefreshAvatar()
        {
            AvatarSetting.AvatarRoot.DestroyAllChildren();

            await JGameInstance.ClientInstance.MakeMyGuardAvatar(_selectedAvatar, false, true, AvatarSetting.AvatarRoot);
        }
        //--------------------------------------------------------------------------------
        public void RefreshAvatarInfo()
        {
            var netDino = _selectedAvatar.Avatar;
            var diDefault = netDino.DataInfo_Avatar.DefaultStat;


            // Whether this avatar is currently one of the selected guard avatars decides which
            // formation button is shown.
            bool isSetEquipped = JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netDino.AvatarID);

            StoryTab.Buttons[0].gameObject.SetActive(isSetEquipped == false);
            StoryTab.Buttons[1].gameObject.SetActive(isSetEquipped);
        }

        //--------------------------------------------------------------------------------
        public void OnClick_SetFormation()
        {
            SetFormationImpl(true).WrapErrors();
        }
        public void OnClick_UnsetFormation()
        {
            SetFormationImpl(false).WrapErrors();
        }
        public async Task SetFormationImpl(bool set)
        {
            // Does nothing until an avatar has been selected.
            if (_selectedAvatar == null) return;

            long avatarID = _selectedAvatar.Avatar.AvatarID;
            // The array belongs to the user data and is changed in place, so the client's
            // formation changes before the server call.
            long[] guardAvatarIDs = JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs;
            int materialIndex = 0;

            if (set)
            {
                // Set: fills slot 0 if it holds 0, otherwise slot 1, overwriting its value. For
                // example, IDs {0, 7} with avatar 9 give {9, 7}, and {5, 7} give {5, 9}.
                materialIndex = guardAvatarIDs[0] == 0 ? 0 : 1;
                guardAvatarIDs[materialIndex] = avatarID;
            }
            else
            {
                // Unset: clears slot 0 if it holds this avatar, otherwise slot 1. avatarID also
                // becomes 0, so the server receives 0 for that slot; for example {5, 9}, removing
                // 9, gives {5, 0}.
                materialIndex = guardAvatarIDs[0] == avatarID ? 0 : 1;
                guardAvatarIDs[materialIndex] = avatarID = 0;
            }
            // Runs after the array edit, so the buttons already match the new formation.
            RefreshAvatarInfo();
            await JGameInstance.ClientInstance.ChangeMyGuardAvatarFormation(materialIndex, avatarID);
            // Reloads only the changed slot in the colleague window, which maps slot i to root i +
            // 1.
            await McWindow_Colleague.Instance.LoadMyAvatars(materialIndex);
            McWindow_Village.Instance.RefreshWindow();

            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, set ? "배치 성공" : "배치 제거", null);
        }
        //--------------------------------------------------------------------------------
        public void OnClick_OpenWeaponEvolutionPopup()
        {
        }

        //--------------------------------------------------------------------------------
        public void OnClick_CloseWeaponEvolutionPopup()
        {
        }
        //--------------------------------------------------------------------------------
        //--------------------------------------------------------------------------------
        public void RefreshStory()
        {
            // The name and the story both come from the avatar's data definition.
            var deType = _selectedAvatar.Avatar.DataInfo_Avatar;
            AvatarSetting.Name.text = deType.DisplayName;

            StoryTab.Story.text = deType.Desc;
        }
        //--------------------------------------------------------------------------------
        public void RefreshStatus()
        {
            var netDino = _selectedAvatar.Avatar;
            var diDefault = netDino.DataInfo_Avatar.DefaultStat;

            bool isSetEquipped = JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(_selectedAvatar.AvatarID);

            // The first stat comes from the avatar's own HP; the other three come from its
            // definition's default stats.
            StatusTab.Stats[0].text = string.Format("Lv:{0}", netDino.HP);
            StatusTab.Stats[1].text = string.Format("Lv:{0}", diDefault.MaxDD);
            StatusTab.Stats[2].text = string.Format("Lv:{0}", diDefault.DDV);
            StatusTab.Stats[3].text = string.Format("Lv:{0}", diDefault.CRI);
        }
        //--------------------------------------------------------------------------------
        //################################################################################
    }
}
