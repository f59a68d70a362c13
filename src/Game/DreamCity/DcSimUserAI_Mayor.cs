/*
 * AI mayor user that inherits everything, including the mayor window opened on clients.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcSimUserAI_Mayor : DcSimUser_Mayor
    {
    }
}
