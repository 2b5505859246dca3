/*
 * Switches scenes in coroutines and loads scene obstacle block data. LoadScene resets state
 * through Clear and runs LoadSceneExecute. That unloads the current scene by loading "empty",
 * unloads unused assets, waits for the scene's bundle dependencies in bundle mode, and then loads
 * the target scene. Four end flags and their async operations feed one weighted progress value.
 * Block data is cached by name, so asking again for the current block reuses its bytes.
 */
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using IxneLix.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace IxneLix.Common.Resource
{
    public class SceneResMgr : MonoBehaviourSingle<SceneResMgr>
    {
        /// <summary>
        /// Called once when a scene request ends, with the requested name, a success flag and the
        /// extra arguments given to LoadScene.
        /// </summary>
        public delegate void SceneDelegate(string loadName, bool success, params object[] args);
        /// <summary>
        /// reload is false when cached bytes are handed back without loading. bytes is null when no
        /// data could be loaded.
        /// </summary>
        public delegate void BlockDelegate(string blockName, byte[] bytes, bool reload);

        /// <summary>
        /// The four stage weights add up to 1. With both unload stages done, bundles done and the
        /// scene operation at 0.5, the result is 0.2 + 0.2 + 0.15 + 0.3 = 0.85.
        /// </summary>
        public float progress
        {
            get
            {
                return this.unloadscene_progress * 0.2f
                        + this.unloadunuse_progress * 0.2f
                        + this.loadlevel_progress * 0.3f
                        + this.loadlbundle_progress * 0.3f;
            }
        }
        /// <summary>
        /// True from the start of LoadSceneExecute until ActionDelegate runs, including the early
        /// exits.
        /// </summary>
        public bool is_loading { get { return mLoadingScene; } }
        /// <summary>
        /// Set when a level load starts and emptied before the switch to the empty scene, so a
        /// repeat request for the loaded scene can be recognised.
        /// </summary>
        protected string mCurrentSceneName = string.Empty;
        protected bool mLoadingScene = false;

        protected AsyncOperation mLoadSceneOperation = null;
        protected AsyncOperation mUnLoadSceneOperation = null;
        protected AsyncOperation mUnloadUnuseOperation = null;
        protected LoaderBatch mLoadLevelBatch = null;


        //进度
        protected float unloadscene_progress
        {
            // Each stage reports 1 once its end flag is set, the live operation's progress while
            // it runs, and 0 before it starts.
            get
            {
                if (this.mUnLoadSceneEnd)
                    return 1f;
                return this.mUnLoadSceneOperation == null ? 0f : this.mUnLoadSceneOperation.progress;
            }
        }
        protected float unloadunuse_progress
        {
            get
            {
                if (this.mUnloadUnuseEnd)
                    return 1f;
                return this.mUnloadUnuseOperation == null ? 0f : this.mUnloadUnuseOperation.progress;
            }
        }
        protected float loadlevel_progress
        {
            get
            {
                if (this.mLoadSceneEnd)
                    return 1f;
                return this.mLoadSceneOperation == null ? 0f : this.mLoadSceneOperation.progress;
            }
        }
        protected float loadlbundle_progress
        {
            get
            {
                if (this.mLoadBundleEnd)
                    return 1f;
                return this.mLoadLevelBatch == null ? 0f : this.mLoadLevelBatch.progress;
            }
        }
        //state
        protected bool mUnLoadSceneEnd = false;
        /// <summary>
        /// Reset by Clear at the start of every LoadScene, which restarts progress at 0.
        /// </summary>
        protected bool mUnloadUnuseEnd = false;
        protected bool mLoadSceneEnd = false;
        protected bool mLoadBundleEnd = false;


        //block
        protected string m_BlockName = string.Empty;
        /// <summary>
        /// Bytes of the block named m_BlockName. Null means not loaded or failed, which makes the
        /// next LoadBlock for that name try again.
        /// </summary>
        protected byte[] m_BlockData = null;

        /// <summary>
        /// Clear runs first so progress and flags from an earlier load do not leak into this one.
        /// It leaves the current scene name and block cache as they are.
        /// </summary>
        public void LoadScene(string sceneName, SceneDelegate completeFun = null, params object[] args)
        {
            Clear();

            this.StartCoroutine(LoadSceneExecute(sceneName, completeFun, args));
        }

        /// <summary>
        /// Also drops the reference to the level batch without calling RemoveReference on it.
        /// </summary>
        public override void Clear()
        {
            mLoadSceneOperation = null;
            mUnLoadSceneOperation = null;
            mUnloadUnuseOperation = null;
            mLoadingScene = false;

            mUnLoadSceneEnd = false;
            mUnloadUnuseEnd = false;
            mLoadSceneEnd = false;
            mLoadBundleEnd = false;
            mLoadLevelBatch = null;
        }

        protected IEnumerator LoadSceneExecute(string sceneName, SceneDelegate completeFun = null, params object[] args)
        {
            mLoadingScene = true;
            if (string.IsNullOrEmpty(sceneName))
            {
                yield return 0;
                ActionDelegate(completeFun, sceneName, false, args);
                yield break;
            }

            // Asking for the scene already loaded reports success one frame later without
            // unloading or reloading anything.
            if (string.Equals(sceneName, mCurrentSceneName))
            {
                yield return 0;
                mUnLoadSceneEnd = mUnloadUnuseEnd = mLoadSceneEnd = mLoadBundleEnd = true;
                ActionDelegate(completeFun, sceneName, true, args);
                yield break;
            }

            // The steps run strictly in order: the old scene goes first, then unused assets are
            // released, then the new scene is loaded.
            yield return this.StartCoroutine(UnLoadScene(sceneName));
            yield return this.StartCoroutine(LoadLevelAsync(sceneName));

            bool loaded = mLoadSceneOperation != null;
            if (!loaded) mCurrentSceneName = string.Empty;
            ActionDelegate(completeFun, sceneName, loaded, args);
        }

        public IEnumerator UnLoadScene(string sceneName)
        {
            yield return this.StartCoroutine(UnloadSceneAsync(sceneName));
            yield return this.StartCoroutine(UnloadUnusedAssets());
        }

        protected IEnumerator UnloadSceneAsync(string sceneName)
        {
            // With no scene loaded there is nothing to leave, so the stage is marked done and
            // counts fully in progress.
            if (string.IsNullOrEmpty(mCurrentSceneName))
            {
                this.mUnLoadSceneEnd = true;
                yield break;
            }

            // Leaving through the scene named "empty" replaces the current scene in single mode
            // before the new one loads.
            mCurrentSceneName = string.Empty;
            yield return mUnLoadSceneOperation = SceneManager.LoadSceneAsync("empty");
            mUnLoadSceneEnd = true;
        }

        protected IEnumerator LoadLevelAsync(string sceneName)
        {
            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_AssetBundle)
            {
                //等待依赖res下载取完成
                string[] deps = IxneLix.Resources.BundleDependciesMgr.GetInstance().GetSceneRes(sceneName);
                if (deps != null && deps.Length > 0)
                {
                    // The loader's max count is raised to 10 while the scene dependencies
                    // download, then set back to 1 afterwards.
                    LoaderManager.GetInstance().maxCount = 10;

                    mLoadLevelBatch = LoaderManager.GetInstance().LoadBatchAsset(deps, null, false,
                        IxneLix.Common.Load.EResType.AssetType_Scene);
                    // The reference keeps the dependency batch held through LoadSceneAsync. It is
                    // released only after the scene has loaded.
                    mLoadLevelBatch.AddReference();
                    yield return this.StartCoroutine(mLoadLevelBatch.Wating());

                    LoaderManager.GetInstance().maxCount = 1;
                    mLoadLevelBatch.LoadAllDeps();
                }
            }
            // Set in both loader modes, so in local mode the bundle stage counts as complete.
            this.mLoadBundleEnd = true;
            // The name is recorded before the load finishes, so a request for the same scene made
            // during the load is treated as already loaded.
            this.mCurrentSceneName = sceneName;
            yield return this.mLoadSceneOperation = SceneManager.LoadSceneAsync(sceneName);
            this.mLoadSceneEnd = true;
            if (this.mLoadLevelBatch != null)
            {
                this.mLoadLevelBatch.RemoveReference();
            }
        }

        protected IEnumerator UnloadUnusedAssets()
        {
            // Runs after the switch to the empty scene, so assets used only by the old scene can
            // be released.
            yield return mUnloadUnuseOperation = UnityEngine.Resources.UnloadUnusedAssets();
            mUnloadUnuseEnd = true;
        }

        /// <summary>
        /// mLoadingScene is cleared whether or not a callback exists. An exception from the
        /// callback is logged and does not leave the flag set.
        /// </summary>
        protected void ActionDelegate(SceneDelegate completeFun, string loadName, bool success, params object[] args)
        {
            if (completeFun == null)
            {
                mLoadingScene = false;
                return;
            }
            
            try
            {
                completeFun(loadName, success, args);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.ToString());
            }

            mLoadingScene = false;
        }


        /// <summary>
        /// An empty name clears the cache and calls back with null bytes. A cached name with data
        /// calls back at once with reload false. Anything else loads in a coroutine and calls back
        /// afterwards.
        /// </summary>
        public void LoadBlock(string blockName, BlockDelegate fun)
        {
            if (string.IsNullOrEmpty(blockName))
            {
                this.m_BlockName = blockName;
                this.m_BlockData = null;
                ActionBlockDelegate(fun);
                return;
            }

            if (string.Equals(this.m_BlockName, blockName)
                && this.m_BlockData != null)
            {
                ActionBlockDelegate(fun, false);
                return;
            }

            this.StartCoroutine(LoadBlockExecute(blockName, fun));
        }

        protected IEnumerator LoadBlockExecute(string blockName, BlockDelegate fun)
        {
            yield return this.StartCoroutine(LoadBlockAsync(blockName));
            ActionBlockDelegate(fun);
        }

        protected IEnumerator LoadBlockAsync(string blockName)
        {
            if (string.IsNullOrEmpty(blockName))
            {
                yield break;
            }
            // The name is stored before loading. On failure the name remains with null data, so
            // the cache check in LoadBlock does not match and the next call retries.
            this.m_BlockName = blockName;
            this.m_BlockData = null;

            if (ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local)
            {
                // Local mode reads "{SceneBlockFolder}/{name}.obs" synchronously, so this
                // coroutine ends in the same frame.
                string path = string.Format("{0}/{1}.obs", ResourcesSetting.SceneBlockFolder, blockName);
                if (System.IO.File.Exists(path))
                    this.m_BlockData = System.IO.File.ReadAllBytes(path);
                yield break;
            }

            //bundle
            string bundlePath = string.Format("{0}/{1}_obs{2}", ResourcesSetting.BundleBlockFolder, blockName.ToLower(), ResourcesSetting.BundleExtensions);
            // In bundle mode the name is lowercased, so "Town" loads
            // "{BundleBlockFolder}/town_obs{BundleExtensions}" and then the text asset "town" from
            // it.
            var loader = LoaderManager.GetInstance().Load(bundlePath, null, false,
                IxneLix.Common.Load.EResType.AssetType_Block, AssetPathType.Type_RunAssets, false);
            yield return this.StartCoroutine(loader.Wating());
            // On a loader error the data stays null. The caller's callback still runs afterwards
            // and receives null bytes.
            if (!loader.isDone || !string.IsNullOrEmpty(loader.error))
            {
                yield break;
            }

            var asset = loader.Load<UnityEngine.TextAsset>(blockName.ToLower());
            if (asset == null)
            {
                yield break;
            }
            this.m_BlockData = asset.bytes;
        }
        /// <summary>
        /// reload defaults to true for fresh loads and is false only for the cache hit in
        /// LoadBlock. Exceptions from the callback are logged, not rethrown.
        /// </summary>
        protected void ActionBlockDelegate(BlockDelegate fun, bool reload = true)
        {
            if (fun == null)
            {
                return;
            }

            try
            {
                fun(this.m_BlockName, this.m_BlockData, reload);
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex.ToString());
            }
        }
    }
}
