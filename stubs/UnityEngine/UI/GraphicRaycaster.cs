// Stand-in for UnityEngine.UI.GraphicRaycaster (the engine is not available here): finds the active
// UI graphics (raycastTarget on) of its canvas whose rectangle holds the pointer position, topmost
// (last drawn) first; the rectangles are read as screen pixels, as for a screen-space overlay canvas.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : MonoBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isActiveAndEnabled)
                return;
            var hits = new List<Graphic>();
            CollectHits(canvas, eventData.position, hits);
            // Children in hierarchy order draw later, on top: the last found is the topmost.
            for (int i = hits.Count - 1; i >= 0; --i)
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject });
        }

        /// <summary>Adds the canvas's hit graphics under position, in drawing order (bottom first), skipping those already listed.</summary>
        internal static void CollectHits(Canvas canvas, Vector2 position, List<Graphic> hits)
        {
            var corners = new Vector3[4];
            foreach (var graphic in canvas.GetComponentsInChildren<Graphic>())
            {
                if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || hits.Contains(graphic))
                    continue;
                var rect = graphic.GetComponent<RectTransform>();
                if (rect == null)
                    continue;
                rect.GetWorldCorners(corners);
                if (position.x >= Mathf.Min(corners[0].x, corners[2].x) && position.x <= Mathf.Max(corners[0].x, corners[2].x)
                    && position.y >= Mathf.Min(corners[0].y, corners[2].y) && position.y <= Mathf.Max(corners[0].y, corners[2].y))
                    hits.Add(graphic);
            }
        }
    }
}
