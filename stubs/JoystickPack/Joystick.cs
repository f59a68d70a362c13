// Stand-in for the Joystick Pack asset's Joystick component (the package is not available here): an
// on-screen stick whose Horizontal and Vertical axes (-1..1) report where the handle is pushed;
// nothing is drawn and no touch device is read, so the host pushes it with Move and lets go with
// Release.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    Vector2 m_Input = Vector2.zero;

    public float Horizontal { get { return m_Input.x; } }
    public float Vertical { get { return m_Input.y; } }

    /// <summary>
    /// Pushes the handle; a push longer than the stick's radius is cut back to length 1.
    /// </summary>
    public void Move(Vector2 input)
    {
        m_Input = input.magnitude > 1f ? input.normalized : input;
    }

    public void Release()
    {
        m_Input = Vector2.zero;
    }
}
