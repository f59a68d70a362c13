/*
 * Receives the AnimationEvents that JAnimatorEventStamp places on clips and turns their packed
 * string parameters back into actions for the owning JPawn. Most OnFrame_ methods split their
 * string on the separator the stamping code used ('#', a space or a comma), return early on a
 * wrong field count, and parse numbers with TryParse before spawning an effect, playing a sound,
 * shaking the camera or raising an event through JEventHandler. Awake must run first so that Pawn
 * is set, since several handlers dereference it. PauseMoment freezes playback for a while by
 * setting the Animator speed to zero.
 */
namespace Zensator
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    

    public class JPawnAnimator_bak : JAnimator
    {

        /// <summary>
        /// Hidden in the Inspector and filled by Awake from the same GameObject; it stays null if
        /// that object has no JPawn.
        /// </summary>
        [HideInInspector]
        public JPawn _pawn;
        public virtual JPawn Pawn { get { return _pawn; } }

        protected Dictionary<string, List<JMotionFrameEventInfo>> _frameEvents = new Dictionary<string, List<JMotionFrameEventInfo>>();
        public Dictionary<string, List<JMotionFrameEventInfo>> FrameEvents { get { return _frameEvents; } }

        public override void Awake()
        {
            base.Awake();
            // GetComponent looks only on this object, unlike the base Awake's Animator search,
            // which also covers children.
            _pawn = GetComponent<JPawn>();
        }

        public void RegistMotionFrameEvents(Dictionary<long, JDataInfo_MotionFrameEvent> frame_events)
        {
        }

        protected void UpdateMotionFrameEvents()
        {
        }

        protected virtual void UpdateMotionFrameEvent(JDataInfo_MotionFrameEvent frame_event)
        {
        }

        /// <summary>
        /// Reads settings from the first space-separated token, which holds '#'-separated
        /// name:value pairs with names compared case-insensitively, for example
        /// "ghostcount:3#ghostdelay:0.1".
        /// </summary>
        protected virtual void motion_trail_impl(string data)
        {
            string[] tokens = data.Split(' ');
            if (tokens.Length == 0)
            {
                return;
            }
            
            var _params = tokens[0].Split('#');
            
            float ghostDelay = 0.05f;
            int ghostCount = 0;
            float ghostTime = 1.0f;
            float lifeTime = 0.0f;
            
            foreach (var param in _params)
            {
                var compo = param.Split(':');
                // Pairs without a ':' are skipped, and text after a second ':' is ignored.
                if (compo.Length >= 2)
                {
                    var param_name = compo[0].ToLower();
                    switch (param_name)
                    {
                        case "ghostdelay":
                            // A failed TryParse writes 0, replacing the default.
                            float.TryParse(compo[1], out ghostDelay);
                            break;
                        case "ghostcount":
                            int.TryParse(compo[1], out ghostCount);
                            break;
                        case "ghosttime":
                            float.TryParse(compo[1], out ghostTime);
                            break;
                        case "color1":
                        case "color2":
                        {
                            // Color components are separated by '_' and assigned in r, g, b, a
                            // order through Color's indexer; missing components stay 0, so
                            // "1_0.5_0" gives an alpha of 0.
                            var rgba = compo[1].Split('_');
                            var new_color = new Color();
                            for (int i = 0; i < rgba.Length; ++i)
                            {
                                float value = 0.0f;
                                float.TryParse(rgba[i], out value);
                                new_color[i] = value;
                            }
                            if (compo[0].ToLower() == "color1")
                            {
                                var color1 = new Color(new_color.r, new_color.g, new_color.b, new_color.a);
                            }
                            else
                            {
                                var color2 = new Color(new_color.r, new_color.g, new_color.b, new_color.a);
                            }
                        }
                        break;
                        case "lifetime":
                            float.TryParse(compo[1], out lifeTime);
                            break;
                        case "rimmul":
                            float rimmul = 0.0f;
                            float.TryParse(compo[1], out rimmul);
                            break;
                        case "rimpow":
                            float rimpow = 0.0f;
                            float.TryParse(compo[1], out rimpow);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Logs, then spawns the named effect at this component's Position and Rotation with no
        /// parent argument.
        /// </summary>
        public virtual void OnFrame_Effect(string effect_name)
        {
            JLogger.Write("[OnFrame_Effect]" + effect_name);
            JEffectManager.Instance.SpawnAsync(effect_name, Position, Rotation);
        }

        public virtual void OnFrame_EffectBone(string param)
        {
            // Expects exactly name#socket, as stamped for effects with a _paramOption; any other
            // field count is ignored, so a socket name containing '#' is rejected.
            var tokens = param.Split('#');
            if( 2 != tokens.Length )
                return;
            
            var effect_name = tokens[0];
            var socket_name = tokens[1];
            
            // An unknown socket falls back to this transform, so the effect still appears, at this
            // object's pose; the chosen transform is also passed on as the spawn's fourth
            // argument.
            Transform parent_trans = Pawn.AttachmentController.FindCustomSocket(socket_name);
            if( null == parent_trans ) 
                parent_trans = transform;
            
            JEffectManager.Instance.SpawnAsync(effect_name, parent_trans.position, parent_trans.rotation, parent_trans);
        }

        public virtual void OnFrame_EffectPos(string param)
        {
            var tokens = param.Split('#');
            // Needs all seven fields; unparsable numbers become 0.
            if( 7 != tokens.Length )
                return;
            
            var effect_name = tokens[0];
            Vector3 relativePos = Vector3.zero;
            Vector3 relativeRot = Vector3.zero;
            float.TryParse(tokens[1], out relativePos.x);
            float.TryParse(tokens[2], out relativePos.y); 
            float.TryParse(tokens[3], out relativePos.z); 
            float.TryParse(tokens[4], out relativeRot.x);
            float.TryParse(tokens[5], out relativeRot.y); 
            float.TryParse(tokens[6], out relativeRot.z); 
            
            Vector3 right   = RightDirection;
            Vector3 up      = UpDirection;
            Vector3 forward = ForwardDirection;
            // The offset is applied along this object's right, up and forward axes, so (0,1,2)
            // means one unit up and two ahead of Position whatever the facing.
            var relPos = Position + ((right * relativePos.x) + (up * relativePos.y) + (forward * relativePos.z));
            // The Euler offset is multiplied after the base rotation, so it turns relative to this
            // object's own orientation.
            var relRot = Rotation * Quaternion.Euler(relativeRot);
            JEffectManager.Instance.SpawnAsync(effect_name, relPos, relRot);
        }

        public virtual void OnFrame_Sound(string message)
        {
            // Does nothing when there is no sound manager instance.
            if (JSoundManager.Instance == null)
                return;
            
            var tokens = message.Split(' ');
            // Needs at least four space-separated fields; any extra ones are ignored.
            if (tokens.Length <= 3)
                return;
            
            var sound_name = tokens[0];
            float volume = 0f;
            float.TryParse(tokens[1], out volume);
            float minDistance = 0f;
            float.TryParse(tokens[2], out minDistance);
            float maxDistance = 0f;
            float.TryParse(tokens[3], out maxDistance);

            // The message order is volume, minimum, maximum, but PlayEffectAsync receives minimum,
            // maximum, volume; the sound plays at Pawn.Position.
            JSoundManager.Instance.PlayEffectAsync(
                                    sound_name, 
                                    Pawn.Position, 
                                    minDistance, 
                                    maxDistance, 
                                    volume).WrapErrors();
        }

        public virtual void OnFrame_Camera(int shake_type)
        {
            // Only the local player's camera shakes.
            if (Pawn.IsLocalPlayer == false)
                return;
            
            JCameraController.Current.ShakePosition();
        }

        public virtual void OnFrame_CameraShake(string message)
        {
            if (Pawn.IsLocalPlayer == false)
                return;
            
            var tokens = message.Split(' ');
            if (tokens.Length == 0)
                return;
            
            // The fields are a shake type, then an optional duration, magnitude and fourth value.
            // The defaults 0.1, 1.0 and 1.0 hold only when a field is absent; a field that is
            // present but unparsable becomes 0.
            int shake_type = 0;
            float duration = 0.1f;
            float magnitude = 1.0f;
            float rt = 1.0f;
            
            int.TryParse(tokens[0], out shake_type);
            
            if (tokens.Length > 1)
            {
                float.TryParse(tokens[1], out duration);
                if (tokens.Length > 2)
                {
                    float.TryParse(tokens[2], out magnitude);
                    if (tokens.Length > 3)
                    {
                        float.TryParse(tokens[3], out rt);
                    }
                }
            }
        }
        
        public virtual void OnFrame_CameraZoom(string message)
        {
            if (Pawn.IsLocalPlayer == false)
                return;
            
            var tokens = message.Split(' ');
            if (tokens.Length == 0)
                return;
            
            // Zoom first, then an optional duration; each defaults to 1.0 only when absent.
            float zoom = 1.0f;
            float duration = 1.0f;
            
            float.TryParse(tokens[0], out zoom);
            
            if (tokens.Length > 1)
            {
                float.TryParse(tokens[1], out duration);
            }
        }

        public virtual void OnFrame_CollisionVolume(string message)
        {
            // Matches the five comma-separated fields written by the stamping code; fewer than
            // five are dropped, and extra ones are ignored.
            var tokens = message.Split(',');
            if (tokens.Length < 5)
                return;
            
            var data = new JAttackFrameData();
            
            int.TryParse(tokens[0], out data.CollisionVolumeId);
            float.TryParse(tokens[1], out data.AttackPower);
            // Duration arrives as a whole frame count and goes through FrameToTime into
            // ActiveDuration; the other fields are stored as parsed.
            int duration = 0;
            int.TryParse(tokens[2], out duration);
            float.TryParse(tokens[3], out data.HitDelay);
            float.TryParse(tokens[4], out data.ReactDelay);
            data.ActiveDuration = duration.FrameToTime();
            OnFrame_CollisionVolumeImpl( data );
        }

        public virtual void OnFrame_CollisionVolumeImpl(JAttackFrameData col_data)
        {
            // Overridable point that receives the decoded data; the default implementation logs
            // the id and raises OnAttackCollisionVolume on this GameObject.
            JLogger.Write("OnFrame_CollisionVolumeImpl:" + col_data.CollisionVolumeId);
            JEventHandler.ExecuteEvent(gameObject, "OnAttackCollisionVolume", col_data);
        }

        public virtual void OnFrame_MotionTrail(string data)
        {
            var tokens = data.Split(' ');
            if (tokens.Length == 0)
            {
                return;
            }
            
            // Uses the same name:value format as motion_trail_impl, with the same defaults and the
            // same zeroing on failed parses.
            var _params = tokens[0].Split('#');
            
            float ghostDelay = 0.05f;
            int ghostCount = 0;
            float ghostTime = 1.0f;
            float lifeTime = 0.0f;
            
            foreach (var param in _params)
            {
                var compo = param.Split(':');
                if (compo.Length >= 2)
                {
                    var param_name = compo[0].ToLower();
                    switch (param_name)
                    {
                        case "ghostdelay":
                            float.TryParse(compo[1], out ghostDelay);
                            break;
                        case "ghostcount":
                            int.TryParse(compo[1], out ghostCount);
                            break;
                        case "ghosttime":
                            float.TryParse(compo[1], out ghostTime);
                            break;
                        case "color1":
                        case "color2":
                        {
                            var rgba = compo[1].Split('_');
                            var new_color = new Color();
                            for (int i = 0; i < rgba.Length; ++i)
                            {
                                float value = 0.0f;
                                float.TryParse(rgba[i], out value);
                                new_color[i] = value;
                            }
                            if (compo[0].ToLower() == "color1")
                            {
                                var color1 = new Color(new_color.r, new_color.g, new_color.b, new_color.a);
                            }
                            else
                            {
                                var color2 = new Color(new_color.r, new_color.g, new_color.b, new_color.a);
                            }
                        }
                        break;
                        case "lifetime":
                            float.TryParse(compo[1], out lifeTime);
                            break;
                        case "rimmul":
                            float rimmul = 0.0f;
                            float.TryParse(compo[1], out rimmul);
                            break;
                        case "rimpow":
                            float rimpow = 0.0f;
                            float.TryParse(compo[1], out rimpow);
                            break;
                    }
                }
            }
        }

        public virtual void OnFrame_Movement(string sequence_id)
        {
        }

        public virtual void OnFrame_ExecuteEvent(string event_name)
        {
            // Runs only when NetRole compares at or above eNetRole.Authority; the event goes to
            // the pawn's GameObject.
            if (NetRole < eNetRole.Authority)
                return;
            
            JEventHandler.ExecuteEvent(Pawn.gameObject, event_name);
        }

        /// <summary>
        /// Playback resumes at the speed from before the pause (before the first, when pauses overlap).
        /// </summary>
        public void PauseMoment(float duration)
        {
            // Saving only a non-zero speed keeps an overlapping call from storing 0, which would
            // leave playback frozen after the restore.
            if (_unityAnimator.speed != 0f)
                _speedBeforePause = _unityAnimator.speed;
            _unityAnimator.speed = 0f;

            // Each call queues its own restore through DelayRun, so the first restore to run
            // resumes playback even if a later, longer pause is still pending.
            DelayRun(duration, () => { _unityAnimator.speed = _speedBeforePause; });
        }
        /// <summary>
        /// Stays 1.0 until a pause saves a non-zero speed, so pausing an Animator that is already
        /// at speed 0 resumes it at 1.0.
        /// </summary>
        protected float _speedBeforePause = 1.0f;

        /// <summary>
        /// Filled by OnFrame_CollisionVolume and passed to OnFrame_CollisionVolumeImpl;
        /// ActiveDuration holds the FrameToTime result of the frame count.
        /// </summary>
        public class JAttackFrameData
        {
            public int CollisionVolumeId;
            public float ActiveDuration;
            public float AttackPower;
            public float HitDelay;
            public float ReactDelay;
        }
    }
}
