using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Orders raycast hits by distance, nearest first.
    /// </summary>
    public class RaycastHitComparer : IComparer<RaycastHit>
    {
        public int Compare(RaycastHit first, RaycastHit second)
        {
            return first.distance.CompareTo(second.distance);
        }
    }
}
