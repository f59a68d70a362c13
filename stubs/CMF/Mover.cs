// Stand-in for Character Movement Fundamentals' Mover (the package is not available here): finds the ground with a
// ray cast down from the character's middle, and moves the character by setting its Rigidbody's velocity, adding
// what keeps the feet on the ground while grounded. The ground ray reaches further while the sensor range is
// extended (while walking), so that the character follows steps and slopes down.
using UnityEngine;

namespace CMF
{
    public class Mover : MonoBehaviour
    {
        // Height of the character, its feet at the transform's position; the ray starts at half of it.
        public float colliderHeight = 2f;
        // Share of the height the character may step up; the feet are kept this far above the ray's end.
        [Range(0f, 1f)] public float stepHeightRatio = 0.25f;
        public int sensorLayermask = Physics.DefaultRaycastLayers;

        Rigidbody _rigidbody;
        bool _isGrounded;
        bool _isUsingExtendedSensorRange = true;
        Vector3 _groundNormal = Vector3.up;
        Vector3 _currentGroundAdjustmentVelocity = Vector3.zero;

        void Awake()
        {
            _rigidbody = GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Casts the ground ray; when it hits, the character is grounded, the ground's normal is kept, and the
        /// velocity that takes the feet to the ground within one fixed step is worked out.
        /// </summary>
        public void CheckForGround()
        {
            _currentGroundAdjustmentVelocity = Vector3.zero;

            float halfHeight = colliderHeight * 0.5f;
            float stepHeight = colliderHeight * stepHeightRatio;
            float range = halfHeight + (_isUsingExtendedSensorRange ? stepHeight : stepHeight * 0.01f);
            Vector3 origin = transform.position + transform.up * halfHeight;

            RaycastHit hit;
            _isGrounded = Physics.Raycast(origin, -transform.up, out hit, range, sensorLayermask);
            if (false == _isGrounded)
            {
                _groundNormal = Vector3.up;
                return;
            }

            _groundNormal = hit.normal;

            // Distance the feet are off the ground: positive when above, negative when sunk in.
            float distanceToGround = hit.distance - halfHeight;
            float fixedDeltaTime = Time.fixedDeltaTime;
            if (0f < fixedDeltaTime)
                _currentGroundAdjustmentVelocity = transform.up * (-distanceToGround / fixedDeltaTime);
        }

        public bool IsGrounded()
        {
            return _isGrounded;
        }

        public Vector3 GetGroundNormal()
        {
            return _groundNormal;
        }

        public void SetExtendSensorRange(bool isExtended)
        {
            _isUsingExtendedSensorRange = isExtended;
        }

        public void SetVelocity(Vector3 velocity)
        {
            if (null == _rigidbody)
                return;

            _rigidbody.velocity = velocity + _currentGroundAdjustmentVelocity;
        }
    }
}
