/*
 * Transform extension methods that collect a transform's direct children, either into an array or
 * by handing each child to a callback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public static class EditorTransformExtend
{
    public static Transform[] GetChildren(this Transform trans)
    {
        int count = trans.childCount;
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < count; ++i)
        {
            result.Add(trans.GetChild(i));
        }
        return result.ToArray();
    }

    public static void ForeachChild(this Transform trans, Action<Transform> action)
    { 
        if (action == null)
        { 
            return;
        }

        int count = trans.childCount;
        List<Transform> result = new List<Transform>();
        for (int i = 0; i < count; ++i)
        {
            result.Add(trans.GetChild(i));
        }

        // The children are copied out first, so an action that reparents a child cannot shift the
        // GetChild indices and make the loop skip one.
        for (int i = 0; i < result.Count; ++i)
        {
            action(result[i]);
        }
    }
}
