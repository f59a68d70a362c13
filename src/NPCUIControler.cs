/*
 * Delegate type for any method that takes no arguments and returns void.
 */
#region namespaces

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

#endregion

public delegate void UpdateCurrentItem();
