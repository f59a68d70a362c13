/*
 * AI welfare user with no behaviour beyond DcSimUser_Welfare.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUserAI_Welfare : DcSimUser_Welfare
    {
    }
}
