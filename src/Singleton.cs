using UnityEngine;

/// <summary>
/// Base of the scene's one-of-a-kind components: instance is the one component of type T in the
/// scene, looked up on first use and again once the one found has been destroyed.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
                _instance = (T)FindObjectOfType(typeof(T));
            return _instance;
        }
    }
}
