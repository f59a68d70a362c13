/*
 * Keeps a static cache of icon sprites keyed by asset path. LoadIconAsync2 fills it, and
 * GetPreloadIcon reads it back synchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Zensator;
using UnityEngine;

namespace Zensator.Game.DreamFantasia
{
    public class DfAssetManager : JGameAssetManager
    {
        public static Dictionary<string, Sprite> _icons = new Dictionary<string, Sprite>();

        /// <summary>
        /// Loads the two icons one after the other. Both are cached when the task completes, unless
        /// a load returned null.
        /// </summary>
        public static async Task PreloadIcons()
        {
            // Necessary Icons
            await LoadIconAsync2("Assets/Data/41. DreamFantasia/15. Gui/01. SpriteResouces/03. Ingame/3_chracter_circle.png");
            await LoadIconAsync2("Assets/Data/41. DreamFantasia/15. Gui/01. SpriteResouces/06. Friend/6_1_character_icon_cher.png");
        }

        public static async Task<Sprite> LoadIconAsync2(string iconName)
        {
            // A null sprite is returned but not cached, so the same path can be loaded again
            // later.
            var sprite = await JAssetManager.LoadIconAsync(iconName);
            if (sprite != null)
            {
                _icons[iconName] = sprite;
            }

            return sprite;
        }

        public static Sprite GetPreloadIcon(string assetName)
        {
            return _icons.GetValue(assetName);
        }

        /// <summary>
        /// Maps an avatar key to its data's Icon path and reads that path from the cache; an
        /// unknown key gives null.
        /// </summary>
        public static Sprite GetPreloadIcon(int avatarKey)
        {
            var data = JGameDataInfoManager.FindAvatar(avatarKey);
            if (data != null) return GetPreloadIcon(data.Icon);

            return null;
        }
    }
}
