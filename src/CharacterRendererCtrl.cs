/*
 * Forwards Unity's visibility messages for the renderer on this object to two callbacks;
 * CharacterBase attaches it to its skinned mesh to track whether the character is on screen.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色Renderer检测
/// </summary>
public class CharacterRendererCtrl : MonoBehaviour
{
    private Action CallbackOnVisible;
    private Action CallbackOnInvisible;

    void OnBecameVisible()
    {
        if (CallbackOnVisible != null)
        {
            CallbackOnVisible();
        }
    }

    private void OnBecameInvisible()
    {
        if (CallbackOnInvisible != null)
        {
            CallbackOnInvisible();
        }
    }

    /// <summary>
    /// Each call replaces both callbacks, and a null callback is simply not invoked.
    /// </summary>
    public void RegisterCallback(Action visible,Action invisible)
    {
        CallbackOnVisible = visible;
        CallbackOnInvisible = invisible;
    }
}
