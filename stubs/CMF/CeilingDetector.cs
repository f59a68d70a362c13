// Stand-in for Character Movement Fundamentals' CeilingDetector (the package is not available here): tells whether
// the character's head met a ceiling since the flags were last reset. The stand-in physics makes no contacts, so
// each fixed step casts a short ray up from the top of the character instead.
using UnityEngine;

namespace CMF
{
    public class CeilingDetector : MonoBehaviour
    {
        // Height of the character's head above the transform's position, and how far above it counts as touching.
        public float headHeight = 2f;
        public float checkDistance = 0.05f;
        public int sensorLayermask = Physics.DefaultRaycastLayers;

        bool _ceilingWasHit;

        void FixedUpdate()
        {
            // The ray starts just inside the head so that a ceiling lying on it is met.
            Vector3 origin = transform.position + transform.up * (headHeight - checkDistance);
            if (Physics.Raycast(origin, transform.up, checkDistance * 2f, sensorLayermask))
                _ceilingWasHit = true;
        }

        public bool HitCeiling()
        {
            return _ceilingWasHit;
        }

        public void ResetFlags()
        {
            _ceilingWasHit = false;
        }
    }
}
