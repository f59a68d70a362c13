/*
 * Holds a static ServerReady flag shared across the process, starting false.
 */
using UnityEngine;
using UnityEngine.Events;

using Zensator.Network;

namespace Zensator.Game.MetaCampus
{
    public class McfsServerBase
    {
        public static bool ServerReady = false;
    }
}
