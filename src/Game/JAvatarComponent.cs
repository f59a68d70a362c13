/*
 * Gives avatar-side components one place to reach the owning JAvatar and its subsystems. Nearly
 * every property resolves LegacyEntity as a JAvatar and forwards to one of its members, so nothing
 * is cached and each read reflects the avatar's current state. RequireComponent makes Unity add a
 * JAvatar to the GameObject whenever this component is added.
 */
using UnityEngine;

namespace Zensator.Game
{
    [RequireComponent(typeof(JAvatar))]
    public class JAvatarComponent : JGamePawnComponent
    {
        public JNetData_Avatar NetData { get { return Avatar.NetData; } }
        public JNetData_SkillInventory NetSkillInventory { get { return Avatar.NetSkillInventory; } }
        public JNetData_ItemInventory NetItemInventory { get { return Avatar.NetItemInventory; } }

        /// <summary>
        /// The as-cast yields null when LegacyEntity is null or not a JAvatar. Most forwarding
        /// properties below then throw on access; AvatarGuid and IsMyAvatar do not.
        /// </summary>
        public virtual JAvatar Avatar { get { return LegacyEntity as JAvatar; } }
        public virtual JAvatarRenderer AvatarRenderer { get { return Avatar.AvatarRenderer; } }
        public virtual JAvatarAnimator AvatarAnimator { get { return Avatar.AvatarAnimator; } }
        public virtual JSkillStateManager SkillStateManager { get { return Avatar.SkillStateManager; } }
        public virtual JAvatarLocomotion AvatarLocomotionLegacy { get { return Avatar.AvatarLocomotion; } }
        public virtual JAvatarItemInventory ItemInventory { get { return Avatar.ItemInventory; } }
        public virtual JAvatarStatus AvatarStatus { get { return Avatar.AvatarStatus; } }
        public virtual JAvatarActionScriptController ActionScriptController { get { return Avatar.ActionScriptController; } }
        public virtual JAvatarActionScriptPCController ActionScriptPCController { get { return Avatar.ActionScriptPCController; } }
        /// <summary>
        /// Resolves ActionScriptController through the avatar on every read, then takes its script.
        /// ActiveActionChart follows the same two hops.
        /// </summary>
        public virtual JActionScript ActionScript { get { return ActionScriptController.ActionScript; } }
        public virtual JActionChart ActiveActionChart { get { return ActionScriptController.ActiveActionChart; } }
        public virtual JAvatarSkillController AvatarSkillController { get { return Avatar.SkillController; } }
        public virtual JAvatarCollisionDetector CollisionDetector { get { return Avatar.CollisionDetector; } }
        public virtual JAvatarPlayerInput_NetSnapshot PlayerInput_NetSnapshot { get { return Avatar.PlayerInput_NetSnapshot; } }
        
        public virtual JClientCamera ClientCamera { get { return Avatar.ClientCamera; } }
        public virtual bool IsInitialized { get { return Avatar.IsInitialized; } }

        /// <summary>
        /// Returns -1 when no avatar is attached, so this read never throws for a missing avatar;
        /// -1 marks that case.
        /// </summary>
        public long AvatarGuid { get { if (Avatar != null) { return Avatar.Guid; } return (long)-1; } }
        
        // 현재 해당 애바타 객체를 내가 조정할 수 있는 지 여부
        public bool HasControlAuthority { get { return Avatar.HasControlAuthority; } }
        /// <summary>
        /// This is a reference comparison with the client's own avatar. With no avatar attached it
        /// is true only if MyAvatar is also null.
        /// </summary>
        public virtual bool IsMyAvatar { get { return JGameInstance.ClientInstance.MyAvatar == this.Avatar; } }
        public bool IsPlayerObjectType { get { return Avatar.IsPlayerControllerType; } }
        public bool IsAIObjectType { get { return Avatar.IsAIControllerType; } }
        public virtual long AvatarType { get { return Avatar.AvatarKey; } }
        public eAvatarControllerType ObjectType { get { return Avatar.ControllerType; } }

        public virtual eWeaponType CurrentWeaponType { get { return NetItemInventory.CurrentWeaponType; } }
        public virtual bool IsLive { get { return AvatarStatus.IsLive; } }
        /// <summary>
        /// SetTeam and GetTeam both go straight to NetData.TeamID, so a team set here is what
        /// GetTeam and any other reader of the net data see.
        /// </summary>
        public void SetTeam(int teamID) { NetData.TeamID = teamID; }
        public long GetTeam() { return NetData.TeamID; }
        public virtual void OnActionScriptInit()
        {
        }
    }
}
