// Stand-in for the Joystick Pack's Joystick (the package is not available here): the on-screen
// stick component that a HUD hands to the player's input (JUnityInput.VirtualJoystick). The
// project only holds and passes it on, so it is the bare component.
using UnityEngine;

public class Joystick : MonoBehaviour
{
}
