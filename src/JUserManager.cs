/*
 * User group exposed through a static Instance set in Awake, with a fixed Guid assigned before the
 * base Awake runs.
 */
using Zensator.Network;
using UnityEngine;

namespace Zensator
{
    public class JUserManager : JGameUserGroup
    {
        public static JUserManager Instance = null;
        public override void Awake()
        {
            Guid = -3;
            base.Awake();
            Instance = this;
        }
    }
}
