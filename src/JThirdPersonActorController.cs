/*
 * Moves the pawn each frame from WASD keys, read relative to where the camera faces on the ground
 * plane, and turns it toward its direction of travel. Update first reads the camera's axes, then
 * turns the keys into a flat unit direction, and then applies speed and rotation.
 */
using UnityEngine;
namespace Zensator
{
    public class JThirdPersonActorController : JPawnController
    {
        private Vector3 _joystick_direction;
        private Vector3 _camera_right;
        private Vector3 _camera_forward;
        private Vector3 _move_direction;

        public void Update()
        {
            find_camera_direction();
            find_user_movement();

            // Speed times frame time: a MoveSpeed of 5 at 60 fps moves about 0.083 units per
            // frame.
            Vector3 dirMove = _move_direction * Pawn.MoveSpeed * Time.deltaTime;
            Pawn.LocalPosition += dirMove;

            if (_move_direction != Vector3.zero)
            {
                // Turns toward a point one unit ahead along the movement, and only while moving,
                // so the pawn keeps its facing when idle.
                EntityTransform.RotateTowards(EntityTransform.Position + _move_direction, Time.deltaTime * Pawn.RotSpeed);
            }
        }

        public void OnEnable()
        {
            // Makes the current camera follow this pawn when it is enabled.
            if (JCameraController.Current != null)
            {
                JCameraController.Current.Anchor = transform;
            }
        }
        private void find_camera_direction()
        {
            // JCameraController.Current must be set, since this runs on every Update.
            _camera_right = JCameraController.Current.RightDirection;
            _camera_forward = JCameraController.Current.ForwardDirection;
            // Flattening then normalizing keeps the axes horizontal. A camera looking straight
            // down leaves forward at zero, so W and S then give no movement.
            _camera_forward.y = _camera_right.y = 0.0f; 
            _camera_forward.Normalize();
            _camera_right.Normalize();
        }
        private void find_user_movement()
        {
            // 키 입력에 따른 방향을 합친다.
            _joystick_direction = Vector3.zero;
            if (JPlayerInput.ClientInstance.GetKey(KeyCode.A))
            {
                _joystick_direction += Vector3.left;
            }
            if (JPlayerInput.ClientInstance.GetKey(KeyCode.D))
            {
                _joystick_direction += Vector3.right;
            }
            if (JPlayerInput.ClientInstance.GetKey(KeyCode.W))
            {
                _joystick_direction += Vector3.forward;
            }
            if (JPlayerInput.ClientInstance.GetKey(KeyCode.S))
            {
                _joystick_direction += Vector3.back;
            }

            // 캐릭터의 이동은 (캐릭터의 x축을 카메라의 방향 * 좌우 조이스틱 입력) + (캐릭터의 z축을 카메라의 방향 * 전후 조이스틱 입력)
            _joystick_direction = _joystick_direction.x * _camera_right + _joystick_direction.z * _camera_forward;
            // Normalizing keeps diagonals at full speed: W plus D gives about (0.707, 0, 0.707) in
            // camera terms, not a length of 1.41.
            _joystick_direction = _joystick_direction.normalized;

            // 바위틈을 지날 때 부드러우려면 y 방향 제거.
            _move_direction = new Vector3(_joystick_direction.x, 0f, _joystick_direction.z);
        }
    }
}
