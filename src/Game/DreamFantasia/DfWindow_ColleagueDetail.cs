/*
 * Shows one guard avatar in a detail panel with a Story tab and a Status tab, a preview model, and
 * a button that adds the avatar to the guard formation or removes it. Initialize must be called
 * first, because it stores the avatar that every refresh reads. When the object was inactive,
 * activating it runs OnEnable, which selects the Story tab and fills the story and status texts.
 * Changing the formation updates the local guard slot and then sends the change to the server.
 * After that it asks the colleague window to rebuild that slot and the village window to refresh.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_ColleagueDetail : JWindow_base
    {
        #region TabData

        [System.Serializable]
        public class NAvatarSetting
        {
            public Transform AvatarRoot;
            public Text Name;
        }
        [System.Serializable]
        public class NTabBase
        {
            public GameObject Root;
        }
        [System.Serializable]
        public class NStoryTab : NTabBase
        {
            public Text Story;
            public Image MaterialIcon;
            public Text MaterialValue;
            /// <summary>
            /// Buttons[0] is shown when the avatar is not in the formation, and Buttons[1] is shown
            /// when it is, as set by RefreshAvatarInfo.
            /// </summary>
            public GameObject[] Buttons;
        }
        [System.Serializable]
        public class NStatusTab : NTabBase
        {
            public Text[] Stats = new Text[4];
        }

        #endregion

        /// <summary>
        /// Max is the tab count and sizes _tabRoots, so a new tab must be added before Max and
        /// registered in Awake.
        /// </summary>
        public enum eTab
        {
            Story,
            Status,
            Max
        }

        [SerializeField] public NAvatarSetting AvatarSetting = new();
        [SerializeField] public NStoryTab      StoryTab      = new();
        [SerializeField] public NStatusTab     StatusTab     = new();

        public static DfWindow_ColleagueDetail Instance;

        private  eTab                           _currentTab;
        private  JNetData_AvatarDetail          _selectedAvatar;
        /// <summary>
        /// Indexed by eTab, so that OnTab can treat every tab root the same way.
        /// </summary>
        private  NTabBase[]                     _tabRoots;

        public eTab CurrentTab => _currentTab;

        public override void Awake()
        {
            base.Awake();
            Instance = this;

            _tabRoots = new NTabBase[(int)eTab.Max];
            _tabRoots[(int)eTab.Story]  = StoryTab;
            _tabRoots[(int)eTab.Status] = StatusTab;
        }

        public void OnEnable()
        {
            // RefreshStory and RefreshStatus read _selectedAvatar, so this relies on Initialize
            // having set it before activation.
            OnTab(eTab.Story);
            RefreshStory();
            RefreshStatus();
        }

        public override void OnDisable()
        {
            JUtil.DestroyAllChildren(AvatarSetting.AvatarRoot);
            base.OnDisable();
        }

        /// <summary>
        /// The avatar is stored before SetActive, so that an OnEnable triggered by the activation
        /// already sees it.
        /// </summary>
        public void Initialize(JNetData_AvatarDetail netdata)
        {
            _selectedAvatar = netdata;
            gameObject.SetActive(true);
            RefreshAvatarInfo();
            RefreshAvatar().WrapErrors();
        }

        /// <summary>
        /// Only the turn-on event switches tabs, so the off event of the other toggle changes
        /// nothing.
        /// </summary>
        public void OnTab_Story(bool active)
        {
            if (active)
                OnTab(eTab.Story);
        }

        public void OnTab_Status(bool active)
        {
            if (active)
                OnTab(eTab.Status);
        }

        public void OnTab(eTab tab)
        {
            Debug.Log("[ColleagueTab]" + tab);
            _currentTab = tab;

            // Exactly one tab root stays active: the one whose index equals the chosen tab.
            for (int i = 0; i < _tabRoots.Length; i++)
            {
                _tabRoots[i].Root.SetActive(i == (int)tab);
            }
        }

        public async Task RefreshAvatar()
        {
            JUtil.DestroyAllChildren(AvatarSetting.AvatarRoot);
            // Old children are destroyed first, so that repeated calls don't stack several models
            // under the root.
            await JGameInstance.ClientInstance.MakeMyGuardAvatar(_selectedAvatar, false, true, AvatarSetting.AvatarRoot);
        }

        /// <summary>
        /// Only switches the formation buttons to match whether this avatar is currently a guard.
        /// </summary>
        public void RefreshAvatarInfo()
        {
            JNetData_Avatar netAvatar       = _selectedAvatar.Avatar;
            JNetData_AvatarStat addStat     = netAvatar.DataInfo_Avatar.DefaultStat;

            bool isFormation                = JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(netAvatar.AvatarID);

            StoryTab.Buttons[0].gameObject.SetActive(!isFormation);
            StoryTab.Buttons[1].gameObject.SetActive(isFormation);
        }

        public void OnClick_SetFormation()
        {
            SetFormationImpl(true).WrapErrors();
        }

        public void OnClick_UnsetFormation()
        {
            SetFormationImpl(false).WrapErrors();
        }

        /// <summary>
        /// The guard array has two slots, and 0 marks an empty slot.
        /// </summary>
        public async Task SetFormationImpl(bool set)
        {
            if (_selectedAvatar == null) return;

            long avatarID  = _selectedAvatar.Avatar.AvatarID;
            long[] guards = JNetDataCenter.ClientInstance.NetUser.GuardAvatarIDs;
            
            int index = 0;
            if (set)
            {
                // Adding uses slot 0 if it is empty, and otherwise overwrites slot 1 whatever it
                // holds. With guards {0, 55}, the avatar goes to slot 0. With {12, 55}, it
                // replaces 55 in slot 1.
                index = guards[0] == 0 ? 0 : 1;
                guards[index] = avatarID;
            }
            else
            {
                // Removal clears slot 0 only if it holds this avatar, and otherwise clears slot 1.
                index = guards[0] == avatarID ? 0 : 1;
                // avatarID is also zeroed, so the server request below sends 0 for the cleared
                // slot.
                guards[index] = avatarID = 0L;
            }

            RefreshAvatarInfo();
            await JGameInstance.ClientInstance.ChangeMyGuardAvatarFormation(index, avatarID);
            // The index passed here is the guard index, so for example slot 1 rebuilds the
            // colleague window's root 2.
            await DfWindow_Colleague.Instance.LoadMyAvatars(index);
            DfWindow_Village.Instance.RefreshWindow();

            // The confirmation box appears only after the server call and both window refreshes
            // have finished.
            JSingleton<JWindowManager>.Instance.ShowMessageBox(eMessageBoxType.OK, set ? "배치 성공" : "배치 제거");
        }

        public void OnClick_OpenWeaponEvolutionPopup()
        {
        }

        public void OnClick_CloseWeaponEvolutionPopup()
        {
        }

        /// <summary>
        /// Fills the avatar name and the story text from the avatar's static data entry.
        /// </summary>
        public void RefreshStory()
        {
            JDataInfo_Avatar dataInfo = _selectedAvatar.Avatar.DataInfo_Avatar;
            AvatarSetting.Name.text = dataInfo.DisplayName;
            StoryTab.Story.text = dataInfo.Desc;
        }

        public void RefreshStatus()
        {
            JNetData_Avatar netAvatar       = _selectedAvatar.Avatar;
            JNetData_AvatarStat defaultStat = netAvatar.DataInfo_Avatar.DefaultStat;

            JNetDataCenter.ClientInstance.IsSelectedMyGuardAvatar(_selectedAvatar.AvatarID);
            
            // Stats[0] shows HP from the avatar's own data. The other three come from the default
            // stats in its data entry, and all four share the "Lv:" prefix.
            StatusTab.Stats[0].text     = string.Format("Lv:{0}", netAvatar.HP);
            StatusTab.Stats[1].text     = string.Format("Lv:{0}", defaultStat.MaxDD);
            StatusTab.Stats[2].text     = string.Format("Lv:{0}", defaultStat.DDV);
            StatusTab.Stats[3].text     = string.Format("Lv:{0}", defaultStat.CRI);
        }
    }
}
