/*
 * Zone tied to a monster group; its DataInfo hides the base one and looks up the group row by
 * MonsterGroupId on every read.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_FieldZone_MonsterGroup : JNetData_FieldZone
	{
		public Int32 MonsterGroupId		= 0;

        public new JDataInfo_FieldZone_MonsterGroup DataInfo => (JDataInfo_FieldZone_MonsterGroup)JGameDataInfoManager.Find(eDataInfoType.MonsterGroup, MonsterGroupId);
    }
}
