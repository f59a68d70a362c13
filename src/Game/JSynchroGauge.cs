/*
 * Listens for sync gauge and sync bubble change events on its own GameObject while enabled; the
 * gauge handler only calls CheckFullBubble, the bubble handler and the action methods return at
 * once, and both checks always return false.
 */
using UnityEngine;


namespace Zensator.Game
{
    public class JSynchroGauge : JGamePawnComponent
    {
        public virtual void OnEnable()
        {
            JEventHandler.RegisterEvent<float, float, float>(gameObject, "OnChangeValue_SYNC_GAUGE", OnChangeValue_SYNC_GAUGE);
            JEventHandler.RegisterEvent<float, float, float>(gameObject, "OnChangeValue_SYNC_BUBBLE", OnChangeValue_SYNC_BUBBLE);
        }
        
        public override void OnDisable()
        {
            base.OnDisable();
            // Unregisters with the same names and delegates used in OnEnable, after the base
            // disable step, so no handler stays attached to a disabled object.
            JEventHandler.UnregisterEvent<float, float, float>(gameObject, "OnChangeValue_SYNC_GAUGE", OnChangeValue_SYNC_GAUGE);
            JEventHandler.UnregisterEvent<float, float, float>(gameObject, "OnChangeValue_SYNC_BUBBLE", OnChangeValue_SYNC_BUBBLE);
        }

        public void OnChangeValue_SYNC_GAUGE(float result, float changed, float changed_ratio) 
        {
            CheckFullBubble();
        }

        public void OnChangeValue_SYNC_BUBBLE(float result, float changed, float changed_ratio)
        {
            return;
        }

        public void CopyParams(JAvatar target_avatar)
        {
            return;
        }

        public void UseBubble()
        {
            return;
        }

        public bool CheckFullGauge()
        {
            return false;
        }

        public bool CheckFullBubble()
        {
            return false;
        }

        public void RpcMulticast_SyncParam(float gauge, float bubble)
        {
            return;
        }
    }
}
