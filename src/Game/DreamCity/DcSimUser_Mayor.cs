/*
 * Mayor user that reports its type as Mayor and opens the mayor window on clients after base Awake
 * has set the shared instance and Normal mode.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUser_Mayor : DcSimUser
    {
        public override eSimUserType SimUserType => eSimUserType.Mayor;

        public override void Awake()
        {
            base.Awake();
            if (JEngineBase.IsNetClient)
            {
                JSingleton<JWindowManager>.Instance.OpenWindow<DcWindow_SimUserMayor>();
            }
        }



    }

}
