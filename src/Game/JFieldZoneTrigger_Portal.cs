/*
 * Portal trigger zone that, when an avatar enters, runs the base entry handling and then fires
 * OnAvatarEnterPortal on that avatar, passing the zone so handlers can read it. Awake and
 * SyncNetData install a portal net-data object ahead of the base logic.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldZoneTrigger_Portal : JFieldZoneTrigger
    {
        public JNetData_FieldZone_Portal NetData => _netdata_value as JNetData_FieldZone_Portal;

        public string FieldName;

        public override void Awake()
        {
            _netdata_value = new JNetData_FieldZone_Portal();
            base.Awake();
        }

        public override void OnEnterAvatar(JAvatar avatar)
        {
            base.OnEnterAvatar(avatar);
            // The base handling runs first, so the portal event fires only after the zone has
            // processed the entry.
            JEventHandler.ExecuteEvent(avatar, "OnAvatarEnterPortal", this);
        }

        public override void SyncNetData()
        {
            // The "as" cast yields null for a missing object or one of another type, and either
            // case is replaced with fresh portal data.
            if (NetData == null)
            {
                _netdata_value = new JNetData_FieldZone_Portal();
            }
            base.SyncNetData();
        }

        public override void ApplyNetData(JNetData_FieldZone netdata)
        {
            base.ApplyNetData(netdata);
        }
    }
}
