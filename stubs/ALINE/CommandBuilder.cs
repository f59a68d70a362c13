// Stand-in for ALINE's CommandBuilder (namespace Drawing): the builder Draw.ingame hands out to queue
// shapes for one frame. There is no renderer here, so every call draws nothing.
using UnityEngine;

namespace Drawing
{
    public struct CommandBuilder
    {
        public void WireBox(Bounds bounds)
        {
        }
    }
}
