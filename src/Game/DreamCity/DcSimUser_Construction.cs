/*
 * Construction user that reports its type as Construction and, on network clients, opens the
 * construction window after base Awake has registered it as the instance.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUser_Construction : DcSimUser
    {
        public override eSimUserType SimUserType => eSimUserType.Construction;

        public override void Awake()
        {
            base.Awake();
            if (JEngineBase.IsNetClient)
            {
                JSingleton<JWindowManager>.Instance.OpenWindow<DcWindow_SimUserConstruction>();
            }
        }
    }
}
