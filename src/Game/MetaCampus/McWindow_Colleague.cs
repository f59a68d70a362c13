/*
 * Shows the player's avatar formation: the player's own avatar in the first root and up to two
 * guard avatars in the other two. OnEnable starts reloading the formation and hides the detail
 * window. OnDisable destroys every spawned model, so the next enable builds them again. Clicking a
 * colleague looks up the owned guard avatar of that type and opens the detail window, which calls
 * LoadMyAvatars here after a formation change.
 */
using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.MetaCampus
{
    public class McWindow_Colleague : JWindow_base
    {
        //################################################################################
        // Constants
        //################################################################################
        //################################################################################
        // Classes
        //################################################################################
        [Serializable] public class NBaseInfo
        {
            public Text Gold;
            public Text Diamond;
            //################################################################################
            // Functions
            //################################################################################
        }
        [Serializable] public class NFormation
        {
            /// <summary>
            /// Index 0 holds the player's own avatar; indexes 1 and 2 hold guard slots 0 and 1.
            /// </summary>
            public Transform[] AvatarRoots = new Transform[3];
            //################################################################################
            // Functions
            //################################################################################
        }

        //################################################################################
        // Data Members
        //################################################################################

        public NBaseInfo BaseInfo = new NBaseInfo();
        public NFormation Formation = new NFormation();
        public McWindow_ColleagueDetail Window_ColleagueDetail;

        private JNetData_AvatarDetail _selectedNetDinoDetail;

        //################################################################################
        // Properties
        //################################################################################
        //################################################################################
        // Functions
        //################################################################################
        public static McWindow_Colleague Instance;
        //--------------------------------------------------------------------------------
        public override void Awake()
        {
            base.Awake();
            // Set in Awake so the detail window can reach this window once it has awakened.
            Instance = this;

        }
        //--------------------------------------------------------------------------------
        public void OnEnable()
        {
            // The load is not awaited, so the detail window is hidden before the models finish
            // loading.
            RefreshFormationTab().WrapErrors();
            Window_ColleagueDetail.SetActive(false);
        }


        //--------------------------------------------------------------------------------
        public override void OnDisable()
        {
            foreach (var root in Formation.AvatarRoots)
            {
                // Clearing each root is what makes LoadMyAvatars rebuild everything on the next
                // enable, since it only fills empty roots unless told otherwise.
                root.DestroyAllChildren();
            }
            base.OnDisable();
        }
        //--------------------------------------------------------------------------------
        public async Task RefreshFormationTab()
        {
            var dinoType = JNetDataCenter.ClientInstance.NetMyAvatarDetail.Avatar.DataInfo_Avatar;

            JNetDataCenter.ClientInstance.GetMyGuardAvatar(0);
            JNetDataCenter.ClientInstance.GetMyGuardAvatar(1);

            await LoadMyAvatars(-1);
        }
        //--------------------------------------------------------------------------------
        public async Task LoadMyAvatars(int reloadDinoIndex)
        {
            var dinoArray = new JNetData_AvatarDetail[]
            {
                JNetDataCenter.ClientInstance.GetMyGuardAvatar(0),
                JNetDataCenter.ClientInstance.GetMyGuardAvatar(1),
            };

            // The player's own avatar is loaded only into an empty root and is never forced to
            // reload.
            if (Formation.AvatarRoots[0].childCount == 0)
            {
                await JGameInstance.ClientInstance.LoadMyAvatarAsync(Formation.AvatarRoots[0], true);
            }
            // Guard slot i maps to root i + 1. For example, reloadDinoIndex 1 rebuilds root 2, and
            // a slot with no guard avatar has its root cleared.
            for (int i = 0; i < 2; ++i)
            {
                var trDinoRoot = Formation.AvatarRoots[i + 1];
                if (dinoArray[i] == null)
                {
                    trDinoRoot.DestroyAllChildren();
                    continue;
                }

                if (reloadDinoIndex == i || trDinoRoot.childCount == 0)
                {
                    // Old children are destroyed first so that a reload never leaves two models
                    // under one root.
                    trDinoRoot.DestroyAllChildren();
                    await JGameInstance.ClientInstance.MakeMyGuardAvatar(trDinoRoot, i, true);
                }
            }
        }

        //--------------------------------------------------------------------------------
        public void OnClick_Colleague(int avatarType)
        {
            // Overload for UI events, which pass the avatar type as an int.
            OnClick_Colleague((eAvatarType)avatarType);
        }
        //--------------------------------------------------------------------------------
        public void OnClick_Colleague(eAvatarType avatarType)
        {
            int avatarKey = DfBase.ToAvatarKey(avatarType);
            var netAvatar = JNetDataCenter.ClientInstance.FindGuardAvatarByKey(avatarKey);
            // When the player owns no guard avatar with that key, nothing happens and the detail
            // window stays closed.
            if (netAvatar != null)
            {
                Window_ColleagueDetail.Initialize(netAvatar);
            }
        }
        //################################################################################
    }
}
