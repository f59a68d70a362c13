using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace Zensator {
  /// <summary>
  /// Turns left-button input into touch events. Frames with the pointer over UI are skipped
  /// entirely.
  /// </summary>
  public class JInputSystem : MonoBehaviour {
    public static JInputSystem Instance;

    Vector3 _mousePosition;
    public Vector3 MousePosition {
      get {
        return _mousePosition;
      }
    }

    Vector3 _mouseMovement;
    public Vector3 MouseMovement {
      get { return _mouseMovement; }
    }

    Vector3 _mouseDownPosition;
    Vector3 _prevMouseDownPosition;

    public bool IsActive {
      get {
        return gameObject.activeSelf && enabled;
      }
    }

    public bool IsMouseMoved {
      get { return !(MouseMovement.magnitude == 0); }
    }

    public bool IsPointerOverUI {
      get { return IsPointerOverUIObject(_mousePosition); }
    }

    public float MouseScroll {
      get {
        if (!IsActive) {
          return 0f;
        }
        return Input.mouseScrollDelta.y;
      }
    }

    public void Awake() {
      Instance = this;
    }

    public void Update() {
      _mousePosition = Input.mousePosition;
      checkTouchEvents();
    }

    void checkTouchEvents() {
      // Over UI nothing is updated, so MouseMovement keeps its previous value.
      if (IsPointerOverUIObject(_mousePosition)) {
        return;
      }

      if (Input.GetMouseButtonDown(0)) {
        _mouseDownPosition = _prevMouseDownPosition = _mousePosition;
        JEventHandler.ExecuteEvent(JEvents.OnTouchDown);
      }

      _mouseMovement = Vector2.zero;
      // Movement is the pointer's change since the last tracked frame, tracked whether or not the
      // button is held.
      _mouseMovement = _mousePosition - _prevMouseDownPosition;
      _prevMouseDownPosition = _mousePosition;

      if (Input.GetMouseButton(0) && _mouseMovement.magnitude > 0) {
        JEventHandler.ExecuteEvent(JEvents.OnTouchDrag);
      }

      if (Input.GetMouseButtonUp(0)) {
        JEventHandler.ExecuteEvent(JEvents.OnTouchUp);
        // A click needs the release position to equal the press position exactly.
        if (_mousePosition == _mouseDownPosition) {
          JEventHandler.ExecuteEvent(JEvents.OnTouchClick);
        }
      }
    }

    /// <summary>
    /// Any hit from any raycaster of the current EventSystem counts as being over UI.
    /// </summary>
    public bool IsPointerOverUIObject(Vector2 touchPos) {
      PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
      eventDataCurrentPosition.position = touchPos;      
      List<RaycastResult> results = new List<RaycastResult>();
      EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
      return results.Count > 0;
    }
  }
}
