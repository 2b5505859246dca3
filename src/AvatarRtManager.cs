/*
 * An avatar camera's render target: the camera on this object draws into m_rendertexture, which UITexture shows.
 */
using UnityEngine;

public class AvatarRtManager : MonoBehaviour
{
    public RenderTexture m_rendertexture;
    public int width = 512;
    public int height = 512;

    void Awake()
    {
        if (m_rendertexture == null)
            m_rendertexture = new RenderTexture(width, height, 24);
        Camera cam = GetComponent<Camera>();
        if (cam != null)
            cam.targetTexture = m_rendertexture;
    }
}
