/*
 * Wraps a Unity Animator found on this object or its children, adds frame-based bookkeeping, and
 * provides a static helper that stamps AnimationEvents onto controller clips. JAnimator looks up
 * the Animator in Awake, so Awake must run before most other members, because they dereference
 * _unityAnimator. Most members forward unchanged. ChangeAnimation picks a clip by name, records
 * its frame rate, length and frame count, and starts a fixed-time crossfade. JAnimatorEventStamp
 * turns per-clip frame event data into AnimationEvents whose function names and packed string
 * parameters are decoded by methods of those names on the receiving GameObject, so both sides must
 * agree on each separator and field order. Each clip name is stamped only once for the whole
 * process.
 */
namespace Zensator
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// In this class the frame fields _frameRate, _length, _frameCount and _currentFrame are
    /// written only by ChangeAnimation; AnimationEnd compares _currentFrame against _frameCount.
    /// </summary>
    public class JAnimator : JEntityComponent
    {
        /// <summary>
        /// Null until Awake runs, and also null if no Animator exists on this object or its
        /// children; the wrappers below dereference it without a check.
        /// </summary>
        protected Animator _unityAnimator;

        protected float _currentLength;
        protected float _frameRate;//frame per second
        /// <summary>
        /// Length in seconds of the matched clip, or of layer 0's current state when no clip name
        /// matched; multiplied by _frameRate and truncated to give _frameCount.
        /// </summary>
        protected float _length;
        protected int _frameCount;
        /// <summary>
        /// Kept as a float; CurrentFrame truncates it toward zero, so 12.9 reads as 12.
        /// </summary>
        protected float _currentFrame;

        /// <summary>
        /// Cache for GetStateNameHash mapping a state name to its Animator.StringToHash value;
        /// filled lazily and never cleared.
        /// </summary>
        Dictionary<string, int> _stateNamesHash = new Dictionary<string, int>();

        public int CurrentFrame
        {
            get { return (int)_currentFrame; }
            private set { }
        }

        /// <summary>
        /// Backing field for PreFrame; ChangeAnimation resets it to 0 on every call.
        /// </summary>
        public int m_nPreAnimationFrame;
        public int PreFrame
        {
            get { return m_nPreAnimationFrame; }
            set { m_nPreAnimationFrame = value; }
        }

        /// <summary>
        /// True once the frame counter reaches the frame count. With _frameCount 0 (a zero-length
        /// clip, or before any ChangeAnimation) it is true at once, since 0 &lt;= 0.
        /// </summary>
        public bool AnimationEnd
        {
            get { return _frameCount <= _currentFrame; }
        }

        public virtual Animator UnityAnimator { get { return _unityAnimator; } }
        /// <summary>
        /// This query and all the state queries below read layer 0 only.
        /// </summary>
        public virtual AnimatorStateInfo CurrentStateInfo { get { return _unityAnimator.GetCurrentAnimatorStateInfo(0); } }
        /// <summary>
        /// Gives the same value as CurrentStateTime: the normalized position multiplied by the
        /// state length in seconds.
        /// </summary>
        public virtual float CurrentTime { get { return CurrentStateNormalizedTime * CurrentStateLenth; } }
        public virtual int CurrentStateHash { get { return CurrentStateInfo.fullPathHash; } }
        public virtual float CurrentStateLenth { get { return CurrentStateInfo.length; } }
        /// <summary>
        /// Looping states are wrapped to the current cycle, so normalizedTime 2.3 becomes 0.3;
        /// non-looping states return the raw value, which can exceed 1 after the state ends.
        /// </summary>
        public virtual float CurrentStateNormalizedTime { get { return CurrentStateInfo.loop == false ? CurrentStateInfo.normalizedTime : (CurrentStateInfo.normalizedTime % 1); } }
        public virtual float CurrentStateTime { get { return CurrentStateNormalizedTime * CurrentStateLenth; } }
        /// <summary>
        /// Uses the frame rate stored by the last ChangeAnimation, which is 0 before any call.
        /// </summary>
        public virtual float CurrentStateFrame { get { return CurrentStateTime.TimeToFrame(_frameRate); } }
        /// <summary>
        /// Reads the loop flag from CurrentClip rather than from the Animator, and gives false
        /// while no clip has been matched.
        /// </summary>
        public virtual bool CurrentStateLoop { get { return null == CurrentClip ? false : CurrentClip.isLooping; } }

        public virtual AnimatorStateInfo NextStateInfo { get { return _unityAnimator.GetNextAnimatorStateInfo(0); } }
        public virtual int NextStateHash { get { return NextStateInfo.fullPathHash; } }

        /// <summary>
        /// Set only when ChangeAnimation matches a clip; the fallback branch leaves the previously
        /// matched clip in place.
        /// </summary>
        public AnimationClip CurrentClip = null;

        public override void Awake()
        {
            base.Awake();
            // The true argument includes inactive children, so an Animator on a disabled child
            // object is still found.
            _unityAnimator = GetComponentInChildren<Animator>(true);
        }

        /// <summary>
        /// Returns the state a layer is heading toward: the next state while a transition is
        /// running, otherwise the current one.
        /// </summary>
        public AnimatorStateInfo GetAnimatorState(int index = 0)
        {
            // For an out-of-range index, a layerless Animator returns a default AnimatorStateInfo;
            // otherwise the call retries with layer 0. For example, index 3 with 2 layers reads
            // layer 0.
            if (_unityAnimator.layerCount <= index)
            {
                Debug.Log("index is over layer count");
                if (_unityAnimator.layerCount == 0)
                    return new AnimatorStateInfo();
                return GetAnimatorState(0);
            }

            var next = _unityAnimator.GetNextAnimatorStateInfo(index);
            // A fullPathHash of 0 from GetNextAnimatorStateInfo means no transition is in progress
            // on that layer.
            if (next.fullPathHash == 0)
                return _unityAnimator.GetCurrentAnimatorStateInfo(index);
            return next;
        }

        public AnimatorStateInfo GetAnimatorState(string layerName)
        {
            // The name is mapped to an index with GetLayerIndex, and the index overload's range
            // handling then applies.
            return GetAnimatorState(_unityAnimator.GetLayerIndex(layerName));
        }
        
        public void SetAnimationTime(string name, float normalTime)
        {
            _unityAnimator.SetAnimationTime(name, normalTime);
        }

        /// <summary>
        /// Both SetAnimationTime overloads defer to an Animator helper of the same name; this form
        /// targets whatever GetCurrentAnimationName reports.
        /// </summary>
        public void SetAnimationTime(float normalTime)
        {
            _unityAnimator.SetAnimationTime(GetCurrentAnimationName(), normalTime);
        }

        public string GetCurrentAnimationName()
        {
            return _unityAnimator.GetCurrentAnimationName();
        }
        
        /// <summary>
        /// This getter and the two below return what the Animator helpers of the same names
        /// compute; no state of this class is involved.
        /// </summary>
        public float GetAnimationDuration()
        {
            return _unityAnimator.GetAnimationDuration();
        }
        
        public float GetAnimationTime()
        {
            return _unityAnimator.GetAnimationTime();
        }
        
        public float GetAnimationNormalTime()
        {
            return _unityAnimator.GetAnimationNormalTime();
        }

        /// <summary>
        /// The Play and PlayInFixedTime overloads forward unchanged. They bypass ChangeAnimation,
        /// so the frame rate, length, frame count and CurrentClip keep their previous values.
        /// </summary>
        public virtual void Play(int stateNameHash)
        {
            _unityAnimator.Play(stateNameHash);
        }

        public virtual void Play(string stateName)
        {
            _unityAnimator.Play(stateName);
        }

        public virtual void Play(string stateName, int layer)
        {
            _unityAnimator.Play(stateName, layer);
        }

        public virtual void Play(int stateNameHash, int layer)
        {
            _unityAnimator.Play(stateNameHash, layer);
        }

        public virtual void PlayInFixedTime(string stateName)
        {
            _unityAnimator.PlayInFixedTime(stateName);
        }

        public virtual void PlayInFixedTime(int stateNameHash)
        {
            _unityAnimator.PlayInFixedTime(stateNameHash);
        }

        public virtual void PlayInFixedTime(string stateName, int layer)
        {
            _unityAnimator.PlayInFixedTime(stateName, layer);
        }

        public virtual void PlayInFixedTime(int stateNameHash, int layer)
        {
            _unityAnimator.PlayInFixedTime(stateNameHash, layer);
        }

        /// <summary>
        /// Steps the Animator by deltaTime seconds through Animator.Update; CrossFade(string) uses
        /// the same call with 0.
        /// </summary>
        public virtual void UpdateAnimator(float deltaTime)
        {
            _unityAnimator.Update(deltaTime);
        }

        /// <summary>
        /// The getters are non-virtual while the setters and triggers below are virtual, so
        /// subclasses can intercept parameter writes but not reads.
        /// </summary>
        public int GetInteger(string param_name)
        {
            return _unityAnimator.GetInteger(param_name);
        }

        public float GetFloat(string param_name)
        {
            return _unityAnimator.GetFloat(param_name);
        }

        public bool GetBool(string param_name)
        {
            return _unityAnimator.GetBool(param_name);
        }

        public virtual void SetTrigger(string trigger_name)
        {
            _unityAnimator.SetTrigger(trigger_name);
        }

        public virtual void ResetTrigger(string trigger_name)
        {
            _unityAnimator.ResetTrigger(trigger_name);
        }

        public virtual void SetInteger(string param_name, int value)
        {
            _unityAnimator.SetInteger(param_name, value);
        }

        public virtual void SetFloat(string param_name, float value)
        {
            _unityAnimator.SetFloat(param_name, value);
        }

        public virtual void SetBool(string param_name, bool value)
        {
            _unityAnimator.SetBool(param_name, value);
        }

        /// <summary>
        /// CrossFade takes the transition length as a fraction of the source state's length, while
        /// CrossFadeInFixedTime takes it in seconds; both sets of overloads forward unchanged.
        /// </summary>
        public virtual void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            _unityAnimator.CrossFade(stateName, normalizedTransitionDuration);
        }

        public virtual void CrossFade(int stateHashName, float normalizedTransitionDuration)
        {
            _unityAnimator.CrossFade(stateHashName, normalizedTransitionDuration);
        }

        public virtual void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer)
        {
            _unityAnimator.CrossFade(stateHashName, normalizedTransitionDuration, layer);
        }

        public virtual void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            _unityAnimator.CrossFade(stateName, normalizedTransitionDuration, layer);
        }

        public virtual void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration)
        {
            _unityAnimator.CrossFadeInFixedTime(stateHashName, fixedTransitionDuration);
        }

        public virtual void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration)
        {
            _unityAnimator.CrossFadeInFixedTime(stateName, fixedTransitionDuration);
        }

        public virtual void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer)
        {
            _unityAnimator.CrossFadeInFixedTime(stateName, fixedTransitionDuration, layer);
        }

        public virtual void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer)
        {
            _unityAnimator.CrossFadeInFixedTime(stateHashName, fixedTransitionDuration, layer);
        }

        /// <summary>
        /// Crossfades to a named state over 0.2 seconds and returns layer 0's current state info.
        /// On a disabled Animator nothing is requested, and the current info is returned as it is.
        /// </summary>
        public AnimatorStateInfo CrossFade(string name)
        {
            if (_unityAnimator.enabled == false)
            {
                return _unityAnimator.GetCurrentAnimatorStateInfo(0);;
            }
            
            // Resolves the hash through the cache, so repeated names skip StringToHash.
            var state_name = GetStateNameHash(name);
            CrossFadeInFixedTime(state_name, 0.2f);
            // Update(0f) makes the Animator process the crossfade request now without advancing
            // time, so the info read next is taken after the request is handled rather than before
            // it.
            _unityAnimator.Update(0f);
            return _unityAnimator.GetCurrentAnimatorStateInfo(0);
        }

        /// <summary>
        /// Resets the frame counters, then starts a fixed-time crossfade to statename with a blend
        /// length given in frames. It returns true in both branches.
        /// </summary>
        public bool ChangeAnimation(string statename, int nBlendTime, int layer = 0)
        {
            m_nPreAnimationFrame = 0;
            _currentFrame = 0.0f;
            _currentLength = 0.0f;
            // Clips are matched by substring across all controller clips, and the first match
            // wins: statename "Run" picks a clip named "Run_Fast" if that clip comes before "Run"
            // in the array.
            var foundClip = Array.Find(_unityAnimator.runtimeAnimatorController.animationClips, e => e.name.Contains(statename));

            if (null == foundClip)
            {
                // With no matching clip, the blend frames are converted at an assumed 30 fps, and
                // the length comes from layer 0's current state.
                _frameRate = 30.0f;
                CrossFadeInFixedTime(statename, nBlendTime.FrameToTime(_frameRate), layer);
                
                _length = _unityAnimator.GetCurrentAnimatorStateInfo(0).length;
                // The product is truncated: 1.25 seconds at 30 fps gives 37 frames, from 37.5.
                _frameCount = (int)(_length * _frameRate);
                return true;
            }
            else
            {
                // With a matched clip, the frame rate and length come from the clip itself. For
                // example, a 2-second clip at 24 fps gives 48 frames, and a 6-frame blend is
                // converted at 24 fps.
                _frameRate = foundClip.frameRate;
                _length = foundClip.length;
                _frameCount = (int)(_length * _frameRate);
                CurrentClip = foundClip;

                CrossFadeInFixedTime(statename, nBlendTime.FrameToTime(_frameRate), layer);
            }

            return true;
        }

        /// <summary>
        /// Memoizes Animator.StringToHash per name. Because TryGetValue runs first, Add never sees
        /// a duplicate key; a null name throws from the dictionary.
        /// </summary>
        public int GetStateNameHash(string stateName)
        {
            int stateNameHash;
            if (_stateNamesHash.TryGetValue(stateName, out stateNameHash))
                return stateNameHash;

            stateNameHash = Animator.StringToHash(stateName);
            _stateNamesHash.Add(stateName, stateNameHash);
            return stateNameHash;
        }
    }

    public static class JAnimatorEventStamp
    {
        /// <summary>
        /// Holds the names of clips already processed, shared across all avatars and calls and
        /// never cleared. AddEvent changes the clip itself, which every Animator using that clip
        /// shares, so without this set a second avatar with the same controller would stack
        /// duplicate events.
        /// </summary>
        static HashSet<string> s_usedAnimationClipNames = new HashSet<string>();

        /// <summary>
        /// For each clip of the animator's controller, converts its frame events into
        /// AnimationEvents: the function name selects a handler and the parameters carry packed
        /// fields. avatarName is embedded only in projectile events.
        /// </summary>
        public static void AddAllEvents(string avatarName, Animator animator, Dictionary<string, List<JDataInfo_MotionFrameEvent>> di_allEvents)
        {
            foreach (var clip in animator.runtimeAnimatorController.animationClips)
            {
                var clip_name = clip.name;
                if (s_usedAnimationClipNames.Contains(clip_name))
                    continue;

                // A clip is marked before the dictionary check, so a clip with no entries in this
                // call is also skipped on later calls, even if a later dictionary lists events for
                // it.
                s_usedAnimationClipNames.Add(clip_name);

                if (false == di_allEvents.ContainsKey(clip_name))
                    continue;

                var events_list = di_allEvents[clip_name];
                foreach (var current_event in events_list)
                {
                    // Converts the frame index to seconds at the clip's rate: frame 15 at 30 fps
                    // fires at 0.5 seconds.
                    var eventStartTime = current_event._event_frame / clip.frameRate;
                    
                    switch (current_event._event_type)
                    {
                        // Effect events pick one of three handlers in priority order: a non-empty
                        // _paramOption wins, then a non-zero position. A rotation paired with a
                        // zero position falls through to the plain form, which carries only the
                        // name.
                        case eFrameEventType.Effect:
                            var relative_position = current_event._relative_position;
                            var relative_rotation = current_event._relative_rotation;
                            if (string.IsNullOrEmpty(current_event._paramOption) == false)
                            {
                                // Packed as name#option, which OnFrame_EffectBone splits back into
                                // an effect name and a socket name.
                                JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_EffectBone", 0, 0f, string.Format("{0}#{1}", current_event._effect_name, current_event._paramOption));
                            }
                            else if (relative_position != Vector3.zero)
                            {
                                // Seven '#' fields: the name, position x y z, then rotation x y z.
                                // An offset of (0,1,2) with rotation (0,90,0) becomes
                                // "fx#0#1#2#0#90#0".
                                JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_EffectPos", 0, 0f, string.Format("{0}#{1}#{2}#{3}#{4}#{5}#{6}", current_event._effect_name, 
                                 relative_position.x, relative_position.y, relative_position.z, relative_rotation.x, relative_rotation.y, relative_rotation.z));
                            }
                            else
                            {
                                JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_Effect", 0, 0f, current_event._effect_name);
                            }
                            break;
                        case eFrameEventType.Projectile:
                            // Packs the avatar name, animation name and frame, separated by '#'.
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_Projectile", 0, 0f, string.Format("{0}#{1}#{2}",
                                avatarName, current_event._anim_name, current_event._event_frame));
                            break;
                        case eFrameEventType.Sound:
                            // Space-separated name, volume, minimum and maximum distance, the same
                            // order OnFrame_Sound reads them back in; a name that contains a space
                            // would shift every later field.
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_Sound", 0, 0f, string.Format("{0} {1} {2} {3}", 
                                current_event._sound_name, current_event._sound_volume, current_event._min_distance, current_event._max_distance));
                            break;
                        case eFrameEventType.Camera:
                            // The shake type travels in intParameter, with an empty string
                            // parameter.
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_Camera", current_event._camera_shake_type, 0f, "");
                            break;
                        case eFrameEventType.Collision:
                            // Collision events are stamped only when _collision_volume_use is set.
                            // The five comma-separated fields are id, power, duration in frames,
                            // hit delay and react delay.
                            if (current_event._collision_volume_use)
                            {
                                JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_CollisionVolume", 0, 0f, string.Format("{0},{1},{2},{3},{4}",
                                    current_event._collision_id, current_event._collision_power, current_event._collisionDuration,
                                     current_event._collisionHitDelay, current_event._collisionReactDelay));
                            }
                            break;
                        case eFrameEventType.Movement:
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_Movement", 0, 0f, current_event._movement_sequence);
                            break;
                        case eFrameEventType.LookAtTarget:
                            // The maximum angle and a 1 or 0 flag for LookAtSmooth, separated by
                            // '#'.
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_LookAtTarget", 0, 0f, string.Format("{0}#{1}", current_event.MaxLookAtAngle, current_event.LookAtSmooth ? 1 : 0));
                            break;
                        case eFrameEventType.MotionTrail:
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_MotionTrail", 0, 0f, current_event._motion_trail_data);
                            break;
                        case eFrameEventType.ExecuteEvent:
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "OnFrame_ExecuteEvent", 0, 0f, current_event._event_name);
                            break;
                        case eFrameEventType.ItemUseStart:
                            // Both item events call a function named ExecuteEvent and pass the
                            // event name as the string parameter.
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "ExecuteEvent", 0, 0f, "OnAnimatorItemUse");
                            break;
                        case eFrameEventType.ItemUseEnd:
                            JAnimatorEventStamp.AddAnimationEvent(clip, eventStartTime, "ExecuteEvent", 0, 0f, "OnAnimatorItemUseComplete");
                            break;
                    }
                }
            }
        }

        public static void AddAllAnimatorFrameEvents(GameObject go, Dictionary<string, List<JDataInfo_MotionFrameEvent>> di_events)
        {
            // Does nothing when the Animator lookup yields null or when no event table is given;
            // otherwise the object's name becomes avatarName.
            var animator = go.GetCachedComponent<Animator>();
            if (animator != null && di_events != null)
                AddAllEvents(go.name, animator, di_events);
        }

        public static void AddAnimationEvent(AnimationClip animClip, float eventStartTime, string funcName, int paramInt, float paramFloat, string paramString)
        {
            // Builds one AnimationEvent and appends it to the clip. RequireReceiver makes Unity
            // log an error when the event fires on an object that has no matching method.
            AnimationEvent eventFunc = new AnimationEvent();
            eventFunc.time = eventStartTime;
            eventFunc.functionName = funcName;
            eventFunc.intParameter = paramInt;
            eventFunc.floatParameter = paramFloat;
            eventFunc.stringParameter = paramString;
            eventFunc.messageOptions = SendMessageOptions.RequireReceiver;

            animClip.AddEvent(eventFunc);
        }
    }
}
