/*
 * Records one kill: the pawn that died, the pawn credited with it, and a duplicate-free set of
 * assisting pawns.
 */
using System.Collections.Generic;

namespace Zensator.Game
{
    public class JDataInfo_Kill_Info
    {
        public JGamePawn _die_unit;
        public JGamePawn _kill_unit;
        public HashSet<JGamePawn> _assist_units = new HashSet<JGamePawn>(); //지원 유닛
    }
}
