// Stand-in for UnityEngine's Cursor, CursorMode and CursorLockMode (the engine is not available
// here): there is no mouse pointer to draw, so Cursor keeps what it was told (image, hot spot and
// mode, shown or hidden, locked or free), where a caller or a test can read it back.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public enum CursorLockMode
    {
        None = 0,
        Locked = 1,
        Confined = 2
    }

    public static class Cursor
    {
        /// <summary>The image last set; null is the system's own arrow.</summary>
        public static Texture2D texture { get; private set; }

        public static Vector2 hotspot { get; private set; }

        public static CursorMode mode { get; private set; }

        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
            mode = cursorMode;
        }
    }
}
