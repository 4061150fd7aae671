/*
 * Caches one T per closed type, found in the loaded scene or else added to a new GameObject named
 * after T; a destroyed instance compares equal to null and is looked up again.
 */
using UnityEngine;

/// <summary>
/// 场景单例：取场景中已有的实例，没有则新建一个物体挂上
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
