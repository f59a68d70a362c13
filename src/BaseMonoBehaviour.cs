/*
 * Hides Component.transform with a property that looks the transform up once and returns the
 * cached reference on every later access.
 */
using UnityEngine;

public abstract class BaseMonoBehaviour : MonoBehaviour
{
    private bool initTransform = false;

    private Transform cachedTransform;
    public new Transform transform
    {
        get
        {
            if (!initTransform)
            {
                cachedTransform = base.transform;
                initTransform = true;
            }

            return cachedTransform;
        }
    }
}
