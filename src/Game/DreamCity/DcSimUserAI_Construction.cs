/*
 * AI construction user that adds nothing to DcSimUser_Construction and shares its type and client
 * window.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUserAI_Construction : DcSimUser_Construction
    {
    }
}
