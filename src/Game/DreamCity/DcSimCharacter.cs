/*
 * Drives a worker character through a small state machine: a command (Wait or Construct) chooses a
 * starting state, and each state runs as a coroutine that is replaced on every state change.
 * FixedUpdate steps the character toward _moveTarget only while in Moving. The Moving coroutine
 * switches to Constructing or Idle once the target is within 0.1 units. Constructing advances the
 * target tile each frame and, when the tile is done or invalid, retargets to the nearest tile or
 * disappears if none remains. The authority copy sends its state changes over the network, and
 * other copies apply the states they receive.
 */
using System.Collections;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimCharacter : DcFieldUnit
    {
        protected eAICommand _command;
        protected eAvatarState _avatarState;
        protected Vector3 _moveTarget;

        protected Animator _animator;
        public virtual Animator Animator => _animator;

        [System.Serializable]
        public class NMovementSetting
        {
            /// <summary>
            /// Units per second; controllerUpdate multiplies the unit direction by this.
            /// </summary>
            public float MovementSpeed = 7;
        }
        public NMovementSetting MovementSetting = new NMovementSetting();

        [System.Serializable]
        public class NAISetting
        {
        }
        public NAISetting AISetting = new NAISetting();

        public enum eAICommand
        {
            None,
            Wait,
            Construct,
        };

        public enum eAvatarState
        {
            Idle,
            Moving,
            Constructing,
            Disappear,
        };

        /// <summary>
        /// Filled by Construct or a network event; MoveToNearestPlanTile and the Constructing
        /// coroutine read it without a null check.
        /// </summary>
        private DcPlanTileGroup _targetPlanTileGroup;
        private DcPlanTile _targetPlanTile;

        public void Awake()
        {
            _animator = this.GetComponent<Animator>();
        }
        public void OnEnable()
        {
            // If the state is already Idle, ChangeState returns early, so no coroutine starts and
            // nothing is sent.
            this.ChangeCommand(eAICommand.Wait);
        }

        public virtual void FixedUpdate()
        {
            controllerUpdate();
        }

        public virtual void ChangeCommand(eAICommand command)
        {
            _command = command;
            // Construct starts in Moving; None records the command but leaves the state alone.
            switch (_command)
            {
                case eAICommand.Wait:
                    this.ChangeState(eAvatarState.Idle);
                    break;
                case eAICommand.Construct:
                    this.ChangeState(eAvatarState.Moving);
                    break;
            }
        }
        internal void Construct(DcPlanTileGroup targetPlanTileGroup)
        {
            if(null == targetPlanTileGroup)
            {
                return;
            }
            _targetPlanTileGroup = targetPlanTileGroup;
            // Targets the tile nearest the current position and a random point on it as the walk
            // destination.
            _targetPlanTile = targetPlanTileGroup.FindNearestPlanTile(this.Position);
            _moveTarget = _targetPlanTile.GetRandomPosition();

            this.ChangeCommand(eAICommand.Construct);
        }
        internal void MoveToNearestPlanTile()
        {
            // Only the authority copy retargets; proxies wait for the state it sends.
            if (false == this.HasNetAuthority)
            {
                return;
            }

            _targetPlanTile = _targetPlanTileGroup.FindNearestPlanTile(this.Position);
            // When no tile is left in the group, the character removes itself through Disappear.
            if (null == _targetPlanTile)
            {
                this.ChangeState(eAvatarState.Disappear);
            }
            else
            {
                _moveTarget = _targetPlanTile.GetRandomPosition();
                this.ChangeState(eAvatarState.Moving);
            }
        }

        public virtual void ChangeState(eAvatarState s, bool force = false)
        {
            // Without force, re-entering the current state is ignored so the running coroutine is
            // not restarted; network updates pass force to restart it anyway.
            if (false == force)
            {
                if (_avatarState == s)
                {
                    return;
                }
            }

            // Stopping everything first leaves one state coroutine at a time; when a state
            // coroutine calls ChangeState itself, it is not resumed after its next yield.
            this.StopAllCoroutines();
            _avatarState = s;

            switch (_avatarState)
            {
                case eAvatarState.Idle: StartCoroutine(coroutineState_Idle()); break;
                case eAvatarState.Moving: StartCoroutine(coroutineState_Moving()); break;
                case eAvatarState.Constructing: StartCoroutine(coroutineState_Constructing()); break;
                case eAvatarState.Disappear: StartCoroutine(coroutineState_Disappear()); break;
            }
            // Net-Server 만 처리.
            if (this.HasNetAuthority)
            {
                // Proxies never send, so a state received from the network is not echoed back.
                this.NetSendState();
            }
        }

        protected virtual IEnumerator coroutineState_Idle()
        {
            _animator?.SetBool("Moving", false);
            // Idle only occupies the coroutine slot until another state replaces it.
            while (true)
            {
                yield return null;
            }
        }

        protected virtual IEnumerator coroutineState_Moving()
        {
            _animator?.SetBool("Working", false);
            _animator?.SetBool("Moving", true);

            while (true)
            {
                Vector3 movement;
                // Uses the same arrival test as FixedUpdate; it becomes false once the character
                // is within 0.1 units of _moveTarget.
                bool isMoving = this.CalculateMovementDirection(out movement);
                if (false == isMoving)
                {
                    // After arrival, a Construct command leads to Constructing and any other
                    // command to Idle.
                    if (_command == eAICommand.Construct)
                    {
                        this.ChangeState(eAvatarState.Constructing);
                    }
                    else
                    {
                        this.ChangeState(eAvatarState.Idle);
                    }
                }

                yield return null;
            }
        }
        protected virtual IEnumerator coroutineState_Constructing()
        {
            _animator?.SetBool("Working", true);
            _animator?.SetBool("Moving", false);
            // 그 사이 Tile 정보가 변경되어있을 수도 있다.-
            if (false == _targetPlanTileGroup.IsVilidPlanTile(_targetPlanTile))
            {
                this.MoveToNearestPlanTile();
                yield break;
            }

            this.ForwardDirection = JUtil.MakeDirectionXZ(Position, _targetPlanTile.Position);
            while (true)
            {
                if (false == _targetPlanTileGroup.IsVilidPlanTile(_targetPlanTile))
                {
                    this.MoveToNearestPlanTile();
                    yield break;
                }
                // Progress is 0.1 per second of frame time; ConstructTile reports when the tile is
                // finished.
                bool is_done = _targetPlanTile.ConstructTile(0.1f * Time.deltaTime, true);
                if (is_done)
                {
                    // After a finished tile the character retargets to the nearest remaining tile,
                    // or disappears when none is left (authority copy only).
                    this.MoveToNearestPlanTile();
                    yield break;
                }
                yield return null;
            }
        }

        protected virtual IEnumerator coroutineState_Disappear()
        {
            // 사라지자~.
            FieldUnitManager.RemoveFieldUnit(this);
            // RemoveFieldUnit destroys this GameObject, which ends the coroutine.
            yield return null;
        }

        Vector3 _lastVelocity = Vector3.zero;

        void controllerUpdate()
        {

            Vector3 velocity = Vector3.zero;

            Vector3 movement;
            bool isMoving = CalculateMovementDirection(out movement);
            // movement is a unit XZ vector or zero, so velocity is MovementSpeed toward the
            // target; e.g. 7 × a 0.02 s step = 0.14 units per step.
            velocity += movement * MovementSetting.MovementSpeed;


            if (isMoving)
            {
                // Turns a fraction of fixedDeltaTime × 5 of the remaining angle per step, e.g. 0.1
                // at a 0.02 s step, so facing eases toward the direction of travel.
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation,
                    Quaternion.LookRotation(movement), Time.fixedDeltaTime * 5);
            }

            Position += velocity * Time.fixedDeltaTime;
            _lastVelocity = velocity;
        }

        public Vector3 GetVelocity()
        {
            return _lastVelocity;
        }
        public Vector3 GetMovementVelocity()
        {
            return _lastVelocity;
        }
        public virtual bool CalculateMovementDirection(out Vector3 movement)
        {
            movement = Vector3.zero;

            Vector3 p = Position + _lastVelocity * MovementSetting.MovementSpeed;
            // Arrival threshold is 0.1 units.
            bool is_arrived = Vector3.Distance(Position, _moveTarget) < 0.1f;
            if (_avatarState == eAvatarState.Moving && false == is_arrived)
            {
                // Flattened to XZ and normalized, so the speed does not depend on the distance
                // left.
                movement = (_moveTarget - transform.position);
                movement.y = 0;
                movement.Normalize();
                return true;
            }
            return false;
        }
        #region -------- Net ---------
        public virtual void OnNetEvent_ChangeState(eAvatarState state, long targetPlanTileGroupId, Vector3 targetPos)
        {
            // The authority copy is the source of state and ignores incoming changes.
            if (this.HasNetAuthority)
            {
                // 권한이 있다면 Change를 하지 않는다.
                return;
            }
            // Group ID 0 means no group, matching what NetSendState sends; in that case the
            // current group and tile stay as they were.
            if (targetPlanTileGroupId != 0)
            {
                _targetPlanTileGroup = Background.FindPlanTileGroup(targetPlanTileGroupId);
                if (null == _targetPlanTileGroup)
                {
                    // An unknown group drops the whole update, leaving the state and target
                    // unchanged.
                    return;
                }
                _targetPlanTile = _targetPlanTileGroup.FindNearestPlanTile(targetPos);
            }
            _moveTarget = targetPos;
            // Force restarts the state coroutine even if the state is the same, so the new target
            // takes effect.
            this.ChangeState(state, true);
        }

        public virtual void NetSendState()
        {
            // 0 stands for no group, which OnNetEvent_ChangeState checks for.
            var tilegroupid = (_targetPlanTileGroup != null) ? _targetPlanTileGroup.PlanTileGroupId : 0;

            // Payload order is unit ID, state as int, group ID, then move target; the receiver
            // must read the fields in this order.
            JNetMessage msg = JNetMessage.MakeSimple("C2Noti_CharacterState",
                this.FieldUnitID, (int)_avatarState, tilegroupid, _moveTarget);

            // A client sends to the server, and the server relays the message to the room's other
            // peers, excluding ServerUser's peer.
            if (JEngineBase.IsNetClient)
            {
                // Net-Client 입장이라는 것인데..
                DcClientInstance.ClientRoot.NetSendMessage(msg);
            }
            else
            {
                // Net-Server 입장이라면 다른 클라로 뿌려서 보내야 한다. 발원지를 제외하고..
                ServerGameRoom.BroadcastNetMessage(msg.Except(ServerUser.NetPeer));
            }
        }

        #endregion --------Net ----------
    }
}
