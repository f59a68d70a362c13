/*
 * Base controller for avatars. It views its Pawn as a JAvatar and forwards to that avatar's data
 * and subsystems. It also owns an input command handler whose queued commands are dispatched each
 * frame and dropped when the component is disabled. Most forwarding getters use null-conditional
 * access and return null when the pawn is not a JAvatar. NetworkOwnerGuid, NetworkOwner,
 * CurrentField and CurrentFieldTile dereference the avatar directly.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarController : JPawnController
    {
        protected JUserInputCommandHandler _inputCommandHandler;

        public JNetData_Avatar NetData { get { return Avatar?.NetData; } }
        public virtual long NetworkOwnerGuid
        {
            get { return Avatar.NetworkOwnerGuid; }
            set { Avatar.NetworkOwnerGuid = value; }
        }
        public virtual JGamePawn NetworkOwner
        {
            get { return Avatar.NetworkOwner; }
        }

        public JNetData_SkillInventory NetSkillInventory { get { return Avatar?.NetSkillInventory; } }
        public JNetData_ItemInventory NetItemInventory { get { return Avatar?.NetItemInventory; } }

        public virtual JAvatar Avatar { get { return Pawn as JAvatar; } }
        public virtual JAvatarItemInventory AvatarItemInventory { get { return Avatar?.ItemInventory; } }
        public virtual JAvatarAnimator AvatarAnimator { get { return Avatar?.AvatarAnimator; } }
        public virtual JSkillStateManager SkillStateManager { get { return Avatar?.SkillStateManager; } }
        public virtual JAvatarLocomotion AvatarLocomotion { get { return Avatar?.AvatarLocomotion; } }
        public virtual JAvatarPathFinder AvatarPathFinder { get { return Avatar?.PathFinder; } }
        public virtual JAvatarStatus AvatarStates { get { return Avatar?.AvatarStatus; } }
        public virtual JFieldScene CurrentField { get { return Avatar.CurrentField; } }
        public virtual JFieldTile CurrentFieldTile { get { return Avatar.CurrentFieldTile; } }
        /// <summary>
        /// Reports false instead of throwing when the pawn is missing or is not a JAvatar.
        /// </summary>
        public virtual bool IsLive { get { if ((Avatar != null)) { return Avatar.IsLive; } return false; } }

        public bool LockControl { get { return false; } }        // 소프트 CC - Crowd Control (제어 잠금)
        public bool LockMovement { get { return false; } }       // 이동 잠금
        public bool LockSkill { get { return false; } }          // 스킬 사용 잠금
        public bool LockAttack { get { return false; } }         // 공격 잠금

        public override void OnDisable()
        {
            base.OnDisable();
            // Clearing after base.OnDisable discards queued commands, so a re-enabled controller
            // does not dispatch input captured before it was disabled. The null-conditional skips
            // controllers that have no handler.
            _inputCommandHandler?.Clear();
        }

        public virtual void Update()
        {
            // Runs once per Unity frame. A null handler means no commands are dispatched.
            _inputCommandHandler?.DispatchInputCommands();
        }

        public bool TryUseSkill(System.Action<eSkillResult> skill_use_result = null)
        {
            return false;
        }

        public virtual bool FindNetworkOwner(JGamePawn requestor)
        {
            return false;
        }
    }
}
