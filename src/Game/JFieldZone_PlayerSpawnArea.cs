/*
 * Player spawn area zone that only installs its own net-data type on Awake and, when the stored
 * object is missing or of another type, on sync, leaving all other behaviour to the base zone.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JFieldZone_PlayerSpawnArea : JFieldZone
    {
        public JNetData_FieldZone_PlayerSpawnArea NetData => _netdata_value as JNetData_FieldZone_PlayerSpawnArea;

        public override void Awake()
        {
            _netdata_value = new JNetData_FieldZone_PlayerSpawnArea();
            base.Awake();
        }

        public override void SyncNetData()
        {
            if (NetData == null)
            {
                // Replaced before base.SyncNetData so the base always syncs a spawn-area object.
                _netdata_value = new JNetData_FieldZone_PlayerSpawnArea();
            }
            base.SyncNetData();
        }

        public override void ApplyNetData(JNetData_FieldZone netdata)
        {
            base.ApplyNetData(netdata);
        }
    }
}
