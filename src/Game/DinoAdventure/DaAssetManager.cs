using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using TMPro;
#if UNITY_EDITOR
using UnityEditor.AddressableAssets;
using UnityEditor.AddressableAssets.Settings;
#endif


namespace Zensator.Game.DinoAdventure
{
	public class DaAssetManager : JGameAssetManager
    {
        public static Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();
        public static async Task PreloadIcons()
        {
            await LoadIconAsync2( $"Assets/Data/30. DinoAdventure/15. Gui/00. Sprite/04_icon_character_M.png");
            await LoadIconAsync2( $"Assets/Data/30. DinoAdventure/15. Gui/00. Sprite/04_icon_character_W.png");
        }

        public static async Task<Sprite> LoadIconAsync2(string iconName)
        {
            Sprite sprite = await LoadIconAsync(iconName);
            if(sprite != null)
            {
                _icons.Add(iconName, sprite );
            }
            return sprite;
        }

        public static Sprite GetPreloadIcon(string assetName)
        {
            return _icons.GetValue(assetName, null);
        }

        public static Sprite GetPreloadIcon(int avatarKey)
        {
            JDataInfo_Avatar avatarInfo = JGameDataInfoManager.FindAvatar(avatarKey);
            if(avatarInfo != null )
            {
                return GetPreloadIcon( avatarInfo.Icon );
            }
            return null;
        }

    }

}
