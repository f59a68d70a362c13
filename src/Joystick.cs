/*
 * Enums for a joystick: which input axes it uses, and its type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public enum AxisOptions { Both, Horizontal, Vertical }

public enum JoystickType { Fixed, Floating, Dynamic }
