/*
 * Starts the Facebook SDK when init is called, passing callbacks that only log when initialization
 * finishes and when Unity is hidden or shown.
 */
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Class for managing Facebook operations
/// </summary>
public class FaceBookManager
{
    static public void init()
    {
        FB.Init(OnInitComplete, OnHideUnity);
    }

    static private void OnInitComplete()
    {
        Debug.Log("OnInitComplete FaceBook Init completed");
    }

    static private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("OnHideUnity");
    }
}
