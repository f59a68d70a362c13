/*
 * A list item that shows one abnormal state's icon, loaded asynchronously, and keeps the state so
 * the owning list can find it for removal.
 */
using Zensator.Network;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
    public class JHudListItem_AbnormalState : JListItem_base
    {
        public Image ImageItemIcon;

        protected JAvatarAbnormalState _skillData;
        public JAvatarAbnormalState SkillData { get { return _skillData; } }

        internal async void SetData(JAvatarAbnormalState abnormal_state)
        {
            if (string.IsNullOrEmpty(abnormal_state.DataInfoAbnormalType.Icon))
                return;

            // The state is stored before the await, so removal can match the item while its icon
            // is still loading.
            _skillData = abnormal_state;
            ImageItemIcon.sprite = await JAssetManager.LoadAsync<Sprite>(abnormal_state.DataInfoAbnormalType.Icon, false);            
        }
    }
}
