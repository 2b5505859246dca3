/*
 * Forwards share requests to SDKManager.SDKShare from a lazily created singleton that persists
 * across scenes. Webpage shares pass every text and link field with the value 1, while image and
 * screenshot shares pass 0 and fill only one image slot. ShareScreenShot stores the platform, QR
 * URL, corner, scale and rectangle in fields. It then either captures at once or runs a coroutine
 * that downloads the QR image, shrinks it, reads the screen at the end of the frame and stamps the
 * QR in a corner. Both paths write PNG-encoded bytes to ScreenCapture.jpg under
 * Application.persistentDataPath and share that file path.
 */
using System.IO;
using UnityEngine;

public class ShareManager : MonoBehaviour
{
    /// <summary>
    /// 实例
    /// </summary>
    private static ShareManager _instance;
    public static ShareManager instance
    {
        get
        {
            // Creates the host GameObject on first access and keeps it across scene loads.
            if (_instance == null)
            {
                var go = new GameObject("ShareManager");
                Object.DontDestroyOnLoad(go);
                _instance = go.AddComponent<ShareManager>();
            }

            return _instance;
        }
    }


    public void ShareWebpage(string platform, string title, string titleUrl, string content, string url, string imgPath, string imgUrl, string sourceName, string sourceUrl)
    {
        SDKManager.instance.SDKShare(platform, 1, title, titleUrl, content, url, imgPath, imgUrl, sourceName, sourceUrl);
    }

    public void ShareImage(string platform, string imgUrl)
    {
        // The image URL goes in the imgUrl slot, whereas screenshots pass a local file in the
        // imgPath slot.
        SDKManager.instance.SDKShare(platform, 0, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, imgUrl, string.Empty, string.Empty);
    }

    private string m_platform = string.Empty;
    private string m_QrCodeUrl = string.Empty;
    private int m_QrCodeDir = 0;

    private int m_Scale = 5;
    private Rect m_Rect;

    protected static ShareManager mInstance = null;

    public void ShareScreenShot(string platform, int x, int y, int width, int height, string qrCodeUrl, int scale, int direction)
    {
        // Clear does not touch m_Scale or m_Rect; both are overwritten just below.
        Clear();
        m_platform = platform;
        m_QrCodeUrl = qrCodeUrl;
        m_QrCodeDir = direction;
        m_Scale = scale;
        m_Rect = new Rect(x, y, width, height);
        if (!string.IsNullOrEmpty(m_QrCodeUrl))
        {
            // The coroutine is started by name and reads its inputs from the fields set above.
            StartCoroutine("AddQRCode2ScreenShot");
        }
        else
        {
            CaptureScreenshot2(new Rect(x, y, width, height));
        }
    }

    private void Clear()
    {
        m_platform = string.Empty;
        m_QrCodeUrl = string.Empty;
        m_QrCodeDir = 0;
    }


    //二维码图片
    private Texture2D tQrCode;
    System.Collections.IEnumerator AddQRCode2ScreenShot()
    {
        var www = new WWW(m_QrCodeUrl);
        yield return www;

        //根据二维码大小, 缩小
        int size = (int)(m_Rect.width < m_Rect.height ? m_Rect.width : m_Rect.height);
        size = size / m_Scale;
        tQrCode = new Texture2D(size, size, TextureFormat.ARGB32, false);
        // Loading the downloaded image changes the texture to the image's own size, so it is
        // resampled below.
        www.LoadImageIntoTexture(tQrCode);
        www.Dispose();
        Color[] scaled = new Color[size * size];
        for (int i = 0; i < scaled.Length; i++)
        {
            // Samples the loaded image bilinearly at the pixel centres of a size×size grid; index
            // i maps to column i % size and row i / size.
            scaled[i] = tQrCode.GetPixelBilinear((i % size + 0.5f) / size, (i / size + 0.5f) / size);
        }
        // Brings the texture back to size×size before the resampled pixels are written.
        tQrCode.Resize(size, size);
        tQrCode.SetPixels(scaled);

        //读取帧缓冲前等到帧末
        yield return new WaitForEndOfFrame();

        //创建截图纹理
        Texture2D screenShot = new Texture2D((int)m_Rect.width, (int)m_Rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(m_Rect, 0, 0);

        //左上 (纹理原点在左下)
        if (m_QrCodeDir == 1)
        {
            // Each corner uses size as its offset; with the 720×1280 example, this case writes at
            // (0, 1136) and the top-right case at (576, 1136).
            screenShot.SetPixels(0, screenShot.height - size, tQrCode.width, tQrCode.height, tQrCode.GetPixels());
        }
        //左下
        if (m_QrCodeDir == 2)
        {
            screenShot.SetPixels(0, 0, tQrCode.width, tQrCode.height, tQrCode.GetPixels());
        }
        //右下
        if (m_QrCodeDir == 3)
        {
            screenShot.SetPixels(screenShot.width - size, 0, tQrCode.width, tQrCode.height, tQrCode.GetPixels());
        }
        //右上
        if (m_QrCodeDir == 4)
        {
            screenShot.SetPixels(screenShot.width - size, screenShot.height - size, tQrCode.width, tQrCode.height, tQrCode.GetPixels());
        }

        screenShot.Apply();

        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/ScreenCapture.jpg";
        // The same file is overwritten by every screenshot share.
        File.WriteAllBytes(filename, bytes);
        Debug.LogError(string.Format("截屏了一张图片: {0}", filename));
        // 最后分享, 素材
        SDKManager.instance.SDKShare(m_platform, 0, string.Empty, string.Empty, string.Empty, string.Empty, filename, string.Empty, string.Empty, string.Empty);
    }

    Texture2D CaptureScreenshot2(Rect rect)
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/ScreenCapture.jpg";
        File.WriteAllBytes(filename, bytes);
        Debug.LogError(string.Format("截屏了一张图片: {0}", filename));
        SDKManager.instance.SDKShare(m_platform, 0, string.Empty, string.Empty, string.Empty, string.Empty, filename, string.Empty, string.Empty, string.Empty);
        // The captured texture is returned after the share call.
        return screenShot;
    }

    /// <summary>
    /// 添加水印素材
    /// </summary>
    /// <param name="p_new_pic">png形式的素材</param>
    Texture2D addPic(Texture2D p_org_pic, Texture2D p_new_pic, int p_x, int p_y)
    {
        int new_pic_w = p_new_pic.width;
        int new_pic_h = p_new_pic.height;

        p_org_pic.SetPixels(p_x, p_y, new_pic_w, new_pic_h, p_new_pic.GetPixels());
        p_org_pic.Apply();

        return p_org_pic;
    }

}
