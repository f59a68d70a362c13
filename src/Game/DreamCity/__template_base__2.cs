/*
 * Empty MonoBehaviour with no fields or methods.
 */
using Zensator;
using Zensator.Network;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DreamCity
{
    public class __template_base__2 : MonoBehaviour
    {
        
    }
}
