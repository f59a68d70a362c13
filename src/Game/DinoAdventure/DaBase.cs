/*
 * Shared constants: the two avatar keys and the village scene name.
 */
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DaBase : JGameBase
    {
        public static int AvatarKey_RedKnight = 21000001;
        public static int AvatarKey_Woman = 21000002;

        public static string SceneName_Village = "DinoAdventureVillage";
    }

}
