/*
 * Full user account state on top of JNetData_UserBase: type, profile, guild, auth level, progress,
 * currencies, guard avatars, active avatar, channel and learning ids. Obtainable_Ticket starts at
 * 200, and GuardAvatarIDs holds two slots initialised to 0.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_User : JNetData_UserBase
    {
        public eUserType UserType = eUserType.NORMAL;
        public string NicknameColor;
        public string Introduce;
        public string Icon;

        public long GuildID = 0;
        public eUserAuthLevel AuthLevel = eUserAuthLevel.USER;
        public int UserExp = 0;
        public int UserLevel = 0;
        public int Gold = 0;
        public int Diamond = 0;
        public int Ticket = 0;

        public int Obtainable_Ticket = 200;

        public long[] GuardAvatarIDs = new long[2];

        public long ActiveAvatarID = 0;

        public int Channel = 0;

        public long SchoolClassID = 0;

        public long LearningStateID = 0;
    }
}
