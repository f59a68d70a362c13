// Stand-in for UIWidgets' Compatibility helper (the UIWidgets package is not available here):
// GetCursorMode gives the cursor mode the platform draws cursors with; with no hardware cursor
// here, the engine's automatic choice.
using UnityEngine;

namespace UIWidgets
{
    public static class Compatibility
    {
        public static CursorMode GetCursorMode()
        {
            return CursorMode.Auto;
        }
    }
}
