/*
 * Turns a left click that is not over a UI element into a touch on the Touch layer. The unit that
 * is hit gets OnTouch, and a click that hits nothing on that layer triggers the selected quick
 * slot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator.Game.DinoEcosystem
{
    public class DeInputSystem : MonoBehaviour
    {
        static public DeInputSystem Instance;

        public bool CanInput = true;

        public void Awake()
        {
            Instance = this;
        }

        public void Update()
        {
            // 마우스 포인터가 VR UI 컴포턴트 위에 있을 때는 false입니다.
            if (UnityEngine.Input.GetMouseButtonDown(0) && false == IsPointerOverGameObject())
            {
                touchInput(UnityEngine.Input.mousePosition);
            }
        }

        private void touchInput(Vector3 tp)
        {
            // Without a main camera the click is ignored.
            Camera camera = Camera.main;
            if (null != camera)
            {
                Ray tpRay = camera.ScreenPointToRay(tp);
                int mask = LayerMask.GetMask(Layer_Name.Touch);
                // The ray reaches 1000 units and only tests colliders on the Touch layer.
                if (Physics.Raycast(tpRay, out RaycastHit hit, 1000f, mask) && null != hit.collider)
                {
                    // The collider may sit on a child object, so the unit is looked up through the
                    // parents; a hit without a unit does nothing, and the quick slot is not used.
                    DeFieldUnit fieldUnit = hit.transform.GetComponentInParent<DeFieldUnit>();
                    if (null != fieldUnit)
                    {
                        fieldUnit.OnTouch();
                        return;
                    }
                }
                else
                {
                    // Used only when the ray hits nothing; with no selected slot the click does
                    // nothing.
                    DeQuickSlot quickSlot = DeQuickSlot.Selected;
                    if (null != quickSlot)
                    {
                        quickSlot.Interaction();
                    }
                }
            }
        }

        /// <summary>
        /// 마우스,키보드, 터치 입력에 대해 체크합니다.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return EventSystem.current.IsPointerOverGameObject();
        }

        /// <summary>
        /// 터치에 대해 UI 터치를 체크합니다.
        /// </summary>
        /// <param name="touchID"></param>
        public bool IsPointerOverGameObject(int touchID)
        {
            return EventSystem.current.IsPointerOverGameObject(touchID);
        }
    }
}
