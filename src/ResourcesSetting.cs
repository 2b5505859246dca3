/*
 * How this build loads its resources, and the folder names: local mode reads Assets/Resources ({Prefab*Folder}/name),
 * bundle mode reads {BundleFolder}/{Bundle*Folder}/name{BundleExtensions} under ResourcesPath.localBundlePath.
 */
public static class ResourcesSetting
{
    public static ELoaderType LoaderType = ELoaderType.LoaderType_Local;
    /// <summary>Where the Lua side's protobuf data is read from.</summary>
    public static ELoaderType TempLoaderType = ELoaderType.LoaderType_Local;

    public static string BundleExtensions = ".bundle";
    public static string BundleFolder = "bundles";
    public static string BundleFxFolder = "fx";
    public static string BundleSpineFolder = "spine";
    public static string BundleUIPrefabFolder = "ui";
    public static string BundleUITextureFolder = "uitexture";
    public static string BundleAudioFolder = "audio";
    public static string BundleCinemaFolder = "cinema";
    public static string BundleSceneFolder = "scene";
    public static string BundleBlockFolder = "block";
    public static string BundleUIPrefabResFolder = "uires/";
    public static string BundleConfPBFolder = "confpb";
    public static string LuaPBFolder = "LuaPB";

    public static string PrefabUIFolder = "UI";
    public static string PrefabFxFolder = "prefab/fx";
    public static string PrefabSpineFolder = "prefab/spine";
    public static string SceneBlockFolder = "scene/block";
}
