// Stand-in for the Joystick Pack's Joystick (the package is not available here): an on-screen stick
// whose deflection reads as Horizontal and Vertical, each -1..1. Nothing is drawn, and the stick
// stays centred unless something moves it.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    protected Vector2 input = Vector2.zero;

    public float Horizontal { get { return input.x; } }

    public float Vertical { get { return input.y; } }
}
