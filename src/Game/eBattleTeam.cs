/*
 * Holds team identifiers as plain int constants rather than an enum, with 0 standing for all
 * teams.
 */
using UnityEngine;

namespace Zensator.Game
{
    public static class eBattleTeam
    {
        public const int All    = 0;
        public const int Red    = 1;
        public const int Blue   = 2;
        public const int Yellow = 3;

        /// <summary>
        /// Player and Monster reuse the values of Red and Blue, so an int alone cannot tell these
        /// apart.
        /// </summary>
        public const int Player   = 1;
        public const int Monster  = 2;
    }
}
