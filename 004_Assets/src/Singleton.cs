using UnityEngine;

/// <summary>
/// Returns the existing instance, else one found in the scene, else a new object; the instance
/// survives scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
    //Static instance of our object which allows it to be accessed by any other script.
    private static T _instance;

    //Check to see if we're about to be destroyed.
    private static bool _isApplicationQuiting;

    public static T Instance
    {
        get
        {
            if (_isApplicationQuiting) return null;

            if (_instance != null)
            {
                return _instance;
            }

            _instance = FindObjectOfType<T>();

            if (_instance != null)
            {
                DontDestroyOnLoad(_instance.gameObject);
                return _instance;
            }

            var singleton = new GameObject {name = typeof(T).Name};
            _instance = singleton.AddComponent<T>();
            DontDestroyOnLoad(singleton);
            return _instance;
        }
    }

    /// <summary>
    /// Any singleton being destroyed marks the app as quitting, after which Instance returns null
    /// rather than recreating one.
    /// </summary>
    protected void OnDestroy()
    {
        _isApplicationQuiting = true;
    }
}
