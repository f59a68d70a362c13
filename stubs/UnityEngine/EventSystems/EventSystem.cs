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

        /// <summary>True when the mouse is over a UI graphic that the raycasters of the canvases hit.</summary>
        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }

        /// <summary>For a touch (pointerId); with no touch screen here, the mouse stands for it.</summary>
        public bool IsPointerOverGameObject(int pointerId) => IsPointerOverGameObject();

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<Graphic>();
            foreach (var canvas in FindObjectsOfType<Canvas>())
            {
                if (canvas.isActiveAndEnabled)
                    GraphicRaycaster.CollectHits(canvas, eventData.position, hits);
            }
            // Children in hierarchy order draw later, on top: the last found is the topmost.
            for (int i = hits.Count - 1; i >= 0; --i)
                raycastResults.Add(new RaycastResult { gameObject = hits[i].gameObject });
        }
    }
}
