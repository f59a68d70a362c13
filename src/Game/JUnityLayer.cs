/*
 * Looks up Unity layer indices by name once, at static initialization. Object, Building, Item and
 * Environment all share the Background index, so layer checks cannot tell them apart.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JUnityLayer
    {
        #region Object
        public static int Player = LayerMask.NameToLayer("Player");
        public static int AIAgent = LayerMask.NameToLayer("AIAgent");
        public static int Object = LayerMask.NameToLayer("Background");
        public static int Building = LayerMask.NameToLayer("Background");
        public static int Item = LayerMask.NameToLayer("Background");
        public static int Environment = LayerMask.NameToLayer("Background");
        public static int Background = LayerMask.NameToLayer("Background");
        #endregion
    }
}
