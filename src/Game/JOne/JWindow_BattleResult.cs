/*
 * Battle result window with a static Instance field, initially null.
 */
namespace Zensator.Game.JOne
{
    using UnityEngine;
    using UnityEngine.UI;

    public class JWindow_BattleResult : JWindow_base
    {
        public static JWindow_BattleResult Instance = null;
    }
}
