/*
 * Generic base that gives each subclass T one instance kept across scene loads. On first access
 * with no instance, Instance builds a new GameObject named after T that carries T. Awake registers
 * the first copy and destroys the GameObject of any later one.
 */
using System;
using UnityEngine;

public class SingletonDonDestoryMono<T> : BaseMonoBehaviour where T : MonoBehaviour
{
    private static readonly object sync = new object();

    private static T instance = null;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                lock (sync)
                {
                    instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();

                    DontDestroyOnLoad(instance.gameObject);
                }
            }

            return instance;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return instance != null;
        }
    }

    protected virtual void Awake()
    {
        if (instance != null)
        {
            if (!instance.Equals(this))
            {
                // A duplicate destroys its whole GameObject, not just this component, so anything
                // else on that object goes with it.
                Destroy(gameObject);
            }
        }
        else
        {
            instance = GetComponent<T>();

            DontDestroyOnLoad(gameObject);
        }
    }
}
