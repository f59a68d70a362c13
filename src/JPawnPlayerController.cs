/*
 * Defines the player pawn controller. It caches the JPlayerInput component from its GameObject in
 * Awake. OnDeath registers an OnRespawn handler that removes itself when it runs.
 */
using UnityEngine;
using Zensator;
using Zensator.Network;

namespace Zensator
{
        public class JPawnPlayerController : JPawnController
        {
                JPlayerInput _playerInput;

                public override void Awake()
                {
                        base.Awake();
                        // Read after base.Awake. It is null if the object has no JPlayerInput.
                        _playerInput = GetComponent<JPlayerInput>();
                }

                void OnDeath()
                {
                        // Each OnDeath call registers the handler again.
                        JEventHandler.RegisterEvent(gameObject, "OnRespawn", OnRespawn);
                }

                void OnRespawn()
                {
                        JEventHandler.UnregisterEvent(gameObject, "OnRespawn", OnRespawn); //이벤트 등록해제 한번만 실행되니까
                }

                void SetMoveAmount(float move_amount)
                {
                }

                void VirtualJoyStickInput()
                {
                }

                void check_move_direction()
                {
                }
                void find_camera_direction()
                {
                }

                void debuggingPad()
                {
                }

                public static void RotateTo(Transform trans, Vector3 targetPosition, float speed)
                {
                }
        }
}
