// Stand-in for UnityEngine.EventSystems.PointerEventData (the engine is not available here): where a
// pointer is on the screen (pixels) and how far it moved since the last frame.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        internal EventSystem eventSystem { get; }

        public Vector2 position { get; set; }

        public Vector2 delta { get; set; }
    }
}
