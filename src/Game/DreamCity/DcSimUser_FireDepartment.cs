/*
 * Fire department user that differs from DcSimUser only in reporting its type as FireDepartment.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
	public class DcSimUser_FireDepartment : DcSimUser
	{
        public override eSimUserType SimUserType => eSimUserType.FireDepartment;
    }
}
