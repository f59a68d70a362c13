/*
 * Loads the hook attack frame event. After the normal attack loader, it loads an embedded camera
 * shake from the same XML node, then reads hook speeds, radius, range, particle ids, bones, sound,
 * lock-on and optional mesh rotation. The head and tail particle ids and the attach bone name are
 * required; each missing one logs an error and fails the load at that point. A second pass,
 * LoadXMLCopyActionValue, stores per-level increments, and CopyActionValue later adds them, scaled
 * by level, when CopyCount exceeds 1.
 */
using System.Collections.Generic;
using System.Xml;

using Zensator.Network;

using PlayNCSDK;

using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackHook : JActionFrameEventAttackNormal
    {
        [@T8(Name = "공격속도")]
        public float AttackSpeed;

        [@T8(Name = "복귀 속도")]
        public float ReturnSpeed;

        [@T8(Name = "공격 반경")]
        public float AttackRadius;

        [@T8(Name = "사정거리")]
        public float ShotRange;

        /// <summary>
        /// LoadXML does not assign this field or StartPos's Ignore-flagged neighbours down to
        /// HookComplete; Phase is the exception and is read from the Phase attribute.
        /// </summary>
        [@T8(Name = "Ignore", Ignore = true)]
        public Vector3 StartPos;

        [@T8(Name = "Ignore", Ignore = true)]
        public Vector3 EndPos;

        [@T8(Name = "Ignore", Ignore = true)]
        public Vector3 ShotDir;

        [@T8(Name = "Ignore", Ignore = true)]
        public int Phase;

        [@T8(Name = "Ignore", Ignore = true)]
        public bool Return;

        [@T8(Name = "Ignore", Ignore = true)]
        public int EffectID;

        [@T8(Name = "Ignore", Ignore = true)]
        public int TrailID;

        [@T8(Name = "Ignore", Ignore = true)]
        public bool HookComplete;

        [@T8(Name = "MoveSelf", Ignore = true)]
        public bool MoveSelf;

        [@T8(Name = "Hook HeadPartcice ID")]
        public int ParticleID;

        [@T8(Name = "Hook TailPartcice ID")]
        public int TailParticleID;

        [@T8(Name = "뼈 이름과 바인딩 인덱스")]
        public int BoneIndex;

        [@T8(Name = "December")]
        public int BoneIndexForMesh;

        [@T8(Name = "BoneNameForMesh")]
        public string BoneNameForMesh;

        [@T8(Name = "AttachBoneName")]
        public string AttachBoneName;

        [@T8(Name = "December_scale")]
        public float HitEffectScale;

        [@T8(Name = "공격 발생 사운드 이름")]
        public string AttackSoundName;

        [@T8(Name = "December Only...")]
        public float MeshRotateSpeed;

        [@T8(Name = "Mesh Rotate Angle", Ignore = true)]
        public float RotateAngle;

        [@T8(Name = "Mesh Rotate Angle", Ignore = true)]
        public Vector3 RotateAxis;

        [@T8(Name = "LockOnType", Ignore = true)]
        public int LockOnType;

        [@T8(Name = "EndFrame")]
        public int EndFrame;

        /// <summary>
        /// Owned by this event and filled from the same XML node as the hook itself.
        /// </summary>
        public JActionFrameEventCameraShake FrameEventCameraShake = new JActionFrameEventCameraShake();

        /// <summary>
        /// Holds per-level increments that LoadXMLCopyActionValue reads and CopyActionValue
        /// applies; they are only read when CopyCount exceeds 1.
        /// </summary>
        public class C9CopyActionValue
        {
            public float AttackSpeed;

            public float AttackRadius;

            public float ShotRange;
        }

        public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

        #region
        public override eActionScriptFrameEventType FrameEventType => eActionScriptFrameEventType.AttackHook;
        #endregion

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackHook" : pszClassName))
                return false;

            // The camera shake reads its attributes from this same node, so one XML element
            // configures both.
            FrameEventCameraShake.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, string.IsNullOrEmpty(pszClassName) ? "JActionFrameEventAttackHook" : pszClassName);

            EndFrame = pXmlNode.GetAttrInt("EndFrame", 0);

            AttackSpeed = pXmlNode.GetAttrFloat("AttackSpeed", 0f);
            ReturnSpeed = pXmlNode.GetAttrFloat("ReturnSpeed", 0f);
            AttackRadius = pXmlNode.GetAttrFloat("AttackRadius", 0f);
            ShotRange = pXmlNode.GetAttrFloat("ShotRange", 0f);
            ParticleID = pXmlNode.GetAttrInt("HeadParticleID", 0);
            // Zero counts as missing: this returns false before TailParticleID, Phase, the bones,
            // the sound and the mesh settings are read.
            if (ParticleID == 0)
            {
                JLogger.WriteError("HeadParticleID값이 없습니다. (EffectActive)\n");
                return false;
            }

            TailParticleID = pXmlNode.GetAttrInt("TailParticleID", 0);
            if (TailParticleID == 0)
            {
                JLogger.WriteError("TailParticleID값이 없습니다. (EffectActive)\n");
                return false;
            }

            Phase = pXmlNode.GetAttrInt("Phase", 0);

            AttachBoneName = pXmlNode.GetAttr("AttachBoneName");

            if (string.IsNullOrEmpty(AttachBoneName))
            {
                JLogger.WriteError("AttachBoneName 값이 없습니다.\n");
                return false;
            }

            AttackSoundName = pXmlNode.GetAttr("AttackSoundName");
            // The sound name goes onto the caller's preload list as read.
            lstPreloadSound.Add(AttackSoundName);

            var LockOnTypeStr = pXmlNode.GetAttr("LockOnType");

            // Without a LockOnType attribute the field keeps its current value, which is zero on a
            // fresh instance.
            if (!string.IsNullOrEmpty(LockOnTypeStr))
            {
                LockOnType = (int)JGameUtil.StringToLockOnType(LockOnTypeStr);
            }

            BoneNameForMesh = pXmlNode.GetAttr("MeshBoneName");

            // Mesh rotation is read only when a mesh bone is named; otherwise MeshRotateSpeed and
            // RotateAxis keep their current values.
            if (!string.IsNullOrEmpty(BoneNameForMesh))
            {
                MeshRotateSpeed = pXmlNode.GetAttrFloat("MeshRotateSpeed", 0f);

                var RotateAxisStr = pXmlNode.GetAttr("MeshRotateAxis");

                // Only the exact strings X, Y and Z select a unit axis; any other text, lowercase
                // included, leaves RotateAxis as it was.
                if (RotateAxisStr == "X")
                {
                    RotateAxis = new Vector3(1f, 0f, 0f);
                }
                else if (RotateAxisStr == "Y")
                {
                    RotateAxis = new Vector3(0f, 1f, 0f);
                }
                else if (RotateAxisStr == "Z")
                {
                    RotateAxis = new Vector3(0f, 0f, 1f);
                }
            }

            HitEffectScale = pXmlNode.GetAttrFloat("HitEffectScale", 0f);

            return true;
        }

        public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
        {
            // Increments are read only for copied events; with a CopyCount of 1 or less,
            // Copy_ActionValue keeps its current fields and CopyActionValue skips them.
            if (CopyCount > 1)
            {
                Copy_ActionValue.AttackSpeed = pXmlNode.GetAttrFloat("CopyAddAttackSpeed", 0f);
                Copy_ActionValue.AttackRadius = pXmlNode.GetAttrFloat("CopyAddAttackRadius", 0f);
                Copy_ActionValue.ShotRange = pXmlNode.GetAttrFloat("CopyAddShotRange", 0f);
            }
        }

        public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
        {
            // The inherited copy runs before the camera shake copy and the level increments.
            base.CopyActionValue(pFrameEvent, iLevel);

            // pFrameEvent must be a JActionFrameEventAttackHook; otherwise the cast throws
            // InvalidCastException.
            var refFrameEvent = (JActionFrameEventAttackHook)pFrameEvent;

            FrameEventCameraShake.CopyActionValue(pFrameEvent, iLevel);

            if (CopyCount > 1)
            {
                // A level of 0 or below adds nothing. Increments add onto the current values, so
                // AttackSpeed 10 with CopyAddAttackSpeed 2 at level 3 becomes 16, and a second
                // call adds again.
                if (iLevel > 0)
                {
                    AttackSpeed += Copy_ActionValue.AttackSpeed * iLevel;
                    AttackRadius += Copy_ActionValue.AttackRadius * iLevel;
                    ShotRange += (int)(Copy_ActionValue.ShotRange * iLevel);
                }
            }
        }
    }
}
