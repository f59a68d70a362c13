/*
 * Moves an entity along paths found by an A* Pathfinding Project Seeker, steering through an
 * RVOController. FindPath requests a path asynchronously. OnPathComplete stores the result, skips
 * leading waypoints that lie behind the agent, and raises OnPath_Completed along with the caller's
 * callback. Every Update, UpdatePathMovement ramps the speed, asks the controller for a movement
 * delta toward the current waypoint, advances the waypoint on arrival and turns the agent toward
 * its motion. PauseMovement and ResumeMovement only flip the sign of the acceleration, so stopping
 * and restarting are gradual.
 */
using Pathfinding;
using Pathfinding.RVO;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator {
  [RequireComponent(typeof(Seeker))]
  [RequireComponent(typeof(RVOController))]
  public class JPathFinder : JEntity {
    float _move_speed;
    private float _max_move_speed = 40f;
    private float _max_acceleration = 10f;
    float _acceleration;
    public bool _infront_start_position = true;

    [HideInInspector]
    public Vector3 _path_destination = new Vector3(1000, 1000, 1000);
    public Seeker _navmesh_seeker;
    public Path _path;
    public RVOController _controller;
    int _current_waypoint;
    System.Action<Path> _onPathComplete;

    public float MaxMoveSpeed {
      get { return _max_move_speed; }
      set { _max_move_speed = value; }
    }
    public bool ValidPath {
      get { return _path != null; }
    }
    public bool IsArrivedMoveTarget {
      // Becomes true once the waypoint index has passed the last point, and stays true until a new
      // path arrives.
      get { return _path != null && _current_waypoint >= _path.vectorPath.Count; }
    }
    public List<Vector3> PathPoints {
      get {
        if (_path == null) return new List<Vector3>();
        // Returns the path's own list, not a copy.
        return _path.vectorPath;
      }
    }

    public virtual Vector3 Direction {
      get {
        return transform.forward;
      }
      set {
        transform.rotation = Quaternion.LookRotation(value);
      }
    }

    public override void Awake() {
      base.Awake();
      navAgent_initialize();
    }

    public void Update() {
      UpdatePathMovement();
    }

    void navAgent_initialize() {
      _navmesh_seeker = GetComponent<Seeker>();
      if (null == _navmesh_seeker) {
        _navmesh_seeker = gameObject.AddComponent<Seeker>();
      }

      _controller = GetComponent<RVOController>();
    }

    /// <summary>
    /// The callback is kept until the next FindPath and is invoked by every later OnPathComplete,
    /// including the one that follows CancelPath. The current speed is not reset, only the
    /// acceleration.
    /// </summary>
    public void FindPath(Vector3 target_pos, Action<Path> onPathComplete = null) {
      _path_destination = target_pos;
      _navmesh_seeker.StartPath(Position, target_pos, OnPathComplete);        
      _onPathComplete = onPathComplete;
      _acceleration = _max_acceleration;
    }

    public void CancelPath() {
      if (_path == null) return;
      _path = null;
      // The zero-length request still reaches OnPathComplete, which stores it in _path and raises
      // OnPath_Completed and the stored callback again.
      _navmesh_seeker.StartPath(Position, Position, OnPathComplete);
    }

    public void OnPathComplete(Path p) {
      // A failed path clears _path, so UpdatePathMovement stops moving the agent, and the event
      // carries false.
      if (p.error) {
        _path = null;
        JEventHandler.ExecuteEvent(gameObject, "OnPath_Completed", false);
        _onPathComplete?.Invoke(p);
        return;
      }

      _path = p;
      _current_waypoint = 0;

      if (_infront_start_position) {
        _current_waypoint = 0;
        // Skips up to the first five waypoints that are not in front of the agent, so it does not
        // turn back towards points behind it; the last waypoint (the destination) is never skipped.
        while (_current_waypoint < 5) {
          if (_current_waypoint >= _path.vectorPath.Count - 1 || JUtil.InFront(transform, _path.vectorPath[_current_waypoint]))
            break;
          ++_current_waypoint;
        }
      }

      JEventHandler.ExecuteEvent(gameObject, "OnPath_Completed", true);
      _onPathComplete?.Invoke(p);
    }

    public void UpdatePathMovement() {
      if (_path == null) return;
      if (_current_waypoint >= _path.vectorPath.Count) return;

      Vector3 target = _path.vectorPath[_current_waypoint];
      // The speed integrates the acceleration each frame: at 10 units/s² it goes from 0 to the
      // default cap of 40 in 4 seconds, and a negative acceleration brings it down to 0.
      _move_speed += Time.deltaTime * _acceleration;
      _move_speed = Mathf.Clamp(_move_speed, 0, _max_move_speed);

      // Once a pause has brought the speed to 0, the agent stops here without asking the
      // controller for movement.
      if (_move_speed <= 0)
        return;

      // The controller's speed limit is twice the cap.
      _controller.SetTarget(target, _move_speed, _max_move_speed * 2f);
      Vector3 movementDelta = _controller.CalculateMovementDelta(transform.position, Time.deltaTime);
      // The delta is computed from the world position but applied to the local position.
      var move_position = transform.localPosition + movementDelta;
      var _movement_plane = _controller.movementPlane;
      
      // Reaching the target only advances the index. OnPath_Arrived fires once, when the index
      // passes the final waypoint, and no turn happens that frame.
      if (JEntityTransform.IsArriveDestination(target, Position, move_position, 10f)) {
        _current_waypoint++;
        if (_current_waypoint >= _path.vectorPath.Count) {
          JEventHandler.ExecuteEvent(gameObject, "OnPath_Arrived");
        }
      }
      else if (movementDelta.magnitude / Time.deltaTime > 0.01f) {
        // Rotate towards the direction we are moving in
        Quaternion rot_before = this.transform.rotation;
        // The up vector is the controller plane's normal, obtained by mapping the 2D origin at
        // height 1 into 3D.
        Quaternion rot_after = Quaternion.LookRotation(movementDelta, _controller.To3D(Vector2.zero, 1f));
        if (_movement_plane == MovementPlane.XY)
          rot_after = rot_after * Quaternion.Euler(-90, 180, 0);
        // Each frame closes a fraction of Time.deltaTime × 5 of the remaining angle, about 8% per
        // frame at 60 frames per second.
        transform.rotation = Quaternion.Slerp(rot_before, rot_after, Time.deltaTime * 5f);
      }
      transform.localPosition = move_position;
    }

    public void PauseMovement() {
      _acceleration = -_max_acceleration;
    }

    public void ResumeMovement() {
      _acceleration = _max_acceleration;
    }
  }
}
