/*
 * Answers which asset bundles must be loaded for a named resource by reading one
 * AssetBundleManifest per resource category. Init either finishes at once when resources load
 * locally, or builds a list of manifest bundle paths alongside a parallel list of categories and
 * loads them as one batch through LoaderManager. OnAllConfigLoaded stores each manifest by
 * category and then calls the init callback once. After that, GetRes and its per-category wrappers
 * return the resource's bundle path followed by the paths of all its dependencies, all under that
 * category's folder.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using System.Collections.Generic;

namespace IxneLix.Resources
{
    public class BundleDependciesMgr
    {
        /// <summary>
        /// Category keys for mAllManifest; None marks an entry that is skipped.
        /// </summary>
        public enum BundleType
        {
            None = -1,
            Particle = 0,
            UIPrefab,
            UIIcon,
            Audio,
            Cinema,
            Scene,
            Spine,

        }

        public delegate void VOIDDelegate();

        /// <summary>
        /// Lazily created instance shared by all callers of GetInstance.
        /// </summary>
        private static BundleDependciesMgr m_Inst;

        public static BundleDependciesMgr GetInstance()
        {
            if (m_Inst == null)
            {
                m_Inst = new BundleDependciesMgr();

            }
            return m_Inst;
        }

        /// <summary>
        /// Callback run once after initialisation finishes, then cleared.
        /// </summary>
        public VOIDDelegate onInitHandler;

        /// <summary>
        /// Set once loading is over, whether or not any manifest loaded; Wating waits on it.
        /// </summary>
        private bool mLoaded = false;

        public bool loaded
        {
            get
            {
                return mLoaded;
            }
        }

        /// <summary>
        /// mAllConfig and mAllConfigType are parallel: the manifest path at index i belongs to the
        /// category at index i.
        /// </summary>
        private List<string> mAllConfig = new List<string>();
        private List<BundleType> mAllConfigType = new List<BundleType>();
        private Dictionary<BundleType, AssetBundleManifest> mAllManifest = new Dictionary<BundleType, AssetBundleManifest>();

        /// <summary>
        /// Returns null when no manifests are stored or the category has none; Init never registers
        /// Cinema or Scene, so lookups for those always return null.
        /// </summary>
        private AssetBundleManifest GetManifest(BundleType bundleType)
        {
            if (mAllManifest == null || mAllManifest.Count < 1)
            {
                return null;
            }
            AssetBundleManifest bundle = null;
            mAllManifest.TryGetValue(bundleType, out bundle);
            return bundle;
        }

        /// <summary>
        /// Skips an empty folder or None. The manifest bundle inside a folder is named after the
        /// folder, e.g. "bundles/fx" yields "bundles/fx/fx".
        /// </summary>
        private void AddBundleType(string path, BundleType type)
        {
            if (string.IsNullOrEmpty(path) || type == BundleType.None)
            {
                return;
            }
            string name = Path.GetFileNameWithoutExtension(path);
            mAllConfig.Add(string.Format("{0}/{1}", path, name));
            mAllConfigType.Add(type);
            
        }

        /// <summary>
        /// With the local loader there are no manifests: the callback runs immediately, any
        /// exception it throws is logged, and loaded becomes true.
        /// </summary>
        public void Init(VOIDDelegate fun)
        {
            onInitHandler = fun;
            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                if (onInitHandler != null)
                {
                    try
                    {
                        onInitHandler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.ToString());
                    }
                    onInitHandler = null;
                }
                mLoaded = true;
                return;
            }
            AddBundleType(ResourcesSetting.BundleFxFolder, BundleType.Particle);
			AddBundleType(ResourcesSetting.BundleSpineFolder, BundleType.Spine);
            AddBundleType(ResourcesSetting.BundleUIPrefabFolder, BundleType.UIPrefab);
            AddBundleType(ResourcesSetting.BundleUITextureFolder, BundleType.UIIcon);
			AddBundleType(ResourcesSetting.BundleAudioFolder, BundleType.Audio);

            // The batch keeps mAllConfig's order, which LoadAllConfig relies on to pair each
            // loaded manifest with its category.
            MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(mAllConfig.ToArray(), OnAllConfigLoaded, false, EResType.AssetType_Default, AssetPathType.Type_RunAssets);
        }

        /// <summary>
        /// Coroutine that yields one frame at a time until loading has finished.
        /// </summary>
        public IEnumerator Wating()
        {
            while (!mLoaded)
            {
                yield return 0;
            }
        }

        private void OnAllConfigLoaded(LoaderBatch batch)
        {
            LoadAllConfig(batch);
            if (onInitHandler != null)
            {
                try
                {
                    onInitHandler();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                onInitHandler = null;
            }
        }

        private void LoadAllConfig(LoaderBatch batch)
        {
            // Set first so waiters are released even if the batch failed or is incomplete.
            mLoaded = true;
            if (batch == null || !batch.isDone)
            {
                return;
            }
            // Index i pairs the batch's i-th loader with mAllConfigType[i], which holds while the
            // batch keeps one loader per path in path order; failed loaders and bundles without a
            // manifest are skipped.
            for (int i = 0; i < batch.assetCount; i++)
            {
                Loader loader = batch.GetAsset(i);
                if (loader == null || !loader.isDone || !string.IsNullOrEmpty(loader.error))
                {
                    continue;
                }
                // "AssetBundleManifest" is the asset name Unity gives the manifest inside a
                // folder's manifest bundle.
                AssetBundleManifest manifest = loader.Load<AssetBundleManifest>("AssetBundleManifest");
                if (manifest == null)
                {
                    continue;
                }
                BundleType type = BundleType.None;
                if (mAllConfigType != null && mAllConfigType.Count > i)
                {
                    type = mAllConfigType[i];
                }
                if (type == BundleType.None)
                {
                    continue;
                }
                // A later manifest for the same category replaces an earlier one.
                mAllManifest[type] = manifest;
            }
        }

        public string[] GetSceneRes(string sceneName)
        {
            return GetRes(sceneName, BundleType.Scene);
        }

        public string[] GetParticleRes(string particle)
        {
            return GetRes(particle, BundleType.Particle);
        }

		public string[] GetSpineRes(string p_spine)
		{
			return GetRes (p_spine, BundleType.Spine);
		}

        public string[] GetPanelRes(string panel)
        {
            return GetRes(panel, BundleType.UIPrefab);
        }

        public string[] GetIconRes(string panel)
        {
            return GetRes(panel, BundleType.UIIcon);
        }

        public string[] GetAudioRes(string audio)
        {
            return GetRes(audio, BundleType.Audio);
        }

        public string[] GetCinemaRes(string audio)
        {
            return GetRes(audio, BundleType.Cinema);
        }

        /// <summary>
        /// Returns null for an empty name or a category without a manifest. E.g. name "Hero",
        /// extension ".bundle" and Particle folder "bundles/fx" give "bundles/fx/hero.bundle"
        /// first, then one "bundles/fx/&lt;dep&gt;" per name from GetAllDependencies.
        /// </summary>
        public string[] GetRes(string resName, BundleType bundleType)
        {
            AssetBundleManifest manifest = GetManifest(bundleType);
            if (string.IsNullOrEmpty(resName) || manifest == null)
            {
                return null;
            }
            string baseFoder = string.Empty;
            switch (bundleType)
            {
                case BundleType.Particle:
                    baseFoder = ResourcesSetting.BundleFxFolder;
                    break;
                case BundleType.Spine:
                	baseFoder = ResourcesSetting.BundleSpineFolder;
                	break;
                case BundleType.UIPrefab:
                    baseFoder = ResourcesSetting.BundleUIPrefabFolder;
                    break;
                case BundleType.UIIcon:
                    baseFoder = ResourcesSetting.BundleUITextureFolder;
                    break;
                case BundleType.Audio:
                    baseFoder = ResourcesSetting.BundleAudioFolder;
                    break;
                case BundleType.Cinema:
                    baseFoder = ResourcesSetting.BundleCinemaFolder;
                    break;
                case BundleType.Scene:
                    baseFoder = ResourcesSetting.BundleSceneFolder;
                    break;
            }
            List<string> list = new List<string>();
            // Lowercased because Unity stores bundle names in lowercase in the manifest.
            string resBundleName = string.Format("{0}{1}", resName.ToLower(), ResourcesSetting.BundleExtensions);

            list.Add(string.Format("{0}/{1}", baseFoder, resBundleName));
            // GetAllDependencies returns direct and indirect dependencies, and each is prefixed
            // with the same category folder.
            string[] names = manifest.GetAllDependencies(resBundleName);
            for (int i = 0; i < names.Length; i++)
            {
                list.Add(string.Format("{0}/{1}", baseFoder, names[i]));
            }
            return list.ToArray();
        }
    }
}
