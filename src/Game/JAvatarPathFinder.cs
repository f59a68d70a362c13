/*
 * Moves an avatar along a path toward a destination. On a network client, FindPath stores the
 * destination and asks the Seeker for a path asynchronously, keeping the returned path claimed and
 * skipping leading waypoints. Elsewhere it uses a single waypoint at the destination. Move or
 * FindNextMovement then call moveImp each frame, which turns toward the waypoint at _currentIndex,
 * advances the index on arrival and reports whether the path is done. ClearPath and CancelPath
 * reset the shared waypoint, index, destination and path state back to Idle.
 */
using System;
using System.Collections.Generic;
using Drawing;
using Pathfinding;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 캐릭터 이동 경로를 구한다.
    /// </summary>
    [RequireComponent(typeof(JAvatar))]
    public class JAvatarPathFinder : JGamePawnComponent
    {
        /// <summary>
        /// Searching runs from a FindPath call that actually starts until its result is set; Found
        /// means waypoints are in place, and Idle follows a clear or cancel.
        /// </summary>
        public enum eState
        {
            Idle,
            Searching,
            Found,
        }

        public class NGizmoSetting
        {
            //Gizmo로 그릴때 사용되는 도형 정보
            public bool DrawGizmos = true;
            public float Height = 2f;
            public float Radius = 0.5f;
            public Color GizmoColor = new Color(1, 0.34509805f, 0.33333334f);
        }

        public bool CurvedPath = false;
        /// <summary>
        /// Divides rotSpeed in moveImp to get the per-frame Slerp fraction.
        /// </summary>
        private const float RotationDampening = 2f;
        protected float lastRepath = float.NegativeInfinity;
        public float repathRate = 0.5f;

        /// <summary>
        /// Reference-counted with Claim and Release: it is held while current and released when
        /// replaced or cleared.
        /// </summary>
        protected Path _currentPath;
        
        protected Vector3 _destination;
        protected eState _state = eState.Idle;
        /// <summary>
        /// Index into _currentWaypoints of the waypoint being moved toward; moveImp advances it,
        /// and it can reach Count once the last waypoint is passed.
        /// </summary>
        protected int _currentIndex;
        protected List<Vector3> _currentWaypoints;

        /// <summary>
        /// Time.time of the last FindPath call that was not skipped, used to throttle repeated
        /// searches.
        /// </summary>
        protected float _repathTimer;
        protected bool waitingForPathCalculation;

        /// <summary>
        /// Looks up the Seeker on every access and adds one if the object has none.
        /// </summary>
        public virtual Seeker PathSeeker => gameObject.GetOrAddComponent<Seeker>();

        public NGizmoSetting GizmoSetting = new NGizmoSetting();

        public virtual Pathfinding.RVO.RVOController RVOController => gameObject.GetOrAddComponent<Pathfinding.RVO.RVOController>();

        public virtual Path CurrentPath => _currentPath;
        /// <summary>
        /// On a network client, a path is valid once the Seeker result exists and is done;
        /// elsewhere the single-waypoint list only needs to be non-empty.
        /// </summary>
        public virtual bool HasValidPath => JEngineBase.IsNetClient ? _currentPath != null && _currentPath.IsDone() : !_currentWaypoints.IsNullOrEmpty();
        /// <summary>
        /// True when there are no waypoints, or when the index has passed the last waypoint of a
        /// valid path. Otherwise arrival means the squared XZ distance to _destination is under
        /// 0.5, about 0.71 units.
        /// </summary>
        public virtual bool IsArrivedPath => _currentWaypoints != null && (!HasValidPath || _currentWaypoints.Count > _currentIndex) ? JUtil.DistanceXZSquare(Position, _destination) < 0.5f : true;
        /// <summary>
        /// Reads without a bounds check, so _currentIndex must be below CurrentWayPointCount;
        /// moveImp reads it only after IsArrivedPath returned false.
        /// </summary>
        public virtual Vector3 NextWaypoint => _currentWaypoints[_currentIndex];

        public virtual int CurrentWayPointCount => _currentWaypoints.Count; 

        public virtual eState State => _state;

        public Vector3 Destination => _destination;

        /// <summary>
        /// Sizes the gizmo capsule from the collider when one is present, and makes sure a
        /// FunnelModifier sits beside the Seeker.
        /// </summary>
        public void Start()
        {   
            CapsuleCollider col = GetComponent<CapsuleCollider>();
            if (null != col)
            {
                GizmoSetting.Height = col.height;
                GizmoSetting.Radius = col.radius;
            }
            gameObject.GetOrAddComponent<FunnelModifier>();
        }

        public virtual void FindPath(Vector3 newDestination, Action<ePathFindingResult> fun_complete = null)
        {
            FindPath(newDestination, false, 0f, fun_complete);
        }
        public virtual void FindPath(Vector3 newDestination, float repathDuration, Action<ePathFindingResult> fun_complete = null)
        {
            FindPath(newDestination, false, repathDuration, fun_complete);
        }
        /// <summary>
        /// The destination is stored before the skip test, so even a skipped call changes what
        /// Destination and IsArrivedPath report.
        /// </summary>
        public virtual void FindPath(Vector3 newDestination, bool forceStart, float repathDuration, Action<ePathFindingResult> fun_complete = null)
        {
            _destination = newDestination;

            // Example: with repathDuration 0.5 and the last search at Time.time 10.0, any call
            // before 10.5 is skipped unless forceStart is set. A repathDuration of 0 never skips
            // on time, but a target within the 0.5 squared XZ distance is still skipped.
            bool isSamePosition = JUtil.DistanceXZSquare(Position, newDestination) < 0.5f;
            bool nowUsePrevPath = Time.time - _repathTimer < repathDuration;

            if (!forceStart && (isSamePosition || nowUsePrevPath))
            {
                fun_complete?.Invoke(ePathFindingResult.SameDestination);
                return;
            }
            else
            {
                // Only searches that actually start reset the throttle timer.
                _repathTimer = Time.time;
            }
            _state = eState.Searching;
            if (JEngineBase.IsNetClient)
            {
                // Cancels any request still pending before starting the new one.
                PathSeeker.CancelCurrentPathRequest(true);

                PathSeeker.StartPath(Position, newDestination, p => {
                    ABPath ABpath = p as ABPath;
                    // The previous path is released before the new one is claimed, keeping at most
                    // one path claimed by this component.
                    if (_currentPath != null)
                        _currentPath.Release(this);
                    _currentPath = ABpath;
                    ABpath.Claim(this);
                    _state = eState.Found;
                    // Found is set first; on error, ClearPath releases the just-claimed path and
                    // resets everything to Idle, and the caller gets Fail.
                    if (ABpath.error)
                    {
                        ClearPath();
                        fun_complete?.Invoke(ePathFindingResult.Fail);
                        return;
                    }
                    _currentPath = ABpath;
                    _currentIndex = 0;
                    _currentWaypoints = _currentPath.vectorPath;
                    // Moves the index past leading waypoints that lie near sample points derived
                    // from the request's start point and the avatar's current position.
                    removeBackstepWaypoints(ABpath);

                    fun_complete?.Invoke(ePathFindingResult.Succeed);
                });
            }
            else
            {
                // Reuses an existing non-empty list or creates a new one; either way it ends up
                // holding only the destination, so the avatar moves straight to it.
                if (_currentWaypoints == null || _currentWaypoints.Count == 0) _currentWaypoints = new List<Vector3>();
                _currentIndex = 0;
                _currentWaypoints.Clear();
                _currentWaypoints.Add(_destination);
                _state = eState.Found;
                fun_complete?.Invoke(ePathFindingResult.Succeed);
            }  
        }

        public virtual void ClearPath()
        {
            // Releases the claimed path and returns to Idle; with _currentWaypoints null,
            // IsArrivedPath then reports true.
            PathSeeker.CancelCurrentPathRequest(true);

            _currentIndex = 0;
            _currentWaypoints = null;
            _destination = Vector3.zero;

            if (_currentPath != null)
            {
                _currentPath.Release(this);
            }
            _currentPath = null;
            _state = eState.Idle;
        }

        /// <summary>
        /// Performs the same reset as ClearPath.
        /// </summary>
        public virtual void CancelPath()
        {
            PathSeeker.CancelCurrentPathRequest(true);

            _currentIndex = 0;
            _currentWaypoints = null;
            _destination = Vector3.zero;

            if (_currentPath != null)
            {
                _currentPath.Release(this);
            }
            _currentPath = null;
            _state = eState.Idle;
        }

        private void removeBackstepWaypoints(ABPath path)
        {
            // 시작 지점가지 거리 측정
            Vector3 s = path.originalStartPoint;
            Vector3 t = transform.position;
            // s takes the avatar's height, so the measured distance ignores any vertical offset.
            s.y = t.y;
            // The number of samples grows with this distance: for example, 1.5 gives samples at j
            // = 0, 0.6 and 1.2.
            float magnitude = (t - s).magnitude;
            _currentIndex = 0;
            _currentWaypoints = path.vectorPath;
            Vector3 p;
            // A 1-unit threshold sets both the 0.6 sample step and the squared radius of the 2D
            // proximity test.
            float re = 1;
            if (re > 0f)
            {
                // 출발지점으로 부터
                for (float j = 0f; j <= magnitude; j += re * 0.6f)
                {
                    // Stepping back first makes the do loop re-test the current waypoint for this
                    // sample before advancing.
                    _currentIndex--;
                    Vector3 c = s + (t - s) * j;
                    Vector2 to2D;
                    // Advances while the waypoint lies within 1 unit of the sample in the RVO 2D
                    // plane, and stops at the last waypoint so the index never leaves the list.
                    do
                    {
                        _currentIndex++;
                        p = _currentWaypoints[_currentIndex];
                        to2D = this.RVOController.To2D(c - p);
                    }
                    while (to2D.sqrMagnitude < re * re && _currentIndex != _currentWaypoints.Count - 1);
                }
            }
        }

        /// <summary>
        /// The frame's displacement divided by deltaTime becomes InputForce, a velocity, and the
        /// new rotation is written back; the method returns true on arrival. Off the network client
        /// the displacement stays zero, so InputForce is zero there.
        /// </summary>
        public virtual bool Move(JAvatarLocomotion avatarLocomotion, float moveSpeed, float moveSpeedRate, float rotSpeed, bool smoothRotation, float deltaTime)
        {
            Vector3 curpos = Position;
            Vector3 outMovement = Vector3.zero;
            Quaternion prevRot = avatarLocomotion.TargetLocalRotation;
            Quaternion nextRot = prevRot;

            
            bool isArrived = moveImp(curpos, prevRot, moveSpeed, rotSpeed, smoothRotation, deltaTime, out outMovement, ref nextRot);

            avatarLocomotion.InputForce = outMovement / deltaTime;
            avatarLocomotion.TargetLocalRotation = nextRot;

            return isArrived;
        }

        /// <summary>
        /// Does the same step as Move but hands the displacement to the caller, and returns true
        /// while still moving, the inverse of moveImp's arrival flag.
        /// </summary>
        public virtual bool FindNextMovement(JAvatarLocomotion avatarLocomotion, float moveSpeed, float moveSpeedRate, float rotSpeed, bool smoothRotation, float deltaTime, out Vector3 movement)
        {
            Vector3 curpos = avatarLocomotion.Position;
            Quaternion curRot = avatarLocomotion.TargetLocalRotation;
            Quaternion nextRot = curRot;
            
            bool ret = moveImp(curpos, curRot, moveSpeed, rotSpeed, smoothRotation, deltaTime, out movement, ref nextRot);

            avatarLocomotion.TargetLocalRotation = nextRot;

            return !ret;
        }

        protected virtual bool moveImp(Vector3 curpos, Quaternion curRot, float moveSpeed, float rotSpeed, bool smoothRotation, float deltaTime, out Vector3 movement, ref Quaternion nextRot)
        {
            movement = Vector3.zero;
            // Nothing is done once arrived, and movement stays zero.
            if (IsArrivedPath)
                return true;

            Vector3 movePos = NextWaypoint;
            Vector3 direction = movePos - curpos;
            direction.y = 0;
            direction.Normalize();
            // A waypoint directly above or below the current XZ position gives no direction, so it
            // is skipped and the next call moves on.
            if (direction == Vector3.zero)
            {
                _currentIndex++;
                return false;
            }

            Quaternion targetRotation = Quaternion.LookRotation(direction);
            if (smoothRotation)
            {
                // Example: rotSpeed 10 and deltaTime 0.02 give t = 0.1, turning a tenth of the
                // remaining angle this frame; Slerp clamps any t above 1 to a full snap.
                float t = rotSpeed / RotationDampening * deltaTime;
                nextRot = Quaternion.Slerp(curRot, targetRotation, t);
            }
            else
            {
                nextRot = targetRotation;
            }
            
            if (JEngineBase.IsNetClient)
            {
                // RVO local avoidance computes this frame's displacement toward the waypoint at
                // moveSpeed, and the caller applies it.
                RVOController.SetTarget(NextWaypoint, moveSpeed, moveSpeed);
                movement = this.RVOController.CalculateMovementDelta(deltaTime);
                var drawnPos = curpos + movement;
                // Arrival at the waypoint is judged on the drawn position with a 0.1 tolerance;
                // advancing the index may finish the path, which IsArrivedPath then reports.
                if (JEntityTransform.IsArriveDestination(curpos, movePos, drawnPos, 0.1f))
                {
                    _currentIndex++;
                    return IsArrivedPath;
                }
                else
                {
                    // Debug arrows are drawn only when both the global debug setting and this
                    // component's gizmo flag are on.
                    if (JGameInstance.ClientInstance.GameClientRoot.GameDebugSetting.DrawGizmo && GizmoSetting.DrawGizmos)
                        drawMovePoint();
                }
            }
            else
            {
                // Here progress comes from EntityTransform.MoveTowards while movement stays zero;
                // a true result from it advances the waypoint index.
                if (EntityTransform.MoveTowards(movePos, moveSpeed * deltaTime, false, 0.1f))
                {
                    _currentIndex++;
                    return IsArrivedPath;
                }
            }

            return false;
        }

        void drawMovePoint()
        {
            // Draws an arrowhead every 1 unit along each segment, starting at its first point: a
            // 2.5-unit segment gets arrows at 0, 1 and 2.
            for (int i = 1; i < _currentWaypoints.Count; i++)
            {
                Vector3 from = _currentWaypoints[i - 1];
                Vector3 dir = _currentWaypoints[i] - from;
                var speed = dir.magnitude;
                dir.Normalize();

                for (float j = 0; j < speed; j++)
                    Draw.Arrowhead(from + dir * j, dir, 0.15f, GizmoSetting.GizmoColor);
                
            }            
        }
    }
}
