/*
 * Third-person orbit camera that follows a target Transform. Callers set the desired _yaw, _pitch
 * and _distance; each LateUpdate clamps them to the limits in _setting, eases the private current
 * copies toward them, and places the camera back along ForwardDirection from the target, lifted by
 * _offset_y. SetTarget finds a child Camera if needed and calls ResetPosition, which snaps to the
 * defaults in _setting without easing. With no target, both positioning methods return at once.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JCameraController_ThirdView : JCameraController
    {
        /// <summary>
        /// Holds the most recently enabled instance; each OnEnable overwrites it.
        /// </summary>
        public static JCameraController_ThirdView Instance = null;

        /// <summary>
        /// Default view and limits; ResetPosition copies yaw, pitch and distance from here, and the
        /// limit properties below read and write these same fields.
        /// </summary>
        public ThirdViewSetting     _setting            = new ThirdViewSetting { 
                                                            _yaw = 180f, 
                                                            _pitch = 15f,
                                                            _min_pitch = -60f,
                                                            _max_pitch = 85f,
                                                            _distance = 15f,
                                                            _min_distance = 10f,
                                                            _max_distance = 20f,
                                                            _offset_y = 1f
                                                        };

        public float _min_pitch
        {
            get => _setting._min_pitch;
            set => _setting._min_pitch = value;
        }

        public float _max_pitch
        {
            get => _setting._max_pitch;
            set => _setting._max_pitch = value;
        }

        public float _min_distance
        {
            get => _setting._min_distance;
            set => _setting._min_distance = value;
        }

        public float _max_distance
        {
            get => _setting._max_distance;
            set => _setting._max_distance = value;
        }

        public float _offset_y
        {
            get => _setting._offset_y;
            set => _setting._offset_y = value;
        }

        [HideInInspector]
        public float _yaw       = 0.0f;
        [HideInInspector]
        public float _pitch     = 0.0f;
        [HideInInspector]
        public float _distance  = 0.0f;

        /// <summary>
        /// Eased values actually applied to the camera; they trail the public targets above.
        /// </summary>
        float	    _current_distance = 0.0f;
        float	    _current_yaw    = 0.0f;
        float	    _current_pitch  = 0.0f;
        Vector3	    _current_target_position = new Vector3();
        protected float _fadeAlpha;
        protected Transform _target;

        public Transform Target { get => _target; set => SetTarget(value); }

        public override void OnEnable()
        {
            base.OnEnable();

            Instance        = this;

            init_material();

            // Starting the eased values equal to the targets leaves the first LateUpdate no gap to
            // ease across.
            _current_yaw	    = _yaw;
            _current_pitch	    = _pitch;
            _current_distance   = _distance;

            if (null != _target)
            {
                _current_target_position = _target.position;
            }
        }

        public void ResetPosition()
        {
            if (null == _target)
                return;

            _yaw 	    = _setting._yaw;
            _pitch 	    = _setting._pitch;
            _distance 	= _setting._distance;

            // Defaults are clamped too, so a _setting pitch outside its own limits cannot reach
            // Rotation.
            _pitch = Mathf.Clamp(_pitch, _min_pitch, _max_pitch);

            _current_yaw 	    = _yaw;
            _current_pitch 	    = _pitch;
            Rotation = Quaternion.Euler(_pitch, _yaw, 0.0f);

            _current_target_position = _target.position;

            _distance = Mathf.Clamp(_distance, _min_distance, _max_distance);
            // Distance is divided by the target's X scale only here: with the default 15 and a
            // scale of 2 the camera starts 7.5 units out, and LateUpdate then eases toward the
            // unscaled _distance.
            _current_distance = _distance / _target.lossyScale.x;
            // The camera sits opposite its facing direction from the target, then is raised by
            // _offset_y.
            Vector3 pos = _current_target_position - ForwardDirection * _current_distance;
            pos.y += _offset_y;
            Position = pos;
        }

        public override void LateUpdate()
        {
            if (null == _target)
                return;

            // Lerp factor: at 60 frames per second deltaTime is about 0.0167, giving 0.1, so each
            // frame closes about a tenth of the remaining gap; Mathf.Lerp clamps factors above 1
            // on long frames.
            float delta = Time.deltaTime * 6f;

            _pitch 	= Mathf.Clamp(_pitch, _min_pitch, _max_pitch);

            _current_yaw 	= Mathf.Lerp(_current_yaw, _yaw, delta);
            _current_pitch 	= Mathf.Lerp(_current_pitch, _pitch, delta);
            Rotation = Quaternion.Euler(_current_pitch, _current_yaw, 0.0f);

            _current_target_position = Vector3.Lerp(_current_target_position, _target.position, delta);

            // Clamping before easing pulls out-of-range input back to the limit, e.g. a _distance
            // of 25 becomes 20 with the default maximum.
            _distance = Mathf.Clamp(_distance, _min_distance, _max_distance);
            _current_distance = Mathf.Lerp(_current_distance, _distance, delta);
            Vector3 pos = _current_target_position - ForwardDirection * _current_distance;
            pos.y += _offset_y;
            Position = pos;

            // The base runs after Rotation and Position are set, so it sees this frame's values.
            base.LateUpdate();
        }

        public virtual void SetTarget(Transform targetTM)
        {
            // The camera lookup happens before ResetPosition positions it.
            if (null == _unityCamera)
            {
                _unityCamera = GetComponentInChildren<Camera>();
            }
            
            _target     = targetTM;
            ResetPosition();
        }

        protected void init_material()
        {
        }

        public void OnTriggerEnter(Collider collision)
		{
			if(null == _target) 
                return;
		}
		
        public void OnTriggerExit(Collider collision)
		{
			if(null == _target) 
                return;
        }
    }
}
