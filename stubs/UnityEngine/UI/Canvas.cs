// Stand-in for UnityEngine's Canvas (the engine is not available here; namespace UnityEngine as in
// the engine): the root of a UI tree. Nothing is drawn; it marks where a UI hierarchy starts.
namespace UnityEngine
{
    public class Canvas : MonoBehaviour
    {
    }
}
