// Stand-in for UIWidgets' BringToFront component (the UIWidgets package is not available here):
// ToFront moves the object, and each parent up to its Canvas, to the end of the sibling order,
// which is drawn last, i.e. on top.
using UnityEngine;

namespace UIWidgets
{
    public class BringToFront : MonoBehaviour
    {
        public void ToFront()
        {
            Transform current = transform;
            while (current != null)
            {
                current.SetAsLastSibling();
                if (current.GetComponent<Canvas>() != null)
                    break;
                current = current.parent;
            }
        }
    }
}
