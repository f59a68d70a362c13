/*
 * A list row that holds only a character icon image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeListItem_Report : JListItem_base
    {
        public Image CharacterIcon;
    }
}
