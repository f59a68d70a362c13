/*
 * Steps IEnumerator routines by hand: each Update advances every started routine once, recursing
 * into nested IEnumerators it yielded so the innermost advances first, and removes finished
 * routines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Zensator
{
    public class JCoroutines
    {
        public int Count { get { return routines.Count; } }
        public bool Running { get { return routines.Count > 0; } }

        public void Update()
        {
            for (int i=0; i<routines.Count; i++)
            {
	            // The outer routine stays put while its yielded inner routine still has steps;
	            // when that one ends, the outer advances in the same call.
	            if (routines[i].Current is IEnumerator && MoveNext((IEnumerator)routines[i].Current))
		            continue;
                if (!routines[i].MoveNext())
                    routines.RemoveAt(i--);
            }
        }

        bool MoveNext(IEnumerator routine)
        {
            if (routine.Current is IEnumerator && MoveNext((IEnumerator)routine.Current))
                return true;
            return routine.MoveNext();
        }

        public void Start(IEnumerator routine)
        {
            routines.Add(routine);
        }

        public void StopAll()
        {
            routines.Clear();
        }

        public void Stop(IEnumerator routine)
        {
            routines.Remove(routine);
        }

        public static IEnumerator Pause(float time)
        {
	        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
	        while (watch.Elapsed.TotalSeconds < time)
		        yield return 0;
        }

        List<IEnumerator> routines = new List<IEnumerator>();
    }
}
