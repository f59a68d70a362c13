/*
 * Serializable guild records built on JNetData: a guild with its header values, state enums and
 * nested member and skill lists, plus the per-member and per-skill rows, each of which carries the
 * GuildID of the guild it belongs to.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Guild : JNetData
    {
        public long GuildID;
        public string Name;
        public string MasterNickname;
        public long MasterUserID;
        public int GuildLevel;
        public int GuildPoint;
        public int GuildRank;
        public int GuildScore;
        public string Title;
        public string Notice;
        public string Message;
        public string Intro;
        public DateTime CreateTime;

        public eGuildOpenType GuildOpenType;
        public eGuildState GuildState;
        
        /// <summary>
        /// Both lists start empty rather than null, so a newly created guild can be iterated or
        /// appended to without a null check.
        /// </summary>
        public List<JNetData_GuildMember> Members = new List<JNetData_GuildMember>();
        public List<JNetData_GuildSkill> Skills = new List<JNetData_GuildSkill>();
    }

    [Serializable]
    public class JNetData_GuildMember : JNetData
    {
        public long GuildMemberID;
        public long GuildID;
        public long UserID;
        public string UserName;

        public eGuildUserState UserState;

        /// <summary>
        /// Four separate contribution counters are kept per member, and nothing here totals them.
        /// </summary>
        public int MoneyContribute;
        public int JewrlryContribute;
        public int RubyContribute;
        public int GoldContribute;

        public string LatelyLogIN_Time;
        public int Role;
    }

    [Serializable]
    public class JNetData_GuildSkill : JNetData
    {
        public long GuildSkillID;
        public long GuildID;
        public int SkillType;
        public int SkillLevel;
        public long DevelopTime;
        public int Making;
    }
}
