using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A finger signature on a RawImage: a drag draws a line into the image's texture. The points, as positions in the
/// rect from 0 to 1, are kept in UVPath (a stroke ends with PenUp), so Simulate can write the same signature again;
/// SaveTexture keeps the picture as a PNG under the persistent data path, LoadSelfTexture shows it again.
/// </summary>
[RequireComponent(typeof(RawImage))]
public class SignatureTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static readonly Vector2 PenUp = new Vector2(-1f, -1f);

    public int textureWidth = 512;
    public int textureHeight = 256;
    public int brushSize = 2;
    public Color inkColor = Color.black;
    /// <summary>Points drawn per frame when a path is written again.</summary>
    public int simulateStep = 4;

    public List<Vector2> UVPath = new List<Vector2>();

    private Action m_OnBegin;
    private Action m_OnEnd;
    private Action<Vector2> m_OnMove;
    private Texture2D m_Texture;
    private Vector2 m_Last = PenUp;

    public void RegisterCallback(Action onBegin, Action onEnd, Action<Vector2> onMove)
    {
        m_OnBegin = onBegin;
        m_OnEnd = onEnd;
        m_OnMove = onMove;
    }

    private Texture2D Texture
    {
        get
        {
            if (m_Texture == null)
            {
                m_Texture = new Texture2D(textureWidth, textureHeight);
                Clear();
                GetComponent<RawImage>().texture = m_Texture;
            }
            return m_Texture;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_Last = PenUp;
        Draw(eventData);
        if (m_OnBegin != null)
            m_OnBegin();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Draw(eventData);
        if (m_OnMove != null)
            m_OnMove(eventData.position);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_Last = PenUp;
        UVPath.Add(PenUp);
        if (m_OnEnd != null)
            m_OnEnd();
    }

    private void Draw(PointerEventData eventData)
    {
        RectTransform rt = (RectTransform)transform;
        Vector2 local;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out local))
            return;
        Rect r = rt.rect;
        Vector2 uv = new Vector2(Mathf.Clamp01((local.x - r.xMin) / r.width), Mathf.Clamp01((local.y - r.yMin) / r.height));
        UVPath.Add(uv);
        DrawTo(uv);
    }

    /// <summary>Draws a line from the last point (a dot after PenUp) to uv.</summary>
    private void DrawTo(Vector2 uv)
    {
        if (uv == PenUp)
        {
            m_Last = PenUp;
            return;
        }
        Texture2D tex = Texture;
        Vector2 to = new Vector2(uv.x * (tex.width - 1), uv.y * (tex.height - 1));
        Vector2 from = m_Last == PenUp ? to : new Vector2(m_Last.x * (tex.width - 1), m_Last.y * (tex.height - 1));
        int steps = Mathf.Max(1, Mathf.CeilToInt(Vector2.Distance(from, to)));
        for (int s = 0; s <= steps; s++)
        {
            Vector2 p = Vector2.Lerp(from, to, s / (float)steps);
            for (int x = -brushSize; x <= brushSize; x++)
                for (int y = -brushSize; y <= brushSize; y++)
                    tex.SetPixel(Mathf.RoundToInt(p.x) + x, Mathf.RoundToInt(p.y) + y, inkColor);
        }
        tex.Apply();
        m_Last = uv;
    }

    private void Clear()
    {
        Color[] blank = new Color[m_Texture.width * m_Texture.height];
        for (int i = 0; i < blank.Length; i++)
            blank[i] = Color.clear;
        m_Texture.SetPixels(blank);
        m_Texture.Apply();
        m_Last = PenUp;
    }

    public void ResetSignature()
    {
        UVPath.Clear();
        ResetImmediately();
    }

    public void ResetImmediately()
    {
        if (Texture != null)
            Clear();
    }

    /// <summary>Writes the path again, a few points a frame, then calls done.</summary>
    public IEnumerator Simulate(List<Vector2> path, Action done)
    {
        ResetImmediately();
        List<Vector2> points = new List<Vector2>(path);
        for (int i = 0; i < points.Count; i++)
        {
            DrawTo(points[i]);
            if (i % simulateStep == simulateStep - 1)
                yield return null;
        }
        if (done != null)
            done();
    }

    private static string GetPath(string name)
    {
        return string.Format("{0}/signature/{1}.png", Application.persistentDataPath, name);
    }

    public void SaveTexture(string name)
    {
        string path = GetPath(name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Texture.EncodeToPNG());
    }

    /// <summary>Shows the signature saved under name, read by the given behaviour as a file request.</summary>
    public void LoadSelfTexture(string name, MonoBehaviour runner)
    {
        runner.StartCoroutine(Load(GetPath(name)));
    }

    private IEnumerator Load(string path)
    {
        if (!File.Exists(path))
            yield break;
        WWW www = new WWW(path);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture.LoadImage(www.bytes);
            Texture.Apply();
        }
        www.Dispose();
    }
}
