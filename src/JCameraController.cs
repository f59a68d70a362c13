/*
 * Follows a character with a Unity camera and layers procedural positional shakes on top of it.
 * Awake resolves the camera and the character, falling back to the object tagged Player. Start
 * then re-runs InitializeCharacter, which picks the anchor (a humanoid bone, an assigned transform
 * or the character's own transform) and keeps the component enabled only while a character is set.
 * Each Shake coroutine writes its offset into a shared set of RefVector3 holders, and
 * getCurrentShakePosition sums them and returns only the change since its previous call.
 * LateUpdate does nothing in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator {
  public class JCameraController : JEntity {
    /// <summary>
    /// Points at whichever controller most recently ran Awake, OnEnable or SetActive(true).
    /// </summary>
    public static JCameraController Current;
    [SerializeField]
    protected Camera _unityCamera;
    [SerializeField]
    protected GameObject _character;
    [SerializeField]
    protected Transform _anchor;
    [SerializeField]
    protected bool _autoAnchor;
    /// <summary>
    /// A reference wrapper, so a running Shake coroutine can keep updating the same holder that
    /// sits in _shake_vectors; the set compares these by reference.
    /// </summary>
    protected class RefVector3 {
      public Vector3 _value = Vector3.zero;
    }

    [SerializeField]
    protected bool _canZoom = true;
    [SerializeField]
    protected string _zoomState = "Zoom";
    [SerializeField]
    protected bool _initCharacterOnAwake = true;

    [SerializeField]
    protected HumanBodyBones _autoAnchorBone = HumanBodyBones.Head;
    [SerializeField]
    protected Vector3 _anchorOffset = new Vector3(0, 1.8f, 0f);

    public Camera UnityCamera {
      get {
        return this._unityCamera;
      }
      set {
        this._unityCamera = value;
      }
    }

    /// <summary>
    /// Cached transform of _character, kept in step with it by InitializeCharacter and used as the
    /// fallback anchor.
    /// </summary>
    protected Transform _characterTransform;
    public virtual Transform Anchor {
      get {
        return _anchor;
      }
      // With a character set, InitializeAnchor runs again: if _autoAnchor finds the bone, it
      // replaces the assigned value, and null falls back to the bone or the character transform.
      set {
        _anchor = value;
        if (_character != null) {
          InitializeAnchor();
        }
      }
    }

    public Vector3 AnchorOffset {
      get {
        return _anchorOffset;
      }
      // The OnAnchorOffsetUpdated event is only raised in play mode, so edits made outside play
      // mode change the value silently.
      set {
        _anchorOffset = value;

        if (Application.isPlaying) {
          JEventHandler.ExecuteEvent(gameObject, "OnAnchorOffsetUpdated");
        }
      }
    }

    public bool InitCharacterOnAwake {
      get {
        return _initCharacterOnAwake;
      }
      set {
        _initCharacterOnAwake = value;
      }
    }

    public GameObject Character {
      get {
        return _character;
      }
      // Goes through InitializeCharacter, so assigning a character also enables the component and
      // rebuilds the anchor, and assigning null disables it.
      set {
        InitializeCharacter(value);
      }
    }

    /// <summary>
    /// Position is kept in this field rather than read from the transform.
    /// </summary>
    protected Vector3 _internalPosition;
    public override Vector3 Position {
      get {
        return _internalPosition;
      }
      set {
        _internalPosition = value;
      }
    }

    public override void Awake() {
      base.Awake();
      Current = this;

      if (null == _unityCamera) {
        _unityCamera = GetComponentInChildren<Camera>();
      }

      // When _initCharacterOnAwake is false, any assigned character is dropped, so Start finds
      // none and disables the component.
      if (_initCharacterOnAwake) {
        if (_character == null) {
          Debug.LogWarning("Warning: No character has been assigned to the Camera Controller. It will automatically be assigned to the GameObject with the Player tag.");
          _character = GameObject.FindGameObjectWithTag("Player");
          if (_character == null) {
            Debug.LogError("Error: Unable to find the character with the Player tag. The camera will be disabled.");
            return;
          }
        }
      }
      else {
        _character = null;
      }
    }

    public virtual void Start() {
      if (_character != null) {
        // Clearing first is needed because InitializeCharacter returns early for the same object;
        // it also drops _anchor, so the anchor is always derived again from the character.
        if (_initCharacterOnAwake) {
          GameObject character = _character;
          InitializeCharacter(null);
          InitializeCharacter(character);
        }
      }
      else {
        // With no character the controller switches itself off.
        enabled = false;
      }
    }

    public virtual void OnEnable() {
      Current = this;
    }

    public override void OnDestroy() {
      InitializeCharacter(null);
      base.OnDestroy();
    }

    protected virtual void InitializeCharacter(GameObject character) {
      if (character == _character) {
        return;
      }

      // The assignment sets the component's enabled state from whether a character is given, and
      // the branch reuses that result.
      if (enabled = (character != null)) {
        if (_character != character) {
          // A new character drops the previous anchor so InitializeAnchor derives one from the new
          // character.
          _anchor = null;
        }
        _character = character;
        _characterTransform = _character.transform;
        InitializeAnchor();
      }
      else {
        _character = null;
        _characterTransform = null;
        _anchor = null;
      }
    }

    /// <summary>
    /// Order of preference: the Animator bone named by _autoAnchorBone (only when _autoAnchor is
    /// set), then an anchor already held, then the character's transform.
    /// </summary>
    protected virtual void InitializeAnchor() {
      Transform anchor = null;
      if (_autoAnchor) {
        if ((anchor = _character.GetComponent<Animator>().GetBoneTransform(_autoAnchorBone)) != null) {
          _anchor = anchor;
        }
      }

      if (_anchor == null) {
        _anchor = _characterTransform;
      }
    }

    public void SetActive(bool active, JCameraController prev_camera_ctrl = null) {
      if (active) {
        Current = this;
      }
      else if (prev_camera_ctrl != null && prev_camera_ctrl._unityCamera != _unityCamera && prev_camera_ctrl._unityCamera != null) {
        // On deactivation, the previous controller's camera object is switched off too, unless it
        // is missing or is this controller's own camera.
        prev_camera_ctrl._unityCamera.gameObject.SetActive(false);
      }
      if (_unityCamera != null) {
        _unityCamera.gameObject.SetActive(active);
      }
      gameObject.SetActive(active);
    }

    public virtual void LateUpdate() {
    }


    /// <summary>
    /// Offsets of every running shake; getCurrentShakePosition sums them each call.
    /// </summary>
    protected HashSet<RefVector3> _shake_vectors = new HashSet<RefVector3>();
    /// <summary>
    /// Sum returned by the previous getCurrentShakePosition call, used to turn the summed offset
    /// into a per-call delta.
    /// </summary>
    protected Vector3 _prev_shake_vector = Vector3.zero;
    /// <summary>
    /// Running coroutines keep writing to their holders but no longer count, so the next
    /// getCurrentShakePosition returns the negative of the last sum and takes the accumulated
    /// offset back out.
    /// </summary>
    public virtual void ShakeStop() {
      _shake_vectors.Clear();
    }

    /// <summary>
    /// The default data has RandomAxis set and a zero _axis, so all three axes shake with
    /// independent random frequencies.
    /// </summary>
    public virtual void ShakePosition() {
      StartCoroutine(Shake(new JCameraShakeData()));
    }

    public virtual void ShakePosition(JCameraShakeData camera_shake_info) {
      StartCoroutine(Shake(camera_shake_info));
    }

    public virtual void ShakePosition(float duration) {
      ShakePosition(new JCameraShakeData() { Duration = duration });
    }

    public virtual void ShakePosition(float duration, float strength) {
      ShakePosition(new JCameraShakeData() { Duration = duration, Strength = strength });
    }

    public virtual void ShakePosition(float duration, float strength, float min_speed, float max_speed) {
      ShakePosition(new JCameraShakeData() { Duration = duration, Strength = strength, MinSpeed = min_speed, MaxSpeed = max_speed });
    }

    public virtual void ShakePosition(float duration, float strength, float min_speed, float max_speed, Vector3 axis) {
      ShakePosition(new JCameraShakeData() { Duration = duration, Strength = strength, MinSpeed = min_speed, MaxSpeed = max_speed, _axis = axis });
    }

    public virtual void ShakePosition(float duration, float strength, float min_speed, float max_speed, float pow, Vector3 axis) {
      ShakePosition(new JCameraShakeData() { Duration = duration, Strength = strength, MinSpeed = min_speed, MaxSpeed = max_speed, Pow = pow, _axis = axis });
    }

    /// <summary>
    /// Returns a delta rather than an absolute offset: if the sum goes from (0, 0.02, 0) to (0,
    /// 0.03, 0), the result is (0, 0.01, 0). While no shake runs it returns zero and leaves
    /// _prev_shake_vector unchanged.
    /// </summary>
    protected Vector3 getCurrentShakePosition() {
      if (_running_shake == false) {
        return Vector3.zero;
      }
      Vector3 pos = Vector3.zero;
      foreach (RefVector3 shake_pos in _shake_vectors) {
        pos += shake_pos._value;
      }
      Vector3 result = pos - _prev_shake_vector;
      _prev_shake_vector = pos;
      return result;
    }

    protected bool _running_shake = false;
    /// <summary>
    /// Adds its own holder, waits Delay seconds, then for Duration seconds writes a decaying sine
    /// offset each frame, and finally removes the holder; _running_shake drops only when no other
    /// shake remains.
    /// </summary>
    protected IEnumerator Shake(JCameraShakeData info) {
      float time = 0f;
      Vector3 rand_hz = Vector3.zero;
      Vector3 hz = Vector3.zero;

      RefVector3 CurrentPos = new RefVector3();
      _shake_vectors.Add(CurrentPos);
      _running_shake = true;
      if (info.RandomAxis) {
        for (int i = 0; i < 3; i++) {
          // MinSpeed and MaxSpeed act as cycles per second: a speed of 10 gives 10 × 2π ≈ 62.8
          // radians per second.
          rand_hz[i] = UnityEngine.Random.Range(info.MinSpeed, info.MaxSpeed) * 3.1415927f * 2;
          // On an axis with zero weight the phase direction is flipped at random with even odds.
          if (info._axis[i] == 0 && UnityEngine.Random.Range(0, 2) == 0) {
            rand_hz[i] = -rand_hz[i];
          }
        }
      }
      else {
        // Here the frequency is scaled by _axis, so a zero component gives a frequency of zero,
        // and sin(0) keeps that axis still.
        rand_hz = info._axis * UnityEngine.Random.Range(info.MinSpeed, info.MaxSpeed) * 3.1415927f * 2;
      }

      while (info.Delay > time) {
        time += Time.deltaTime;
        yield return null;
      }
      time = 0f;
      while (info.Duration > time) {
        time += Time.deltaTime;
        for (int i = 0; i < 3; i++) {
          hz[i] += rand_hz[i] * Time.deltaTime;
          // The amplitude fades as ((Duration - time) / Duration)^Pow; with the defaults Duration
          // 0.3, Pow 3 and Strength 0.05, at time 0.15 it is 0.05 × 0.5³ = 0.00625.
          float value = Mathf.Sin(hz[i]) * info.Strength * Mathf.Pow(Mathf.Clamp01((info.Duration - time) / info.Duration), info.Pow);
          // The axis weight adds to a base of one, so a weight of 0 keeps the plain value and a
          // weight of 1 doubles it.
          CurrentPos._value[i] = value + value * info._axis[i];
        }
        yield return null;
      }
      // With a Duration of 0 the loop body never runs, so the holder is added and removed without
      // affecting the result.
      _shake_vectors.Remove(CurrentPos);
      if (_shake_vectors.Count == 0) {
        _running_shake = false;
      }
    }

    public virtual float CalcStrength(float strength, Vector3 begin, Vector3 end, float near, float far) {
      float near2 = near * near;
      float far2 = far * far;
      float len = Vector3.SqrMagnitude(end - begin);
      // Compares squared distances with near² and far², so the value is full strength up to near
      // and zero from far on. Example: near 10, far 20, distance 15 gives (225 - 100) / (400 -
      // 100) ≈ 0.417, so strength × 0.583.
      return strength * (1 - Mathf.Clamp01((len - near2) / (far2 - near2)));
    }
  }

  [System.Serializable]
  public class JCameraShakeData {
    /// <summary>
    /// A shallow copy; every field is a value type, so the copy can be changed without touching the
    /// source.
    /// </summary>
    public JCameraShakeData Clone() {
      return (JCameraShakeData)this.MemberwiseClone();
    }

    public float Duration = .3f;
    public float Strength = .05f;
    public float Delay = 0f;
    public float MinSpeed = 10f;
    public float MaxSpeed = 20f;
    public float Pow = 3;
    public bool RandomAxis = true;
    public Vector3 _axis;
  }
}
