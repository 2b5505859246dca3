/*
 * Lazy per-type singleton for MonoBehaviours. GetInstance returns the cached instance if there is
 * one. Otherwise it looks for an existing T in the scene. Failing that, it creates a child
 * GameObject named after T under a shared "SingletonList" root, which is kept across scene loads
 * in play mode. ReleaseInstance destroys the instance's GameObject and clears the cache, so the
 * next call searches or creates again.
 */
using UnityEngine;

namespace IxneLix.Match3
{
/// <summary>
/// 泛型单列模式，继承自Mono
/// </summary>
/// <typeparam name="T"></typeparam>
public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private const string SingletonListName = "SingletonList";
	private static T s_Instance = null;

    public static T GetInstance()
    {
        if (null != s_Instance)
        {
            return s_Instance;
        }

        // FindObjectOfType only returns active objects, so an inactive T in the scene is not
        // picked up and a new one is made.
        s_Instance = FindObjectOfType(typeof(T)) as T;
        if (null != s_Instance)
        {
            return s_Instance;
        }
			
        // Every T type shares one root, which is reused if it already exists.
        GameObject singletonRoot = GameObject.Find(SingletonListName);
        if (null == singletonRoot)
        {
            singletonRoot = new GameObject(SingletonListName);
        }
        if (Application.isPlaying)
        {
            DontDestroyOnLoad(singletonRoot);
        }

        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = singletonRoot.transform;
        s_Instance = child.AddComponent(typeof(T)) as T;

        return s_Instance;
    }

	public static void ReleaseInstance()
	{ 
		if (null != s_Instance)
		{
			Destroy (s_Instance.gameObject);

		 	s_Instance = null;
		}
	}
}
}
