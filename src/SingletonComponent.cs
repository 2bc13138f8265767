/*
 * Base for components that need exactly one copy reachable from anywhere, including other
 * components' Awake. Instance returns the one already in the scene, or, if there is none, adds a
 * new GameObject named after the type and puts T on it on first use.
 */
using UnityEngine;

public abstract class SingletonComponent<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance = null;

    public static T Instance
    {
        get
        {
            // A destroyed copy compares equal to null, so a new one is found or made after a scene
            // reload.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
