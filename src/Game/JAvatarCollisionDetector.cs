/*
 * Holds an avatar's collision state: wall and ground contact normals, the wall contact position,
 * contact flags, the terrain physics material, and lists of collided character, object,
 * physics-target and trigger IDs. Outside code writes and reads this state through paired setters
 * and getters. On Awake the detector hands its main body capsule to the avatar as MainCollider.
 * When Setting.UsingFieldZoneDetection is on, Update checks for a field zone trigger around the
 * avatar at a fixed interval and tells the first one found that the avatar entered. SetContactWall
 * derives a one-shot impact flag from the change in wall contact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarCollisionDetector : JCollisionDetector
    {
        [Serializable]
        public class NSetting
        {
            /// <summary> 필드존 관련 활성화 여부.
            /// 필드존의 스폰/소멸은 기본적으로 이 스크립트와 상관없이 작동합니다.
            /// </summary>
            public bool UsingFieldZoneDetection;
            /// <summary>
            /// Minimum seconds of Time.time between two field zone checks; zero or less makes every
            /// Update check.
            /// </summary>
            public float FieldZoneDetectionInterval;
        }

        /*-------------------
            프로퍼티
        -------------------*/
        public virtual JGamePawn GamePawn => Avatar;
        /// <summary>
        /// GamePawn and Avatar both resolve to OwnerAvatar unless a subclass overrides them.
        /// </summary>
        public virtual JAvatar Avatar => OwnerAvatar;
        public CapsuleCollider MainBodyCollider => _mainBodyCollider;

        public NSetting Setting = new NSetting();
        /// <summary>
        /// Stored as int, though the setter takes a uint.
        /// </summary>
        public int m_uiOnTerrainPhysicsMaterialType = 0; //moveObject 위에서 properMaterial을 계속 사용할수 있도록.
        public bool m_bContactWall = false;
        public bool m_bContactOtherCharacter = false;
        public Vector3 m_vecWallContactPosition = Vector3.zero;
        public bool m_bNoNxController = false;
        public bool m_bEnableFootIK = false;
        public bool m_bSmallScaleCollisionBox = false;  // 피직스바디를 사용하는 케릭터의 경우
        public Vector3 m_vecWallContactNormal = Vector3.zero;
        public Vector3 m_vecGroundContactNormal = Vector3.zero;
        public bool m_bImpactWall = false;   // 땅에 부딫칠때 한번만 true 값이 되게 
        /// <summary>
        /// These two lists have no initializer here, so they must be assigned before their Clear
        /// methods run.
        /// </summary>
        public List<long> m_lstCollideCharacterID;
        public List<int> m_lstCollideObjectID;
        public Vector3 m_vecLastCollisionNormal = Vector3.zero; 
        public bool m_bRotationCalc = false;
        public List<int> m_lstPhysicsTargetedID = new List<int>();
        /// <summary>
        /// Time.time of the last field zone check; because it starts at 0, the first check happens
        /// once Time.time reaches the interval.
        /// </summary>
        private float _fieldZoneDetectionTimer;
        public List<int> m_lstEnteredTriggerID = new List<int>();

        /*-------------------
            유니티 이벤트
        -------------------*/
        public override void Awake()
        {
            base.Awake();
            // After this line the avatar and this detector share the same capsule.
            Avatar.MainCollider = _mainBodyCollider;
        }

        public void Update()
        {
            if (Setting.UsingFieldZoneDetection == true)
                updateImpl_FieldZoneDetection();
        }

        /*-------------------
            프라이빗 메서드
        -------------------*/
        protected void updateImpl_FieldZoneDetection()
        {
            // With interval 0.5 and the last check at 10.0, a call at 10.3 returns early, and a
            // call at 10.5 runs and moves the timer to 10.5.
            if (UnityEngine.Time.time - _fieldZoneDetectionTimer < this.Setting.FieldZoneDetectionInterval)
                return;
            _fieldZoneDetectionTimer = UnityEngine.Time.time;
            // The sphere is centred on Position with the main capsule's radius; only the first
            // overlap is used, and any others in the same pass are ignored.
            var collider = FieldPhysics.OverlapSphereAll<JFieldZoneTrigger>(
                Position,
                _mainBodyCollider.radius,
                eCollisionGroupMask.CCGM_ALL).FirstOrDefault();
            // With no trigger in range the pass ends, but the timer has already been reset, so the
            // next try waits a full interval.
            if (null == collider.Transform)
                return;
            // Runs on every pass that finds a trigger, so an avatar staying inside gets
            // OnEnterAvatar once per interval.
            collider.Transform.GetComponent<JFieldZoneTrigger>().OnEnterAvatar(Avatar);
        }

        /*-------------------
            퍼블릭 메서드
        -------------------*/
        public void SetFootIKEnable(bool bEnable)
        {
            m_bEnableFootIK = bEnable;
        }
        public void SetNoNxController(bool bNoNxController)
        {
            m_bNoNxController = bNoNxController;
        }
        public void SetSmallScaleCollisionBox(bool bSmall)
        {
            m_bSmallScaleCollisionBox = bSmall;
        }

        public void ReSetCharacterCollisionType()
        {
            
        }

        public bool GetSmallScaleCollisionBox()
        {
            return m_bSmallScaleCollisionBox;
        }

        public Vector3 GetWallContactNormal()
        {
            return m_vecWallContactNormal; ;
        }

        public bool IsImpactWall()
        {
            return m_bImpactWall;
        }

        public Vector3 GetGroundContactNormal()
        {
            return m_vecGroundContactNormal;
        }

        public void AddPhysicsTargetPosition(Vector3 vecPhysicsTargetPosition, Vector3 vecSize, int dwPhysicsObjectID)
        {
        }
        public List<int> GetPhysicsTargetedID()
        {
            return m_lstPhysicsTargetedID;
        }
        public void ClearItemSwordTrailParam()
        {
        }
        public void SetGroundContactNormal(Vector3 vecGroundContactNormal)
        {
            m_vecGroundContactNormal = vecGroundContactNormal;
        }

        public void SetWallContactNormal(Vector3 vecWallContactNormal)
        {
            m_vecWallContactNormal = vecWallContactNormal;
        }

        public Vector3 GetWallContactPosition()
        {
            return m_vecWallContactPosition;
        }

        public void SetWallContactPosition(Vector3 vecWallContactPosition)
        {
            m_vecWallContactPosition = vecWallContactPosition;
        }

        public bool IsContactWall()
        {
            return m_bContactWall;
        }

        public void SetContactWall(bool bContactWall)
        {
            // True only on a false-to-true change: calls with true, true, false, true give
            // m_bImpactWall true, false, false, true.
            m_bImpactWall = !m_bContactWall && bContactWall;     // 첫 벽일때만
            m_bContactWall = bContactWall;
        }
        
        public bool IsContactOtherCharacter()
        {
            return m_bContactOtherCharacter;
        }

        public void SetContactOtherCharacter()
        {
            // Only ever set to true; no method of this class sets it back to false.
            m_bContactOtherCharacter = true;
        }

        public bool IsNoNxController()
        {
            return m_bNoNxController;
        }
        public void AddCollideCharacterID(long CollideCharacterID)
        {
        }

        public List<long> GetCollideCharacterIDList()
        {
            return m_lstCollideCharacterID;
        }

        public void ClearCollideChracterIDList()
        {
            m_lstCollideCharacterID.Clear();
        }
        public void AddCollideObjectID(int dwCollideObjectID)
        {
        }
        public List<int> GetCollideObjectIDList()
        {
            return m_lstCollideObjectID;
        }
        public void ClearCollideObjectIDList()
        {
            m_lstCollideObjectID.Clear();
        }
        public void AddEnteredTriggerID(int dwEnteredTriggerObjectID)
        {
        }

        public void RemoveEnteredTriggerID(int dwLeavedTriggerObjectID)
        {
        }

        public void ClearEnteredTriggerIDList()
        {
        }

        public void SetCharacterCollisionType(eGameObjectLayer CollisionType, bool bSaveCollisionType = false)
        {
        }

        public int GetOnTerrainPhysicsMaterialType()
        {
            return m_uiOnTerrainPhysicsMaterialType;
        }

        public void SetOnTerrainPhysicsMaterialType(uint uiPhysicsMaterialType)
        {
            // In the default unchecked context, values above int.MaxValue wrap negative, so
            // 4294967295 is stored as -1.
            m_uiOnTerrainPhysicsMaterialType = (int)uiPhysicsMaterialType;
        }

        public void SetRotationCalcEnable(bool bRotationCalc)
        {
            m_bRotationCalc = bRotationCalc;
        }

        public Vector3 GetLastCollisionNormal()
        {
            return m_vecLastCollisionNormal;
        }
        public int GetVelocityRenderCheck()
        {
            return 1;
        }

        public bool UpdateTriggerCheckTime()
        {
            return true;
        }

        public List<int> GetEnteredTriggerIDList()
        {
            return m_lstEnteredTriggerID;
        }
    }
} //end of namespace
