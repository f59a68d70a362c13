/*
 * Represents an item object in the scene that wraps its JNetData_Item, exposes the attachment data
 * used when it is attached, and remembers the avatar wearing it. The inventory calls OnItemEquiped
 * when it stores the item in a slot and OnItemUnequipped when it removes it, so Avatar is set only
 * in between.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JItem : JEntity, IAttachment
    {
        #region NetData access
        //-------------------------------------------------------
        [System.Serializable]
        public class NAttachmentSetting
        {
            public eAttachmentType AttachmentType;
            public HumanBodyBones AttachmentHumanSocketBone;
            public string AttachmentCustomSocketName;
            public Transform AttachmentLink;
            /// <summary>
            /// Stays null unless assigned, and the inventory attaches and detaches this part along
            /// with the item.
            /// </summary>
            public JSecondHandItem SecondHandItem = null;
        };

        //-------------------------------------------------------
        public NAttachmentSetting AttachmentSetting = new NAttachmentSetting();
        /// <summary>
        /// Set by OnItemEquiped and cleared by OnItemUnequipped, so it is null whenever the item is
        /// not equipped.
        /// </summary>
        protected JAvatar _avatar;

        public JNetData_Item NetData
        {
            // Returns null when the stored net data is not a JNetData_Item, because of the as
            // cast.
            get { return _netdata_value as JNetData_Item; }
            set { SetNetData(value); }
        }

        public JDataInfo_Item DataInfo
        {
            // DataInfo, SlotIndex and IsTwoHandWeapon dereference NetData without a check, unlike
            // ItemKey, which returns 0 when NetData is null.
            get { return NetData.DataInfo; }
        }

        public int SlotIndex
        {
            get { return NetData.SlotIndex; }
            set { NetData.SlotIndex = value; }
        }

        public long ItemKey
        {
            get { return NetData != null ? (long)NetData.ItemKey : 0; }
        }

        public bool IsTwoHandWeapon
        {
            get { return NetData.IsTwoHandWeapon; }
        }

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

        public JSecondHandItem SecondHandItem
        {
            get { return AttachmentSetting.SecondHandItem; }
            set { AttachmentSetting.SecondHandItem = value; }
        }

        public JAvatar Avatar
        {
            get { return _avatar; }
        }
        public JAvatarItemInventory ItemInventory
        {
            // Throws NullReferenceException if read while the item is unequipped, since Avatar is
            // then null.
            get { return Avatar.ItemInventory; }
        }
        #endregion

        public void OnItemEquiped(JAvatarItemInventory itemInventory)
        {
            JLogger.Write("[OnItemEquiped]");
            _avatar = itemInventory.Avatar;
        }

        public void OnItemUnequipped()
        {
            JLogger.Write("[OnItemUnequipped]");
            _avatar = null;
        }
    }
}
