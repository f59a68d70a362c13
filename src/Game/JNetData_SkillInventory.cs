/*
 * Holds skills in a dictionary keyed by SkillID, with lookups by ID or by SkillKey; entries are
 * added through AddSkill, which rejects skills whose key has no row.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

namespace Zensator.Game
{
    [System.Serializable]
    public class JNetData_SkillInventory : JNetData
    {
        public long SkillInventoryID;
        public long OwnerID;
        public Dictionary<long, JNetData_Skill> Skills = new Dictionary<long, JNetData_Skill>();


        public int SkillCount => Skills.Count;


        public JNetData_Skill GetSkill(long skillGuid)
        {
            return skillGuid != 0 &&
            Skills.ContainsKey(skillGuid) ? Skills[skillGuid] : null;
        }


        /// <summary>
        /// Returns the first match in dictionary enumeration order, or null.
        /// </summary>
        public JNetData_Skill FindSkillByKey(int skillKey)
        {
            return Skills.Values.FirstOrDefault(s => s.SkillKey == skillKey);
        }


        public bool ExistSkill(JNetData_Skill netSkill)
        {
            return netSkill != null && GetSkill(netSkill.SkillID) != null;
        }

        /// <summary>
        /// Removes any entry with the same SkillID before adding; if the new skill is then
        /// rejected, the old entry stays removed.
        /// </summary>
        public bool SetSkill(JNetData_Skill netSkill)
        {
            if (Skills.ContainsKey(netSkill.SkillID))
            {
                Skills.Remove(netSkill.SkillID);
            }

            return AddSkill(netSkill);
        }
        /// <summary>
        /// Rejects null, an ID already present and a SkillKey with no row. Because GetSkill ignores
        /// ID 0, a second skill with ID 0 passes the check and overwrites the first.
        /// </summary>
        public bool AddSkill(JNetData_Skill netSkill)
        {
            if (netSkill == null || ExistSkill(netSkill))
                return false;

            if (netSkill.DataInfo_Skill == null)
            {
                JLogger.Write("[Skill] Unknown SkillKey:" + netSkill.SkillKey);
                return false;
            }
            
            Skills[netSkill.SkillID] = netSkill;

            return true;
        }
    }
}
