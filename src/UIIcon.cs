/*
 * Shows one named icon on the sibling RawImage by taking its material and UV rectangle from a
 * RenderTextureAtlas. The atlas for the current group is created lazily through the static
 * loadRenderTextureAtlas hook. Each icon shown is released back to the atlas when it is replaced
 * or the component is disabled, and requested again on enable.
 */
using System;
using UnityEngine;
using IxneLix.Common.IconAtlas;
using UnityEngine.UI;


[ExecuteInEditMode]
[RequireComponent(typeof(RawImage))]
public class UIIcon : MonoBehaviour
{
    public bool m_isurl = false;

    public delegate RenderTextureAtlas LoadRenderTextureAtlas(string group, bool isurl);

    /// <summary>
    /// Must be set before any icon can show; while it is null the atlas stays null and SetIcon
    /// returns without recording the icon.
    /// </summary>
    public static LoadRenderTextureAtlas loadRenderTextureAtlas = null;

    [SerializeField, HideInInspector]
    private string mGroup = "common";


    private RenderTextureAtlas 	mAtlas;
    private string				mLastIcon;
    private RawImage m_RawImage;

    private void Awake()
    {
        m_RawImage = GetComponent<RawImage>();
    }

   


    /// <summary>
    /// Group to use when creating the image atlas.
    /// </summary>

    public string Group
    {
        get
        {
            return mGroup;
        }
        set
        {
            if (mGroup != value)
            {
                // The current icon is kept aside, released from the old group's atlas, and set
                // again after the atlas is cleared, so the next access loads the new group.
                string temp = mLastIcon;
                SetIcon(null);
                mGroup = value;
                mAtlas = null;
                SetIcon(temp);
            }
        }
    }

    /// <summary>
    /// Set icon file name in the atlas.
    /// </summary>
	public void SetIcon(string icon)
    {
        if (atlas == null)
            return;

        // Skipped while disabled because OnDisable has already released the icon; the name is
        // still recorded so that OnEnable can show it again.
        if (this.enabled && mLastIcon != null)
        {
            try
            {
                atlas.ReleaseIcon(mLastIcon);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.ToString());
            }
        }

        mLastIcon = icon;

        Material mat;
        Rect itemrect;
        if (this.enabled && atlas.GetIcon(icon, null, out mat,out itemrect))
        {
            if(m_RawImage!=null)
            {

                m_RawImage.material = mat;
                m_RawImage.uvRect = itemrect;
            }
        }
    }

    /// <summary>
    /// Atlas property.
    /// </summary>
	private RenderTextureAtlas atlas
    {
        get
        {
            if (mAtlas == null && loadRenderTextureAtlas != null)
                mAtlas = loadRenderTextureAtlas(mGroup, m_isurl);
            return mAtlas;
        }
    }

    void OnEnable()
    {
        if (mLastIcon != null)
            SetIcon(mLastIcon);
    }

    void OnDisable()
    {
        if (atlas == null)
            return;

        if (mLastIcon != null)
            atlas.ReleaseIcon(mLastIcon);

    }
    
  
}
