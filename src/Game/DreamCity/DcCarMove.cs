/*
 * Drives a car through its Route points in a loop. It moves in a straight line to each point, then
 * stops to turn toward the next one before moving again. Each Update either advances the turn,
 * moves the car, or starts a turn on arrival.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcCarMove : MonoBehaviour
    {
        // Token: 0x04000156 RID: 342
        public List<Vector3> Route;

        // Token: 0x04000158 RID: 344
        private int nowrouteindex;

        // Token: 0x0400015A RID: 346
        private float speed = 10f;


        // Token: 0x04000157 RID: 343
        float waittime = 1f;

        // Token: 0x04000159 RID: 345
        private float waitcount;

        // Token: 0x0400015B RID: 347
       private bool wait;

        // Token: 0x0400015D RID: 349
        private Quaternion initialRotation;

        // Token: 0x0400015E RID: 350
        private Quaternion targetRotation;

        private void Update()
        {
            // With no point or a single point there is nothing to travel between, so the car stays
            // still.
            if (this.Route.Count <= 1)
            {
                return;
            }
            Vector3 vector = this.Route[this.nowrouteindex];
            if (this.wait)
            {
                // The turn counter grows by speed per second, so with speed 10 and waittime 1 a
                // turn lasts 0.1 s. The counter also serves as the Slerp fraction from 0 to 1.
                this.waitcount += this.speed * Time.deltaTime;
                if (this.waitcount < this.waittime)
                {
                    base.transform.rotation = Quaternion.Slerp(this.initialRotation, this.targetRotation, this.waitcount);
                    return;
                }
                base.transform.rotation = this.targetRotation;
                this.wait = false;
            }
            if (Vector3.Distance(base.transform.position, vector) < 0.01f)
            {
                this.waitcount = 0f;
                this.wait = true;
                // The modulo wraps to index 0 after the last point, so the route repeats forever;
                // with 4 points the indices go 0,1,2,3,0.
                this.nowrouteindex = (this.nowrouteindex + 1) % this.Route.Count;
                this.initialRotation = base.transform.rotation;
                Vector3 vector2 = this.Route[this.nowrouteindex] - base.transform.position;
                // Converts the direction to a yaw angle about Y in degrees. For example, a
                // direction of (1,0,0) gives atan2(1,0) = 90°.
                float num = Mathf.Atan2(vector2.x, vector2.z) * 57.29578f;
                this.targetRotation = Quaternion.Euler(0f, num, 0f);
                return;
            }
            base.transform.position = Vector3.MoveTowards(base.transform.position, vector, this.speed * Time.deltaTime);
        }
    }
}
