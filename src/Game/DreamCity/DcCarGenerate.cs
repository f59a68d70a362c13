/*
 * Spawns a random car from the children of CarSet and gives it a looping L-shaped route. The car
 * first drives along x at the start's z to the corner (Endpos.x, 0, Startpos.z), then along z to
 * Endpos, then back the same way. DcCarMove then drives the car along that route.
 */
using Zensator;
using UnityEngine;
using UnityEngine.UI;
namespace Zensator.Game.DreamCity
{

    // Token: 0x02000036 RID: 54
    public class DcCarGenerate : MonoBehaviour
    {
        // Token: 0x04000154 RID: 340
        public static DcCarGenerate Instance;

        // Token: 0x04000155 RID: 341
        public GameObject CarSet;

        //auto Car Generator
        private void Awake()
        {
            DcCarGenerate.Instance = this;
        }

        public void GenerateMovingVehicle(Vector3 Startpos, Vector3 Endpos)
        {
            // Random car
            int childcount = UnityEngine.Random.Range(0, this.CarSet.transform.childCount);

            //for straight
            Vector3 temppos = new Vector3(Endpos.x, 0, Startpos.z);
            // The car is spawned facing the corner point, which is DcCarMove's first target at
            // index 0, so its first leg needs no turn.
            Vector3 newDir = (temppos - Startpos);

            Quaternion newrot = Quaternion.LookRotation(newDir.normalized);

            

            Transform temp = Instantiate<Transform>(this.CarSet.transform.GetChild(childcount), Startpos, newrot);

            // Spawned cars are parented under this generator's object.
            temp.transform.parent = base.gameObject.transform;
            temp.gameObject.GetComponent<DcCarMove>().Route.Add(temppos);
            temp.gameObject.GetComponent<DcCarMove>().Route.Add(Endpos);
            temp.gameObject.GetComponent<DcCarMove>().Route.Add(temppos);
            temp.gameObject.GetComponent<DcCarMove>().Route.Add(Startpos);
        }
    }

}
