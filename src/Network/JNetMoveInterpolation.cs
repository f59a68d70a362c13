using UnityEngine;

namespace Zensator.Network
{
    /// <summary>
    /// Smooths a remote pawn's movement between network updates (JPawnRemoteController._movement).
    /// The engine core only holds the reference; the game layer drives it.
    /// </summary>
    public class JNetMoveInterpolation : MonoBehaviour
    {
    }
}
