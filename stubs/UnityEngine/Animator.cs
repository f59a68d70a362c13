// Stand-in for UnityEngine's Animator and animation assets (the engine is not available here): there are no animation
// assets, so an Animator runs a blank controller (no clips; every state is empty and lasts 1 second) and keeps real
// parameters and the current state's time. Bones are not known (no avatar), so GetBoneTransform returns null.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0,
        LeftUpperLeg = 1,
        RightUpperLeg = 2,
        LeftLowerLeg = 3,
        RightLowerLeg = 4,
        LeftFoot = 5,
        RightFoot = 6,
        Spine = 7,
        Chest = 8,
        Neck = 9,
        Head = 10,
        LeftShoulder = 11,
        RightShoulder = 12,
        LeftUpperArm = 13,
        RightUpperArm = 14,
        LeftLowerArm = 15,
        RightLowerArm = 16,
        LeftHand = 17,
        RightHand = 18
    }

    public enum AvatarTarget
    {
        Root = 0,
        Body = 1,
        LeftFoot = 2,
        RightFoot = 3,
        LeftHand = 4,
        RightHand = 5
    }

    /// <summary>How much of the target position (per axis) and rotation MatchTarget should match.</summary>
    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }

        public Vector3 positionXYZWeight { get; set; }
        public float rotationWeight { get; set; }
    }

    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
        public SendMessageOptions messageOptions;
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

        public float frameRate { get; set; } = 60f;
        public float length { get; set; }
        public bool isLooping { get; set; }

        public void AddEvent(AnimationEvent evt) => m_events.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath;
        internal int m_Name;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal bool m_Loop;

        public int fullPathHash => m_FullPath;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public bool loop => m_Loop;

        /// <summary>Whether the state is the one named (short name or "Layer.Name" path).</summary>
        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_Name || hash == m_FullPath;
        }
    }

    public sealed class Animator : Behaviour
    {
        static readonly List<Animator> s_animators = new List<Animator>();

        readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        // The blank controller's default state, current from the start as in the engine: empty, so it lasts 1 second.
        AnimatorStateInfo m_current = new AnimatorStateInfo { m_Length = 1f };
        AnimatorStateInfo? m_pending;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController { name = "Blank" };
        public float speed { get; set; } = 1f;
        public int layerCount => runtimeAnimatorController != null ? 1 : 0;

        public int GetLayerIndex(string layerName) => layerCount > 0 && layerName == "Base Layer" ? 0 : -1;

        /// <summary>CRC-32 of the name, as the engine hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return (int)~crc;
        }

        internal override void SyncState()
        {
            if (m_gameObject != null && !m_gameObject.m_isAsset && !s_animators.Contains(this))
                s_animators.Add(this);
        }

        internal override void NotifyDestroy() => s_animators.Remove(this);

        /// <summary>The engine advances every active animator once a frame between Update and LateUpdate.</summary>
        internal static void UpdateAll(float deltaTime)
        {
            foreach (var a in s_animators.ToArray())
                if (a.IsAlive && a.isActiveAndEnabled) a.Update(deltaTime);
        }

        internal static void ResetAll() => s_animators.Clear();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => layerIndex == 0 ? m_current : default;

        /// <summary>Transitions finish on the update that starts them, so there is never a next state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        public Transform GetBoneTransform(HumanBodyBones humanBoneId) => null;

        /// <summary>Whether the rig is humanoid; with no avatar, it is not.</summary>
        public bool isHuman => false;

        /// <summary>Transitions finish on the update that starts them, so the animator is never between states.</summary>
        public bool IsInTransition(int layerIndex) => false;

        /// <summary>
        /// Would move the character so that the body part reaches the target over the clip's time window; with no
        /// clips and no avatar there is no body part or root motion to adjust, so nothing moves.
        /// </summary>
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime = 1f)
        {
        }

        // ---- states ----

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime, stateName);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(stateNameHash, layer, normalizedTime, null);
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, fixedTime, stateName);
        public void PlayInFixedTime(int stateNameHash, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(stateNameHash, layer, fixedTime, null);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTimeOffset, stateName);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateHashName, layer, normalizedTimeOffset, null);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(StringToHash(stateName), layer, fixedTimeOffset, stateName);
        public void CrossFadeInFixedTime(int stateHashName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) => Play(stateHashName, layer, fixedTimeOffset, null);

        /// <summary>Queues the state; like the engine, it becomes current on the next animator update.</summary>
        void Play(int hash, int layer, float time, string stateName)
        {
            if (runtimeAnimatorController == null)
            {
                Debug.LogWarning("Animator is not playing an AnimatorController");
                return;
            }
            if (layer > 0) return;
            m_pending = new AnimatorStateInfo
            {
                m_Name = hash,
                m_FullPath = stateName != null ? StringToHash("Base Layer." + stateName) : hash,
                m_NormalizedTime = float.IsNegativeInfinity(time) ? 0f : time,
                m_Length = 1f,
            };
        }

        /// <summary>Applies a queued state change, then advances the state's time.</summary>
        public void Update(float deltaTime)
        {
            if (m_pending.HasValue)
            {
                m_current = m_pending.Value;
                m_pending = null;
            }
            if (m_current.m_Name != 0 && m_current.m_Length > 0f)
                m_current.m_NormalizedTime += deltaTime * speed / m_current.m_Length;
        }

        // ---- parameters ----

        public float GetFloat(string name) => m_floats.TryGetValue(StringToHash(name), out var v) ? v : 0f;
        public int GetInteger(string name) => m_ints.TryGetValue(StringToHash(name), out var v) ? v : 0;
        public bool GetBool(string name) => m_bools.TryGetValue(StringToHash(name), out var v) && v;
        public void SetFloat(string name, float value) => m_floats[StringToHash(name)] = value;
        public void SetInteger(string name, int value) => m_ints[StringToHash(name)] = value;
        public void SetBool(string name, bool value) => m_bools[StringToHash(name)] = value;
        public void SetTrigger(string name) => m_bools[StringToHash(name)] = true;
        public void ResetTrigger(string name) => m_bools[StringToHash(name)] = false;
    }
}
