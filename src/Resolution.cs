/*
 * On start, enlarges the attached orthographic camera so its visible width is at least devWidth
 * world units; it never shrinks the view.
 */
using UnityEngine;

public class Resolution : MonoBehaviour
{
    public float BASE_WIDTH = 1080f;

    public float BASE_HEIGHT = 1920f;

    private const float devHeight = 10.8f;

    private const float devWidth = 19.2f;

    private void Start()
    {
        Camera camera = GetComponent<Camera>();
        if (camera != null)
        {
            // 获取摄像机的正交大小
            float currentSize = camera.orthographicSize;

            // 计算当前屏幕的宽高比
            float aspectRatio = Screen.width * 1f / Screen.height;

            // 计算在当前摄像机视角下的正交视图大小
            float currentOrthographicSize = currentSize * 2 * aspectRatio;

            // Example: size 5.4 at 4:3 shows 14.4 units, so the size becomes 19.2 / (2 × 1.333) =
            // 7.2.
            if (currentOrthographicSize < devWidth)
            {
                // 根据宽度计算摄像机的大小
                camera.orthographicSize = devWidth / (2 * aspectRatio);
            }
        }
    }
}
