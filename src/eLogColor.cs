/*
 * Enum of nine colour names, valued 0 to 8 in declared order.
 */
#region namespaces

using UnityEngine;
using Object = System.Object;

#endregion

public enum eLogColor
{
    BLACK,
    RED,
    YELLOW,
    BLUE,
    GRAY,
    GREEN,
    CYAN,
    CLEAR,
    WHITE,
};
