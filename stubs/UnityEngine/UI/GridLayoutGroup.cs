// Stand-in for UnityEngine.UI.GridLayoutGroup (the engine is not available here): the cell size and the spacing of a
// grid of UI children. There is no layout pass here, so the children are not moved.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;
    }
}
