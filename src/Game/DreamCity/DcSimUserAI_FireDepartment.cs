/*
 * AI fire department user whose behaviour all comes from DcSimUser_FireDepartment.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUserAI_FireDepartment : DcSimUser_FireDepartment
    {
    }
}
