/*
 * Store billing window whose only member is a static Instance reference.
 */
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.JOne
{
    public class JWindow_StoreBilling : JWindow_base
    {
        public static JWindow_StoreBilling Instance;



    }

}
