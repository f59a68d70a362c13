/*
 * Names the four render stages for a character, C9CRS_VISIBLE through C9CRS_HIDE.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zensator.Game
{
    public enum C9CharacterRenderStage
    {
        C9CRS_VISIBLE,
        C9CRS_FADING,
        C9CRS_ALPHABLEDING,
        C9CRS_HIDE,
    };
}
