/*
 * A raw image whose texture is named: SetTexture(name) asks loadTextureRes (set by PanelCoreManager to UIResMgr's
 * loader) and shows what it hands back; SetTexture(RenderTexture) shows a render target (avatars).
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITexture : RawImage
{
    public static Action<string, Action<Texture>> loadTextureRes;

    private string m_TexName;

    public void SetTexture(string texName)
    {
        if (string.IsNullOrEmpty(texName) || loadTextureRes == null)
            return;
        m_TexName = texName;
        loadTextureRes(texName, (Texture tex) =>
        {
            // a later request wins over one still loading
            if (this != null && m_TexName == texName)
                texture = tex;
        });
    }

    public void SetTexture(RenderTexture rt)
    {
        m_TexName = null;
        texture = rt;
    }
}
