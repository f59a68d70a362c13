/*
 * Loads icon sprites ahead of time into a static dictionary keyed by asset path. Later lookups go
 * either by that path or through an avatar's data record, whose Icon field supplies the path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.MetaCampus
{
	public class McAssetManager : JGameAssetManager
	{
		public static Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();

		public static async Task PreloadIcons()
		{
			// MetaCampus
			await LoadIconAsync2("Assets/Data/51. MetaCampus/15. Gui/01. SpriteResouces/03. Ingame/3_chracter_circle.png");
			await LoadIconAsync2("Assets/Data/51. MetaCampus/15. Gui/01. SpriteResouces/06. Friend/6_1_character_icon_cher.png");
		}

		public static async Task<Sprite> LoadIconAsync2(string iconName)
		{
			var res = await LoadIconAsync(iconName);
			if (res != null)
			{
				// Add throws if the path is already cached, so each path can be preloaded only
				// once. A null load result is not stored.
				_icons.Add(iconName, res);
			}
			return res;
		}

		public static Sprite GetPreloadIcon(string assetName)
		{
			return _icons.GetValue(assetName);
		}

		public static Sprite GetPreloadIcon(int avatarKey)
		{
			var data = JGameDataInfoManager.FindAvatar(avatarKey);
			if (data != null)
			{
				return GetPreloadIcon(data.Icon);
			}
			return null;
		}

	}
}
