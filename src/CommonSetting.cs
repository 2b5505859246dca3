/*
 * Holds shared UI and error enums plus two asset bundle helpers. One builds a manifest path from a
 * folder. The other swaps a bundle name for its preferred variant, using an AssetBundleManifest
 * that must already be loaded. Variants are ranked by their position in m_Variants.
 */
using UnityEngine;

public class CommonSetting
{
    public enum UIControlType
    {
        UI_None = 0,    UI_Image,       UI_Text,        UI_Button,      UI_RawImage,
        UI_Toggle,      UI_Slider,      UI_Scrollbar,   UI_Dropdow,     UI_InputField,
        UI_ScrollView,  UI_Panel,       UI_WarpContent, UI_GameObject,  UI_ExControl,
        UI_RectTransform,               UI_MiniMapPos,  UI_DotItem,     UI_Icon,        UI_Texture,
        UI_Spine,

        /// <summary>
        /// UI_Self is pinned at -100 so it stays apart from the sequential values, which run from
        /// UI_None at 0 up to UI_Spine at 20.
        /// </summary>
        UI_Self              = -100,   //custom ui   
    };

    public enum ErroCode
    {
        Err_Noerr,                           // 0
        Err_UIerr,                           // 1
    };

    public static string BundleLuaFolder = "lua";

    #region ab包 设置

    /// <summary>
    /// Variant preference order: when several variants of one bundle exist, the one with the lower
    /// index here wins.
    /// </summary>
    private static string[] m_Variants = { };


    public static string GetAssetBundleManifestPath(string folder)
    {
        if(string.IsNullOrEmpty(folder))
        {
            return string.Empty;
        }

        // The last path segment is repeated as the manifest asset name, so "AssetBundles/Android"
        // gives "AssetBundles/Android/Android"; a folder without '/' gives "x/x" because
        // LastIndexOf returns -1.
        string assetName = folder.Substring(folder.LastIndexOf('/') + 1);
        string manifestPath = string.Format("{0}/{1}", folder, assetName);

        return manifestPath;
   }

    public static string RemapVariantName(AssetBundleManifest bundleManifest, string assetBundleName)
    {
        if (bundleManifest == null)
        {
            Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
            return assetBundleName;
        }

        string[] bundlesWithVariant = bundleManifest.GetAllAssetBundlesWithVariant();

        // If the bundle is not among the bundles with a variant, no remapping is needed.
        if (System.Array.IndexOf(bundlesWithVariant, assetBundleName) < 0)
        {
            return assetBundleName;
        }

        // The text before the first dot is treated as the base name and the next part as the
        // variant, so "ui.hd" is split into "ui" and "hd".
        string[] split = assetBundleName.Split('.');

        int bestFit = int.MaxValue;
        int bestFitIndex = -1;
        // Loop all the assetBundles with variant to find the best fit variant assetBundle.
        for (int i = 0; i < bundlesWithVariant.Length; i++)
        {
            string[] curSplit = bundlesWithVariant[i].Split('.');
            if (curSplit[0] != split[0])
            {
                continue;
            }

            int found = System.Array.IndexOf(m_Variants, curSplit[1]);

            // Keeps the candidate whose variant appears earliest in m_Variants; unlisted variants
            // are skipped, and if none match, the name is returned unchanged.
            if (found != -1 && found < bestFit)
            {
                bestFit = found;
                bestFitIndex = i;
            }
           
        }

        if (bestFitIndex != -1)
        {
            return bundlesWithVariant[bestFitIndex];
        }
        else
        {
            return assetBundleName;
        }
    }

    #endregion
}
