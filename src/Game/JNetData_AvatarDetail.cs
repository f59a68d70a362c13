/*
 * Bundles an avatar with its item and skill inventories and quick slots; AvatarID and AvatarKey
 * read through Avatar, so Avatar must be set first.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
	public class JNetData_AvatarDetail : JNetData
    {
	    public JNetData_Avatar				Avatar;
		public JNetData_ItemInventory		ItemInventory;
		public JNetData_SkillInventory		SkillInventory;
		public JNetData_QuickSlot[]			QuickSlots;

		public long		AvatarID	=> Avatar.AvatarID;
		public int		AvatarKey	=> Avatar.AvatarKey;
	}
}
