/*
 * Declares an item pickup type that adds nothing to its JPickupObject base.
 */
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JItemPickup : JPickupObject
    {
    }
}
