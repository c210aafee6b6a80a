using UnityEngine;

/// <summary>One component of type T in the scene, reached through Instance.</summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }
}

/// <summary>The framework's singleton: also reached as _.</summary>
public class zfMonoBehaviourSingleton<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
{
    public static T _
    {
        get { return Instance; }
    }
}
