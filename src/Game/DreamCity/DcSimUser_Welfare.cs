/*
 * Welfare user that only changes the reported type to Welfare.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
	public class DcSimUser_Welfare : DcSimUser
	{
        public override eSimUserType SimUserType => eSimUserType.Welfare;
    }
}
