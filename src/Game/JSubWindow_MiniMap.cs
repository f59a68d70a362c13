using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Minimap window whose zoomed image is dragged by mouse deltas.
    /// </summary>
    public class JSubWindow_MiniMap : JWindow_base
    {
        public GameObject MapImage;
        public bool ZoomOnOff;
        private Vector3 _clickMousePoint;

        public override void Awake()
        {
            base.Awake();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void OnEnable()
        {
        }

        // 미니맵 확대를 위한 마우스 클릭 좌표 확보
        public void Set_MouseClickPos()
        {
            _clickMousePoint = Input.mousePosition;
        }

        // 미니맵 확대하여 드래그 하며 보이는 곳 제외 한 곳 확인
        public void Zoom_InOut()
        {
            if (ZoomOnOff == false)
                return;

            // Delta since the last recorded point; the point is re-recorded below so each call
            // applies only new movement.
            Vector3 dragVec = Input.mousePosition - _clickMousePoint;

            if (null == MapImage)
                return;

            // Only offsetMin shifts, so dragging moves the lower-left corner and also resizes the
            // image.
            MapImage.GetComponent<RectTransform>().offsetMin += new Vector2(dragVec.x, dragVec.y);
            _clickMousePoint = Input.mousePosition;
        }

    }

}
