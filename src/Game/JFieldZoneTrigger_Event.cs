/*
 * Event trigger zone that, when an avatar enters, runs the base entry handling and then fires the
 * OnAvatarEnterEvent event on that avatar with the zone itself as the argument. Awake and
 * SyncNetData make sure an event-zone net-data object is in place before the base class runs.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldZoneTrigger_Event : JFieldZoneTrigger
    {
        public JNetData_FieldZone_EventZone NetData => _netdata_value as JNetData_FieldZone_EventZone;

        public override void Awake()
        {
            // Assigned before base.Awake, so the net-data object already exists when the base
            // initialisation runs.
            _netdata_value = new JNetData_FieldZone_EventZone();
            base.Awake();
        }

        public override void OnEnterAvatar(JAvatar avatar)
        {
            base.OnEnterAvatar(avatar);
            JEventHandler.ExecuteEvent(avatar, "OnAvatarEnterEvent", this);
        }

        public override void SyncNetData()
        {
            // NetData is an "as" cast, so this also replaces a stored object of another net-data
            // type, not only null, before the base syncs it.
            if (NetData == null)
            {
                _netdata_value = new JNetData_FieldZone_EventZone();
            }
            base.SyncNetData();
        }

        public override void ApplyNetData(JNetData_FieldZone netdata)
        {
            base.ApplyNetData(netdata);
        }
    }
}
