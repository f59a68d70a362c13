// Stand-in for UnityEngine.UI.GridLayoutGroup (the engine is not available here): the cell size and the spacing of a
// grid of UI children. Its layout pass (at the end of each frame's updates) puts the active children in rows from the
// top left of its rectangle, as many to a row as its width holds (at least one), each the size of a cell.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;

        void LateUpdate()
        {
            var rect = transform as RectTransform;
            if (rect == null)
                return;
            Rect area = rect.rect;
            int columns = Mathf.Max(1, Mathf.FloorToInt((area.width + spacing.x) / (cellSize.x + spacing.x)));
            int index = 0;
            for (int i = 0; i < transform.childCount; ++i)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf)
                    continue;
                int column = index % columns, row = index / columns;
                child.sizeDelta = cellSize;
                child.anchoredPosition = new Vector2(area.xMin + cellSize.x * (column + child.pivot.x) + spacing.x * column,
                                                     area.yMax - cellSize.y * (row + 1 - child.pivot.y) - spacing.y * row);
                ++index;
            }
        }
    }
}
