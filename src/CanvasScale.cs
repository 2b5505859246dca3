using UnityEngine;

/// <summary>
/// Size of the UI canvas in its own units: the screen over the scale factor of the scene's "Canvas".
/// </summary>
public static class CanvasScale
{
    public static float Canvas_Width
    {
        get { return Screen.width / ScaleFactor; }
    }

    public static float Canvas_Height
    {
        get { return Screen.height / ScaleFactor; }
    }

    private static float ScaleFactor
    {
        get
        {
            GameObject obj = GameObject.Find("Canvas");
            Canvas canvas = obj != null ? obj.GetComponent<Canvas>() : null;
            return canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
        }
    }
}
