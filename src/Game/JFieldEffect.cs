/*
 * A scene effect that can attach to a body bone, a named socket or a link, can shake the camera,
 * and can detect attack collisions. Awake adds a collision detector only when periodic detection
 * is enabled. For continuous detection, it also extends MaxDuration by StartTime. OnEnable and
 * OnDisable register and unregister the collision handlers under identical conditions, so the
 * registrations pair up. On collision enter, the skill is applied when a memento is present, and
 * then the response runs. The Destroy response removes the effect, and derived classes supply the
 * skill logic and other responses.
 */
using UnityEngine;

#region


#endregion

namespace Zensator.Game
{
    public class JFieldEffect : JEffect, IAttachment
    {
        /// <summary>
        /// This is created only in Awake, and only when detection is not None. Otherwise it stays
        /// null, and so does the CollisionDetector property.
        /// </summary>
        protected JCollisionDetector _collisionDetector;
        /// <summary>
        /// When this is non-null, OnAttackCollisionEnter calls applySkill. Nothing in this class
        /// assigns it.
        /// </summary>
        protected JSkillMemento _skillMemento;
        private Quaternion _saved_rotation;


        public JCollisionDetector CollisionDetector
        {
            get { return this._collisionDetector; }
        }


        public NBaseSetting BaseSetting = new NBaseSetting();

        // attachment-----------------
        public NAttachmentSetting AttachmentSetting = new NAttachmentSetting();

        /// <summary>
        /// Serializable nested setting classes let the editor store and show these values on the
        /// component.
        /// </summary>
        [System.Serializable]
        public class NAttachmentSetting
        {
            public eAttachmentType AttachmentType;

            public HumanBodyBones AttachmentHumanSocketBone;
            public string AttachmentCustomSocketName;

            public Transform AttachmentLink;
            public eAttachmentTrackingMode TrackingMode = eAttachmentTrackingMode.InitPosition;

            public bool RandomRotate;
            public bool KeepRotation;
            public bool WorldPositionStays;
            public bool KeepWorldScale = true;
        }

        public NCameraShakeSetting CameraShakeSetting = new NCameraShakeSetting();

        #region low camera shake free

        
        [System.Serializable]
        public class NCameraShakeSetting
        {
            public bool UseShake;
            public JCameraShakeData ShakeData = new JCameraShakeData();

            public bool Use3DDecrement;

            public float Near;
            /// <summary>
            /// Near and Far are passed to CalcStrength only when Use3DDecrement is set.
            /// </summary>
            public float Far = 20f;
        }

        
        #endregion

        // target peeking-----------------
        public NCollisionSetting CollisionSetting = new NCollisionSetting();

        [System.Serializable]
        public class NCollisionSetting
        {
            public eCollisionDetectPeriodic CollisionDetectPeriodic;
            public eProjectileCollisionResponseType CollisionResponseType;
            public float StartTime;
            public float Delay;
            /// <summary>
            /// MaxDuration defaults to 1. For continuous detection, Awake adds StartTime to it, so
            /// a StartTime of 0.5 makes it 1.5.
            /// </summary>
            public float MaxDuration = 1f;
        }

        [System.Serializable]
        public class NBaseSetting
        {
            /// <summary>
            /// HideInInspector hides these fields from the inspector, but they remain serialized.
            /// </summary>
            [HideInInspector]
            public Vector3 InitPosition = Vector3.zero;
            [HideInInspector]
            public Vector3 InitRotation = Vector3.zero;
        }

        /// <summary>
        /// The IAttachment members read straight through to AttachmentSetting, so that object is
        /// the only place these values live.
        /// </summary>
        public eAttachmentType AttachmentType
        {
            get { return AttachmentSetting.AttachmentType; }
        }

        public HumanBodyBones AttachmentHumanSocketBone
        {
            get { return AttachmentSetting.AttachmentHumanSocketBone; }
        }

        public string AttachmentCustomSocketName
        {
            get { return AttachmentSetting.AttachmentCustomSocketName; }
        }

        public Transform AttachmentLink
        {
            get { return AttachmentSetting.AttachmentLink; }
        }

        public Transform AttachmentTransform
        {
            get { return transform; }
        }

        public override void Awake()
        {
            base.Awake();
            if (CollisionSetting.CollisionDetectPeriodic != eCollisionDetectPeriodic.None)
                _collisionDetector = this.GetOrAddEntityComponent<JCollisionDetector>();

            // This changes the stored setting in place, so each call to Awake adds StartTime
            // again.
            if (CollisionSetting.CollisionDetectPeriodic == eCollisionDetectPeriodic.Continuous)
                CollisionSetting.MaxDuration += CollisionSetting.StartTime;
        }

        /// <summary>
        /// Returns true whatever the base result is.
        /// </summary>
        public override bool OnInitialized()
        {
            base.OnInitialized();

            return true;
        }


        protected void requestCameraShaking()
        {
            JCameraController camCtl = JCameraController.Current;
            // The strength is written into a copy of ShakeData, which the shake reads every frame,
            // so the configured strength stays for the next shake.
            JCameraShakeData shakeData = CameraShakeSetting.ShakeData.Clone();
            // With 3D decrement, CalcStrength recomputes the copied strength from the effect and
            // camera positions and the Near and Far settings.
            if (CameraShakeSetting.Use3DDecrement)
            {
                var cameraPosition = camCtl.transform.position;
                shakeData.Strength = camCtl.CalcStrength(shakeData.Strength, transform.position, cameraPosition,
                    CameraShakeSetting.Near, CameraShakeSetting.Far);
            }

            camCtl.ShakePosition(shakeData);
        }

        /// <summary>
        /// This hook is for derived classes, and the base version reports success without doing
        /// anything.
        /// </summary>
        protected virtual bool initCollisionDetector()
        {
            return true;
        }

        public override void OnEnable()
        {
            base.OnEnable();

            // Enter is always registered when detection is on, but Exit only for the Continuous
            // response type. OnDisable tests the same two conditions, so each handler is removed
            // exactly as it was added.
            if (CollisionSetting.CollisionDetectPeriodic != eCollisionDetectPeriodic.None)
            {
                JEventHandler.RegisterEvent<JCollisionResult>(gameObject, "OnAttackCollisionEnter",
                    OnAttackCollisionEnter);
                if (CollisionSetting.CollisionResponseType == eProjectileCollisionResponseType.Continuous)
                {
                    JEventHandler.RegisterEvent<JCollisionResult>(gameObject, "OnAttackCollisionExit",
                        OnAttackCollisionExit);
                }
            }
        }

        public override void OnDisable()
        {
            if (CollisionSetting.CollisionDetectPeriodic != eCollisionDetectPeriodic.None)
            {
                JEventHandler.UnregisterEvent<JCollisionResult>(gameObject, "OnAttackCollisionEnter",
                    OnAttackCollisionEnter);
                if (CollisionSetting.CollisionResponseType == eProjectileCollisionResponseType.Continuous)
                {
                    JEventHandler.UnregisterEvent<JCollisionResult>(gameObject, "OnAttackCollisionExit",
                        OnAttackCollisionExit);
                }
            }

            // The base runs after unregistering, which reverses the order used in OnEnable.
            base.OnDisable();
        }

        public virtual void Update()
        {
            if (AttachmentLink != null)
            {
                eAttachmentTrackingMode trakingMode = AttachmentSetting.TrackingMode;
            }
        }

        /// <summary>
        /// The skill is applied before collisionResponse, so a Destroy response removes the effect
        /// only after the hit has been processed.
        /// </summary>
        public virtual void OnAttackCollisionEnter(JCollisionResult colResult)
        {
            if (_skillMemento != null)
            {
                applySkill(colResult.TargetUnit, colResult);
            }

            collisionResponse(colResult);
        }

        public virtual void OnAttackCollisionExit(JCollisionResult colResult)
        {
        }

        /// <summary>
        /// Only Destroy is handled here. Any other response type leaves the effect alive unless a
        /// derived class overrides this method.
        /// </summary>
        protected virtual void collisionResponse(JCollisionResult colResult)
        {
            eProjectileCollisionResponseType responseType = CollisionSetting.CollisionResponseType;
            switch (responseType)
            {
                case eProjectileCollisionResponseType.Destroy:
                {
                    Destroy();
                    break;
                }
            }
        }

        /// <summary>
        /// This base version does nothing. Derived effects override it to act on the hit unit.
        /// </summary>
        protected virtual void applySkill(JGamePawn target_unit, JCollisionResult colResult)
        {
        }
    }
}
