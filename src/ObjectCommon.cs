/*
 * Finds objects below a transform by path and reads, adds or sets things on them. Every path
 * look-up goes through GetTransChild, so a null parent gives null (GetComponents then returns
 * null, not an empty array) and an empty path gives the parent itself.
 */
using UnityEngine;

/// <summary>
/// Look-ups of children and components by path below a transform.
/// </summary>
public static class ObjectCommon
{
    /// <summary>The child at the path; with deep, a child of that name anywhere below when the path finds none.</summary>
    public static Transform GetTransChild(Transform parent, string path, bool deep)
    {
        if (parent == null)
            return null;
        if (string.IsNullOrEmpty(path))
            return parent;
        Transform child = parent.Find(path);
        if (child == null && deep)
        {
            // Only reached when Find misses. The list includes the parent itself and inactive
            // objects, and the whole path is compared to one name, so the first match in the list
            // wins.
            foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == path)
                    return t;
            }
        }
        return child;
    }

    public static GameObject GetChild(Transform parent, string path, bool deep)
    {
        Transform child = GetTransChild(parent, path, deep);
        return child == null ? null : child.gameObject;
    }

    public static T GetChildComponent<T>(Transform parent, string path) where T : Component
    {
        // No deep search here, unlike GetChild.
        Transform child = GetTransChild(parent, path, false);
        return child == null ? null : child.GetComponent<T>();
    }

    public static T[] GetComponents<T>(Transform parent, string path) where T : Component
    {
        Transform child = GetTransChild(parent, path, false);
        return child == null ? null : child.GetComponents<T>();
    }

    public static T GetComponentAddIfNotExist<T>(GameObject obj) where T : Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
            component = obj.AddComponent<T>();
        return component;
    }

    public static void SetObjectAndChildrenLayer(GameObject obj, int layer)
    {
        if (obj == null)
            return;
        // Covers obj itself and inactive descendants too.
        foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
            t.gameObject.layer = layer;
    }
}
