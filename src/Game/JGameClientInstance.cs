/*
 * Static shortcuts for client code to reach the client game instance, its net-data centre, the
 * local avatar with its inventory and skill controller, and the matching net data.
 */
using UnityEngine;

namespace Zensator.Game
{
    public static class JGameClientInstance
    {
        public static JNetDataCenter ClientInstance;
        public static JGameInstance GameInstance => JGameInstance.ClientInstance;
        public static JNetDataCenter NetDataCenter => JNetDataCenter.ClientInstance;

        public static JAvatar MyAvatar => GameInstance.MyAvatar;
        /// <summary>
        /// These chain through MyAvatar without a null check, so they fail when MyAvatar is null,
        /// while GuildSystem uses ?. and returns null instead.
        /// </summary>
        public static JAvatarItemInventory MyAvatarItemInventory => MyAvatar.ItemInventory;
        public static JAvatarSkillController MyAvatarSkillController => MyAvatar.SkillController;

        public static JNetData_Avatar NetMyAvatar => NetDataCenter.NetMyAvatar;
        public static JNetData_ItemInventory NetMyItemInventory => NetDataCenter.NetItemInventory;
        public static JNetData_SkillInventory NetMySkillInventory => NetDataCenter.NetSkillInventory;

        public static JGuildSystem GuildSystem => MyAvatar?.GuildSystem;
    }
}
