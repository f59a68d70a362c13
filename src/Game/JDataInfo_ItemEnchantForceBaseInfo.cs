/*
 * Holds enchant force values as a plain serializable record: damage and PvP damage rates plus odds
 * for success and for several failure outcomes.
 */
using System;
namespace Zensator.Game
{
    [Serializable]
    public class JDataInfo_ItemEnchantForceBaseInfo
    {
        public int DamageRate;
        public int PvpDamageRate;
        public int OddsSucceed;
        public int OddsRscBreak;
        public int OddsEnfcUnable;
        public int OddsItemBreak;

    }
}
