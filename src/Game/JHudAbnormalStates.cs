/*
 * Shows the abnormal states of the pawn that a head-up display tracks, as a list of icon items.
 * When the HUD raises its initialization event, the pawn is found above the HUD's target transform
 * and its add and remove abnormal-state events are subscribed. Each add builds a list item from
 * the prefab under the root. Each remove deletes items whose state type key matches. OnDisable
 * drops both pawn subscriptions and the HUD subscription.
 */
using Zensator;
using UnityEngine;
using Zensator.Game;
using System;

namespace Zensator.Game
{
    public class JHudAbnormalStates : JWindow_base
    {
        [Serializable]
        public class NSetting
        {
            public GameObject ListItemPrefab;
            public Transform ListItemRoot;
        }
        protected JHeadUpDisplay _hud;
        [SerializeField]
        protected JGamePawn _gamePawn;

        public NSetting Setting = new NSetting();

        public override void Awake()
        {
            base.Awake();
            // Unity runs Awake before OnEnable, so _hud is already set when OnEnable registers on
            // it.
            _hud = gameObject.GetComponent<JHeadUpDisplay>();
        }

        public void OnEnable()
        {
            JEventHandler.RegisterEvent(_hud, "OnHeadUpDisplayInitialized", OnHeadUpDisplayInitialized);
        }

        public override void OnDisable()
        {
            base.OnDisable();

            if (null != _gamePawn)
            {
                JEventHandler.UnregisterEvent<JAvatarAbnormalState>(_gamePawn.gameObject, "OnAbnormalStateAdd", OnAbnormalStateAdd);
                JEventHandler.UnregisterEvent<JAvatarAbnormalState>(_gamePawn.gameObject, "OnAbnormalStateRemove", OnAbnormalStateRemove);
            }

            JEventHandler.UnregisterEvent(_hud, "OnHeadUpDisplayInitialized", OnHeadUpDisplayInitialized);
        }

        public void OnHeadUpDisplayInitialized()
        {
            // The search runs from the HUD target upward, so the target may be the pawn itself or
            // any child of it.
            _gamePawn = _hud.TargetTM.GetComponentInParent<JGamePawn>();
            JDebug.IsNotNull(_gamePawn, "");
            if (null == _gamePawn)
                return;

            // These subscriptions go on the pawn's GameObject, so OnDisable must unregister from
            // that same object with the same type argument.
            JEventHandler.RegisterEvent<JAvatarAbnormalState>(_gamePawn.gameObject, "OnAbnormalStateAdd", OnAbnormalStateAdd);
            JEventHandler.RegisterEvent<JAvatarAbnormalState>(_gamePawn.gameObject, "OnAbnormalStateRemove", OnAbnormalStateRemove);
        }

        public void OnAbnormalStateAdd(JAvatarAbnormalState abnormal_state)
        {
            AddListItem(abnormal_state);
        }

        public void OnAbnormalStateRemove(JAvatarAbnormalState abnormal_state)
        {
            // Items are matched by abnormal type key, so any state of the same type removes the
            // item. An item whose SkillData stayed null because its state had no icon never
            // matches.
            RemoveListItem<JHudListItem_AbnormalState>(Setting.ListItemRoot, r => r.SkillData != null && r.SkillData.DataInfoAbnormalType.Key == abnormal_state.DataInfoAbnormalType.Key);
        }

        public void AddListItem(JAvatarAbnormalState abnormal_state)
        {
            var item = AddListItem<JHudListItem_AbnormalState>(Setting.ListItemPrefab, Setting.ListItemRoot, true);
            {
                item.SetData(abnormal_state);
            }
        }
    }
}
