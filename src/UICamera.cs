/*
 * The camera that draws the UI: put on it, it makes itself UICamera.uiCamera (used to place UI over world objects).
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
    public static Camera uiCamera;

    void Awake()
    {
        uiCamera = GetComponent<Camera>();
    }

    void OnDestroy()
    {
        if (uiCamera == GetComponent<Camera>())
            uiCamera = null;
    }
}
