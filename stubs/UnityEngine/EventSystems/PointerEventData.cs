// Stand-in for UnityEngine.EventSystems.PointerEventData (the engine is not available here): where a
// pointer is on the screen (pixels), how far it moved since the last frame and how many clicks came in a row.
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

        /// <summary>Clicks in a row (1 for a single click, 2 for a double click).</summary>
        public int clickCount { get; set; }
    }
}
