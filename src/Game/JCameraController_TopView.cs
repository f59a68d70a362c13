/*
 * Keeps a camera at a fixed world offset from a target transform, looking back at it. LateUpdate
 * eases toward that pose each frame and ResetPosition snaps to it; both do nothing while the
 * target is null.
 */
using log4net;
using UnityEngine;

namespace Zensator.Game
{
    public class JCameraController_TopView : JCameraController
    {
        #region Static Variables - Instance
        /// <summary>
        /// Set in OnEnable, so it refers to the most recently enabled instance.
        /// </summary>
        public static JCameraController_TopView Instance;
        #endregion

        #region Variables
        public Vector3 _distance = new Vector3(5f, 7, 0);

        protected float _fadeAlpha = 0f;
        #endregion

        #region Variables - Inspector
        public Transform _target;

        public Transform Target
        {
            get => this._target;
            set { this.SetTarget(value); }
        }
        #endregion

        #region Implementation - MonoBehaviour
        public override void OnEnable()
        {
            base.OnEnable();
            JCameraController_TopView.Instance = this;
            this.init_material();
        }
        #endregion

        #region Interface
        public void ResetPosition()
        {
            if (null == this._target) return;
            this.Position = this._target.position + this._distance;
            // Looking along the negated offset points the camera at the target, the same rotation
            // LateUpdate eases toward.
            this.Rotation = Quaternion.LookRotation(-this._distance);
        }

        public override void LateUpdate()
        {
            if (null == this._target) return;
            var wPos = this._target.position + this._distance;
            var wLookDir = this._target.position - wPos;
            // Each frame closes deltaTime times 3 of the remaining gap, for example about 5
            // percent at 60 fps, so movement slows as the camera nears its goal.
            float tweenTime = 3f;
            this.Position = Vector3.Lerp(this.Position, wPos, Time.deltaTime * tweenTime);
            var wRot = Quaternion.LookRotation(wLookDir);
            this.Rotation = Quaternion.Slerp(this.Rotation, wRot, Time.deltaTime * tweenTime);
            base.LateUpdate();
        }

        public virtual void SetTarget(Transform targetTM)
        {
            this._target = targetTM;
        }
        #endregion

        #region Helper
        protected void init_material()
        {
        }

        public void OnTriggerEnter(Collider collision)
        {
            if (null == this._target) return;
        }

        public void OnTriggerExit(Collider collision)
        {
            if (null == this._target) return;
        }
        #endregion
    }
}
