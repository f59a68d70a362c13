/*
 * Scatters scenery at Start over the 0 to 999 square on x and z, all at height 0. It places 100
 * trees and 100 rocks, each a random child of TreeSet or RockSet. It also places 20 copies of
 * Billboard. Every copy is parented under this object, so the scenery moves and is destroyed with
 * it.
 */
using Zensator;
using UnityEngine;

namespace Zensator.Game.DreamCity
{

    // Token: 0x02000109 RID: 265
    public class DcPlanEnvironment : DcBaseObject
    {
        // Token: 0x040008D6 RID: 2262
        public GameObject TreeSet;

        // Token: 0x040008D7 RID: 2263
        public GameObject RockSet;

        // Token: 0x040008D8 RID: 2264
        public GameObject Billboard;

        // Token: 0x040008D9 RID: 2265
        private int treecount = 100;

        // Token: 0x040008DA RID: 2266
        private int rockcount = 100;

        // Token: 0x040008DB RID: 2267
        private int billboardcount = 20;

        // Token: 0x06000CEF RID: 3311 RVA: 0x00002D71 File Offset: 0x00000F71
        private void Start()
        {
            // Each tree picks any child of TreeSet, since the int Random.Range excludes its upper
            // bound.
            for (int i = 0; i < this.treecount; i++)
            {
                int index = UnityEngine.Random.Range(0, this.TreeSet.transform.childCount);
                // Integer Random.Range gives whole-number coordinates from 0 to 999, which are
                // then cast to float.
                float x = (float)UnityEngine.Random.Range(0, 1000);
                float z = (float)UnityEngine.Random.Range(0, 1000);
                Vector3 position = new Vector3(x, 0f, z);
                UnityEngine.Object temp = Instantiate<Transform>(this.TreeSet.transform.GetChild(index), position, Quaternion.identity);
                (temp as Transform).transform.parent = base.gameObject.transform;
            }
            // Rocks are placed the same way as trees, but from RockSet's children.
            for (int j = 0; j < this.rockcount; j++)
            {
                int index2 = UnityEngine.Random.Range(0, this.RockSet.transform.childCount);
                float x2 = (float)UnityEngine.Random.Range(0, 1000);
                float z2 = (float)UnityEngine.Random.Range(0, 1000);
                Vector3 position2 = new Vector3(x2, 0f, z2);
                UnityEngine.Object temp = Instantiate<Transform>(this.RockSet.transform.GetChild(index2), position2, Quaternion.identity);
                (temp as Transform).transform.parent = base.gameObject.transform;
            }
            // Billboards always use the single Billboard object as a template, rotated 90° about
            // the vertical axis.
            for (int k = 0; k < this.billboardcount; k++)
            {
                float x3 = (float)UnityEngine.Random.Range(0, 1000);
                float z3 = (float)UnityEngine.Random.Range(0, 1000);
                Vector3 position3 = new Vector3(x3, 0f, z3);
                new Vector3(0f, 90f, 0f);
                UnityEngine.Object temp = Instantiate<Transform>(this.Billboard.transform, position3, Quaternion.AngleAxis(90f, Vector3.up));
                (temp as Transform).transform.parent = base.gameObject.transform;
            }
        }

        // Token: 0x06000CF0 RID: 3312 RVA: 0x00002D71 File Offset: 0x00000F71
        public void CreateStartRoad(Vector3 startpos, Vector3 endpos)
        {
        }
    }

}
