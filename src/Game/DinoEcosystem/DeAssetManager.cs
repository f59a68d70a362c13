/*
 * Holds one rule tile per eRuleTile value, initializes them all through LoadAllAssets, and hands
 * them out by enum value with a bounds check.
 */
using DynamicExpresso;
using UnityEngine;

namespace Zensator.Game.DinoEcosystem
{
    public class DeAssetManager : DeBaseObject
    {
        public DeFieldRuleTile[] RuleTiles = new DeFieldRuleTile[(int)eRuleTile.Max];

        protected DeFieldTile[] _tileAssets = null;
        public DeFieldTile[] TileAssets { get { return _tileAssets; } }

        public void LoadAllAssets()
        {
            initRuleTiles();
        }

        protected void initRuleTiles()
        {
            int nMax = RuleTiles.Length;
            for(int i = 0; i < nMax; ++i)
            {
                // Every slot must already hold a tile when this runs, since Initialize is called
                // on each of them.
                RuleTiles[i].Initialize();
            }
        }

        public DeFieldRuleTile FindRuleTile(eRuleTile tileRule)
        {
            int nIdx = (int)tileRule;
            // Values outside 0 to Max-1, such as Max itself, give null instead of an index error.
            if(nIdx < 0 || nIdx >= (int)eRuleTile.Max)
            {
                return null;
            }

            return RuleTiles[(int)tileRule];
        }

    }

}
