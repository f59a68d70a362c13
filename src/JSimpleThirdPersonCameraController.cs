/*
 * A third-person camera kept at a fixed offset from Anchor and aimed at it. ResetPosition snaps
 * there at once, while LateUpdate eases position and rotation toward it each frame and adds shake.
 */
using UnityEngine;
namespace Zensator
{
    public class JSimpleThirdPersonCameraController : JCameraController
    {
        /// <summary>
        /// Added to Anchor.position: an anchor at (0,0,0) puts the camera at (5,7,0).
        /// </summary>
        public Vector3 _distance = new Vector3(5f, 7f, 0f);
        public float _smooth_speed = 3f;

        public void ResetPosition()
        {
            if (null == Anchor)
            {
                return;
            }

            var new_position = Anchor.position + _distance;

            var cam_tr = _unityCamera.transform;
            cam_tr.localPosition = new_position;
            cam_tr.localRotation = Quaternion.LookRotation(Anchor.position - cam_tr.localPosition);
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            if (null == Anchor)
            {
                return;
            }

            var cam_tr = _unityCamera.transform;
            var new_position = Anchor.position + _distance;

            // The blend factor is deltaTime times 3, about 0.05 of the remaining gap per frame at
            // 60 fps. Shake is added after the blend, so it carries into the next frame's start
            // point.
            cam_tr.localPosition = Vector3.Lerp(cam_tr.localPosition, new_position, Time.deltaTime * _smooth_speed) + getCurrentShakePosition();
            // The aim is taken from the target position, not the current one, so shake does not
            // tilt the view.
            var new_rotation = Quaternion.LookRotation(Anchor.position - new_position);

            cam_tr.localRotation = Quaternion.Slerp(cam_tr.localRotation, new_rotation, Time.deltaTime * _smooth_speed);
        }
        public void OnTriggerEnter(Collider collision)
        {
            if (null == Anchor)
            {
                return;
            }
        }
        public void OnTriggerExit(Collider collision)
        {
            if (null == Anchor)
            {
                return;
            }
        }
    }
}
