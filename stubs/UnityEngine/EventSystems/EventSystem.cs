// Stand-in for UnityEngine.EventSystems.EventSystem (the engine is not available here): the scene's
// UI input hub. EventSystem.current is the enabled one. RaycastAll does the graphic raycaster's
// work: it finds the active UI graphics (raycastTarget on, under a Canvas) whose rectangle holds
// the pointer position, topmost (last drawn) first; the rectangles are read as screen pixels, as
// for a screen-space overlay canvas.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();

        GameObject m_CurrentSelected;

        public static EventSystem current => _systems.Count > 0 ? _systems[_systems.Count - 1] : null;

        /// <summary>The UI object that has focus; nothing is selected without pointer input.</summary>
        public GameObject currentSelectedGameObject => m_CurrentSelected;

        void OnEnable()
        {
            _systems.Add(this);
        }

        void OnDisable()
        {
            _systems.Remove(this);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var corners = new Vector3[4];
            var hits = new List<Graphic>();
            foreach (var canvas in FindObjectsOfType<Canvas>())
            {
                if (!canvas.isActiveAndEnabled)
                    continue;
                foreach (var graphic in canvas.GetComponentsInChildren<Graphic>())
                {
                    if (!graphic.isActiveAndEnabled || !graphic.raycastTarget || hits.Contains(graphic))
                        continue;
                    var rect = graphic.GetComponent<RectTransform>();
                    if (rect == null)
                        continue;
                    rect.GetWorldCorners(corners);
                    Vector2 p = eventData.position;
                    if (p.x >= Mathf.Min(corners[0].x, corners[2].x) && p.x <= Mathf.Max(corners[0].x, corners[2].x)
                        && p.y >= Mathf.Min(corners[0].y, corners[2].y) && p.y <= Mathf.Max(corners[0].y, corners[2].y))
                        hits.Add(graphic);
                }
            }
            // Children in hierarchy order draw later, on top: the last found is the topmost.
            for (int i = hits.Count - 1; i >= 0; --i)
                raycastResults.Add(new RaycastResult { gameObject = hits[i].gameObject });
        }
    }
}
