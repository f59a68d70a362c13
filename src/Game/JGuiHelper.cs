/*
 * Loads a sprite by asset name through JAssetManager, returning null without loading anything when
 * the name is null or empty.
 */
using Zensator;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game
{
public static class JGuiHelper
{
    public static async Task<Sprite> LoadIconAsync(string iconName)
    {
        if (string.IsNullOrEmpty(iconName)) return null;
        return await JAssetManager.LoadAsync<Sprite>($"{iconName}");
    }
}
}
