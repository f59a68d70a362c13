/*
 * Weapon look list entry. An icon click is ignored while _weapon_lock is set; otherwise the stored
 * look index is forwarded to Request_weapon_select.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
	public class JListItem_WeaponAppearance : JListItem_base
	{
		private int _weapon_type;
		private int _weaponLook_index;
		private bool _weapon_lock;

		public Image		_background;
		public Image		_image;
		public GameObject	_lock_image;

		public void OnClick_icon()
		{
			if(_weapon_lock)
			{
				return;
			}

			Request_weapon_select(_weaponLook_index);
		}

		public void Request_weapon_select(int look_index)
		{
			if(_weapon_lock)
			{
				return;
			}
		}
	}
}
