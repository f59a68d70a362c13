/*
 * A scene entity that implements IAttachment by exposing fields of a serializable settings object
 * that Unity can edit in the inspector.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    public class JSecondHandItem : JEntity, IAttachment
    {
        /// <summary>
        /// [Serializable] lets Unity save and show this nested class as part of the component, and
        /// AttachmentSetting starts non-null so the getters can read it at once.
        /// </summary>
        [Serializable]
        public class NAttachmentSetting
        {
            public eAttachmentType AttachmentType;
            public HumanBodyBones AttachmentHumanSocketBone;
            public string AttachmentCustomSocketName;
            public Transform AttachmentLink;
        }
        public NAttachmentSetting AttachmentSetting = new NAttachmentSetting();

        public eAttachmentType AttachmentType { get { return AttachmentSetting.AttachmentType; } }
        public HumanBodyBones AttachmentHumanSocketBone { get { return AttachmentSetting.AttachmentHumanSocketBone; } }
        public string AttachmentCustomSocketName { get { return AttachmentSetting.AttachmentCustomSocketName; } }
        public Transform AttachmentLink { get { return AttachmentSetting.AttachmentLink; } }
        /// <summary>
        /// Unlike the other properties, this one comes from the component's own transform, not from
        /// AttachmentSetting.
        /// </summary>
        public Transform AttachmentTransform { get { return transform; } }
    }
}
