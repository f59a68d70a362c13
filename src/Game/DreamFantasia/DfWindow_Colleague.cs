/*
 * Shows the player's own avatar and up to two guard avatars in a three-slot formation, and opens
 * the detail window for a guard the user picks. On enable it fills any empty slots and hides the
 * detail window. On disable it clears every slot so the next enable rebuilds them all. The detail
 * window calls LoadMyAvatars with the index of the guard slot it just changed, so only that slot
 * is rebuilt.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamFantasia
{
    public class DfWindow_Colleague : JWindow_base
    {
        [System.Serializable]
        public class NBaseInfo
        {
            public Text     Gold;
            public Text     Diamond;
        }
        [System.Serializable]
        public class NFormation
        {
            /// <summary>
            /// Slot 0 holds the player's own avatar, and slots 1 and 2 hold guard 0 and guard 1,
            /// because LoadMyAvatars maps guard i to root i + 1.
            /// </summary>
            public Transform[] AvatarRoots = new Transform[3];

        }

        [SerializeField] public NBaseInfo                   BaseInfo            = new();
        [SerializeField] public NFormation                  Formation           = new();

        /// <summary>
        /// Assigned in Awake, so it refers to the last instance that woke; the detail window
        /// reaches this window through it.
        /// </summary>
        public static    DfWindow_Colleague                 Instance;

        public DfWindow_ColleagueDetail                     Window_ColleagueDetail;

        private JNetData_AvatarDetail                       _selectedNetDinoDetail;

        public override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public void OnEnable()
        {
            // The load is not awaited, so the detail window is hidden right away, before the
            // avatars finish loading.
            RefreshFormationTab().WrapErrors();
            Window_ColleagueDetail.SetActive(false);
        }

        public override void OnDisable()
        {
            // Emptying the roots here makes childCount zero, which is what forces LoadMyAvatars to
            // rebuild each slot on the next enable.
            foreach (Transform root in Formation.AvatarRoots)
            {
                JUtil.DestroyAllChildren(root);
            }
            
            base.OnDisable();
        }
        public async Task RefreshFormationTab()
        {
            _ = JNetDataCenter.ClientInstance.NetMyAvatarDetail.Avatar.DataInfo_Avatar;
            _ = JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            _ = JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            // -1 matches no guard index, so only empty slots are filled and existing models are
            // kept.
            await LoadMyAvatars(-1);
        }

        /// <summary>
        /// A reloadDinoIndex of 0 or 1 forces that guard's slot to be rebuilt even if it has
        /// children. For example, 1 rebuilds root 2, while -1 rebuilds nothing that is already
        /// filled.
        /// </summary>
        public async Task LoadMyAvatars(int reloadDinoIndex)
        {
            JNetData_AvatarDetail[] netGuards = new[] { JNetDataCenter.ClientInstance.GetMyGuardAvatar(0), JNetDataCenter.ClientInstance.GetMyGuardAvatar(1) };
            // The player's own avatar is loaded only into an empty slot and is never forcibly
            // reloaded.
            if (Formation.AvatarRoots[0].childCount == 0)
            {
                await JGameInstance.ClientInstance.LoadMyAvatarAsync(Formation.AvatarRoots[0], true);
            }

            for (int i = 0; i < 2; i++)
            {
                Transform root = Formation.AvatarRoots[i + 1];

                // A guard slot with no guard data is cleared, which removes the model of a guard
                // taken out of the formation.
                if (netGuards[i] == null)
                {
                    JUtil.DestroyAllChildren(root);
                }
                else
                {
                    if (reloadDinoIndex == i || root.childCount == 0)
                    {
                        JUtil.DestroyAllChildren(root);
                        await JGameInstance.ClientInstance.MakeMyGuardAvatar(root, i, true);
                    }
                }
            }
        }

        /// <summary>
        /// This int overload lets UI events that pass an integer reach the enum version below.
        /// </summary>
        public void OnClick_Colleague(int avatarType)
        {
            OnClick_Colleague((eAvatarType)avatarType);
        }

        public void OnClick_Colleague(eAvatarType avatarType)
        {
            int avatarKey =  DfBase.ToAvatarKey(avatarType);
            JNetData_AvatarDetail netDino = JNetDataCenter.ClientInstance.FindGuardAvatarByKey(avatarKey);

            // When no guard matches the key, nothing happens and the detail window stays closed.
            if (netDino != null)
            {
                Window_ColleagueDetail.Initialize(netDino);
            }
        }
    }
}
