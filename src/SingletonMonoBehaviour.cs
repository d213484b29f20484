using UnityEngine;

/// <summary>
/// Base of a scene script there is one of: Instance is that script, found in the loaded scene on first use
/// (and again after a scene load destroyed it).
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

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
}
