using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Resources;
using UnityEngine;
using Spine.Unity;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;


namespace IxneLix.Common.Resource
{
    internal class UIResMgr : MonoBehaviourSingle<UIResMgr>
    {

        public enum EUIType
        {
            UI_Unknown,
            UI_Panel,
            UI_Image,
            UI_Icon,
            UI_UrlIcon,
            UI_Spine,
        }

        protected Dictionary<string, LoaderBatch> mPanelLoaderList = new Dictionary<string, LoaderBatch>();
        protected Dictionary<string, LoaderBatch> mImageLoaderList = new Dictionary<string, LoaderBatch>();
        protected Dictionary<string, LoaderBatch> mIconLoaderList = new Dictionary<string, LoaderBatch>();

        protected Dictionary<string, Texture> mTempTextureList = new Dictionary<string, Texture>();

        protected Dictionary<string, SkeletonDataAsset> mTempSpineList = new Dictionary<string, SkeletonDataAsset>();

        public UIResMgr()
        {

        }

        public void Init()
        {

        }

        public override void Clear()
        {
            mTempTextureList.Clear();

            mTempSpineList.Clear();
        }

        internal void LoadPanel(string panelName, Action<string, GameObject> callBack)
        {
            if (string.IsNullOrEmpty(panelName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Panel Error, name is null !");
#endif
                return;
            }

            LoaderBatch batch = this.GetBatchFromName(panelName, EUIType.UI_Panel, callBack);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Panel Error, batch is null for panel name = {0} !", panelName));
#endif
                return;
            }
        }

        internal void LoadImage(string atlasTexName, string spriteName, Action<Sprite> callBack)
        {
            if (string.IsNullOrEmpty(atlasTexName) || string.IsNullOrEmpty(spriteName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Image Error, param error !");
#endif
                return;
            }

            string bundleName = string.Empty;

            string[] strArry = atlasTexName.Split('-');

            if (strArry.Length >1)
            {
                bundleName = strArry[1];
            }
            else if (strArry.Length > 0)
            {
                bundleName = strArry[0];
            }
            
            StartCoroutine(LoadImageAsync(bundleName, spriteName, callBack));
        }

        private IEnumerator LoadImageAsync(string bundleName, string spriteName, Action<Sprite> callBack)
        {
            if (string.IsNullOrEmpty(bundleName) || string.IsNullOrEmpty(spriteName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Image Error, name is null !");
#endif
                this.LoadTempImage(spriteName, callBack);
                yield break;
            }

            LoaderBatch batch = this.GetBatchFromName(bundleName, EUIType.UI_Image, null);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Image Error, image loaderBatch is null for BundleName = {0} !", bundleName));
#endif
                this.LoadTempImage(spriteName, callBack);
                yield break;
            }

            yield return StartCoroutine(batch.Wating());

            try
            {
                LoadImageCallBack(spriteName, batch, callBack);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        private void LoadImageCallBack(string spriteName, LoaderBatch batch, Action<Sprite> callBack)
        {
            if (batch == null)
            {
                this.LoadTempImage(spriteName, callBack);
                return;
            }

            string name = batch.GetParameter<string>(0);

            EUIType eUIType = batch.GetParameter<EUIType>(1);

            if (string.IsNullOrEmpty(name) || eUIType != EUIType.UI_Image)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("OnImageLoadComplete error, panel name = {0} !", name));
#endif
                this.LoadTempImage(spriteName, callBack);
                return;
            }

            if (!batch.isDone || batch.isError || batch.assetCount < 1)
            {
                this.LoadTempImage(spriteName, callBack);
                return;
            }

            Loader loader = batch.GetAsset(0);
            if (loader == null)
            {
                this.LoadTempImage(spriteName, callBack);
                return;
            }

            // Load image
            Sprite spr = loader.Load<Sprite>(spriteName);
            if (spr == null)
            {
                this.LoadTempImage(spriteName, callBack);
                return;
            }

            if (callBack != null)
            {
                callBack(spr);
            }
        }

        internal void LoadIcon(string iconName, Action<Texture,bool> callBack)
        {
            if (string.IsNullOrEmpty(iconName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Icon Error, image name is null !");
#endif
                return;
            }

            StartCoroutine(LoadIconAsync(iconName, (Loader loader) =>
            {
                this.OnIconLoadComplete(iconName, loader, callBack);
            }));
        }

        internal void LoadUrlIcon(string iconName, Action<Texture, bool> callBack)
        {
            if (string.IsNullOrEmpty(iconName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Icon Error, image name is null !");
#endif
                return;
            }

            StartCoroutine(LoadUrlIconAsync(iconName, (Loader loader) =>
            {
                this.OnIconLoadComplete(iconName, loader, callBack);
            }));
        }

        private void OnIconLoadComplete(string resName, Loader loader, Action<Texture, bool> callBack)
        {
            if (string.IsNullOrEmpty(resName) || loader == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning(string.Format("OnIconLoadComplete error, image name = {0} !", resName));
#endif
                this.LoadTempIcon(resName, callBack);
                return;
            }

            Texture tex = loader.texture;
            if (tex == null)
            {
                tex = loader.Load<Texture>(resName);
            }

            if (tex == null)
            {
                this.LoadTempIcon(resName, callBack);
                return;
            }

            if (callBack != null)
                callBack(tex, true);
        }

        internal void LoadTexture(string texName, Action<Texture> callBack)
        {
            if (string.IsNullOrEmpty(texName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Texture Error, texture name is null !");
#endif
                return;
            }

            StartCoroutine(LoadIconAsync(texName, (Loader loader) =>
            {
                this.OnTextureLoadComplete(texName, loader, callBack);
            }));

        }

        private void OnTextureLoadComplete(string resName, Loader loader, Action<Texture> callBack)
        {
            if (string.IsNullOrEmpty(resName) || loader == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning(string.Format("OnTextureLoadComplete error, image name = {0} !", resName));
#endif
                this.LoadTempTexture(resName, callBack);
                return;
            }

            Texture tex = loader.Load<Texture>(resName);

            if (tex == null)
            {
                this.LoadTempTexture(resName, callBack);
                return;
            }

            if (callBack != null)
                callBack(tex);
        }

        private IEnumerator LoadIconAsync(string iconName, Action<Loader> callBack)
        {
            if (string.IsNullOrEmpty(iconName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Icon Error, name is null !");
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            LoaderBatch batch = this.GetBatchFromName(iconName, EUIType.UI_Icon, null);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Icon Error, image loaderBatch is null for name = {0} !", iconName));
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            yield return StartCoroutine(batch.Wating());

            try
            {
                LoadIconCallBack(iconName, batch, callBack);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        private IEnumerator LoadUrlIconAsync(string iconName, Action<Loader> callBack)
        {
            if (string.IsNullOrEmpty(iconName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Icon Error, name is null !");
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            LoaderBatch batch = this.GetBatchFromName(iconName, EUIType.UI_UrlIcon, null,true);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Icon Error, image loaderBatch is null for name = {0} !", iconName));
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            yield return StartCoroutine(batch.Wating());

            try
            {
                LoadIconCallBack(iconName, batch, callBack);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        private void LoadIconCallBack(string iconName, LoaderBatch batch, Action<Loader> callBack)
        {
            if (batch == null)
            {
                if (callBack != null)
                    callBack(null);
                return;
            }

            string name = batch.GetParameter<string>(0);

            EUIType eUIType = batch.GetParameter<EUIType>(1);

            if (string.IsNullOrEmpty(name) || (eUIType != EUIType.UI_Icon  && eUIType != EUIType.UI_UrlIcon))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("OnIconLoadComplete error, panel name = {0} !", name));
#endif
                if (callBack != null)
                    callBack(null);
                return;
            }

            if (!batch.isDone || batch.isError || batch.assetCount < 1)
            {
                if (callBack != null)
                    callBack(null);
                return;
            }

            Loader loader = batch.GetAsset(0);

            if (callBack != null)
                callBack(loader);
        }

        protected void DestoryIcon(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            LoaderBatch batch = null;

            if (this.mIconLoaderList.TryGetValue(name, out batch))
            {
                batch.completeHandler = null;
                batch.refCount = 0;
                this.mIconLoaderList.Remove(name);
            }
        }

        private void LoadTempImage(string imgName, Action<Sprite> callBack)
        {
            if (callBack != null)
                callBack(null);
        }

        private void LoadTempIcon(string imgName, Action<Texture,bool> callBack)
        {
            Texture texture = this.GetTempTexture(imgName);
            if (callBack != null)
                callBack(texture, false);
        }

        private void LoadTempTexture(string texName, Action<Texture> callBack)
        {
            Texture texture = this.GetTempTexture(texName);
            if (callBack != null)
                callBack(texture);
        }

        private Texture GetTempTexture(string imgName)
        {
            string texName = string.Empty;
            if (string.IsNullOrEmpty(imgName))
            {
                texName = "default";
            }
            else if (imgName.Contains("skill"))
            {
                texName = "default_skill";
            }
            else if (imgName.Contains("item"))
            {
                texName = "default_item";
            }
            else if (imgName.Contains("equip"))
            {
                texName = "default_equip";
            }
            else if (imgName.Contains("role"))
            {
                texName = "default_role";
            }
            else
            {
                texName = "default";
            }
            Texture rs = null;
            if (this.mTempTextureList.TryGetValue(texName, out rs))
            {
                if (rs != null)
                {
                    return rs;
                }
                else
                {
                    this.mTempTextureList.Remove(texName);
                }
            }
            rs = UnityEngine.Resources.Load<Texture>(texName);
            if (rs != null)
            {
                this.mTempTextureList.Add(texName, rs);
            }
            return rs;
        }

        protected LoaderBatch GetBatchFromName(string name, EUIType uiType, Action<string, GameObject> callBack,bool isurl = false)
        {
            if (string.IsNullOrEmpty(name))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("path is null !");
#endif
                return null;
            }

            Dictionary<string, LoaderBatch> batchList = null;
            switch (uiType)
            {
                case EUIType.UI_Panel:
                    batchList = this.mPanelLoaderList;
                    break;
                case EUIType.UI_Image:
                    batchList = this.mImageLoaderList;
                    break;
                case EUIType.UI_Icon:
                    batchList = this.mIconLoaderList;
                    break;
                case EUIType.UI_UrlIcon:
                    batchList = this.mIconLoaderList;
                    break;
                case EUIType.UI_Spine:
                    batchList = this.mIconLoaderList;
                    break;
            }

            if (batchList == null)
            {
                return null;
            }

            LoaderBatch batch = null;

            if (batchList.TryGetValue(name, out batch))
            {
                if (callBack != null)
                {
                    if (batch.isDone)
                        this.OnUILoadComplete(batch, callBack);
                    else
                        batch.completeHandler += (LoaderBatch loaderBatch) => { this.OnUILoadComplete(loaderBatch, callBack); };
                }
                return batch;
            }

            string[] paths = GetUIPaths(name, uiType);
            if (paths == null || paths.Length < 1)
            {
                return null;
            }

            batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(paths, (LoaderBatch loaderBatch) =>
            {
                this.OnUILoadComplete(loaderBatch, callBack);
            }, false, EResType.AssetType_UI, AssetPathType.Type_Default, isurl, name, uiType);

            batch.refCount+=1;

            batchList[name] = batch;

            return batch;
        }

        protected string[] GetUIPaths(string name,EUIType uiType)
        {
            switch (uiType)
            {
                case EUIType.UI_Panel:
                    return GetPanelPaths(name);
                case EUIType.UI_Image:
                    return GetImagePaths(name);
                case EUIType.UI_Icon:
                    return GetIconPaths(name);
                case EUIType.UI_UrlIcon:
                    return new string[] { name };
                case EUIType.UI_Spine:
                    return GetIconPaths(name);
            }
            return null;
        }

        protected string[] GetPanelPaths(string name)
        {
            switch (ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    return BundleDependciesMgr.GetInstance().GetPanelRes(name);
                case ELoaderType.LoaderType_Local:
                    return new string[] { string.Format("{0}/{1}", ResourcesSetting.PrefabUIFolder, name) };
            }
            return null;
        }

        protected string[] GetImagePaths(string name)
        {
            switch (ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    name = string.Format("{0}{1}", ResourcesSetting.BundleUIPrefabResFolder, name);
                    return BundleDependciesMgr.GetInstance().GetPanelRes(name);
                case ELoaderType.LoaderType_Local:
                    return new string[1];
            }
            return null;
        }

        protected string[] GetIconPaths(string name)
        {
            switch (ResourcesSetting.LoaderType)
            {
                case ELoaderType.LoaderType_AssetBundle:
                    return BundleDependciesMgr.GetInstance().GetIconRes(name);
                case ELoaderType.LoaderType_Local:
                    return new string[1];
            }
            return null;
        }

        protected void OnUILoadComplete(LoaderBatch batch, Action<string, GameObject> callBack)
        {
            if (batch == null)
            {
                return;
            }

            string name = batch.GetParameter<string>(0);

            EUIType eUIType = batch.GetParameter<EUIType>(1);

            if (string.IsNullOrEmpty(name) || eUIType != EUIType.UI_Panel)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("OnPanelLoadComplete error, panel name = {0} !", name));
#endif
                return;
            }

            if (!batch.isDone || batch.isError || batch.assetCount < 1)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Panel Error, batch error, batch isdone={0}, batch isError={1},  assetCount count = {2}, key = {3}", batch.isDone, batch.isError, batch.assetCount, name));
#endif
                this.OnUIInstantiate(eUIType, name, null, callBack);
                return;
            }


            for (int i = batch.assetCount - 1; i > 0; i--)
            {
                Loader temp = batch.GetAsset(i);
                if (temp == null)
                    continue;
                temp.LoadAll();
            }

            Loader loader = batch.GetAsset(0);
            if (loader == null)
            {
                this.OnUIInstantiate(eUIType, name, null, callBack);
                return;
            }

            GameObject gObj = loader.Instantiate<GameObject>();
            if (gObj == null)
            {
                this.OnUIInstantiate(eUIType, name, null, callBack);
                return;
            }

            gObj.name = name;
            gObj.SetActive(false);

            OnUIInstantiate(eUIType, name, gObj, callBack);
        }

        protected void OnUIInstantiate(EUIType type, string name, GameObject gObj, Action<string, GameObject> callBack)
        {
            switch (type)
            {
                case EUIType.UI_Panel:
                    this.OnPanelLoadComplete(name, gObj, callBack);
                    break;
            }
        }

        protected void OnPanelLoadComplete(string name, GameObject gObj, Action<string, GameObject> callBack)
        {
            if (string.IsNullOrEmpty(name) || callBack == null)
            {

                return;
            }

            try
            {
                callBack(name, gObj);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        internal void Destroy(string panelName)
        {
            if (string.IsNullOrEmpty(panelName))
            {

                return;
            }

            LoaderBatch batch = null;

            if (this.mPanelLoaderList.TryGetValue(panelName, out batch))
            {
                batch.completeHandler = null;
                batch.refCount = 0;
                this.mPanelLoaderList.Remove(panelName);
            }
        }

        internal void LoadSpine(string spineName, Action<SkeletonDataAsset> callBack)
        {
            if (string.IsNullOrEmpty(spineName))
                return;

            StartCoroutine(LoadSpineAsync(spineName, (Loader loader) =>
            {
                OnSpineLoadComplete(spineName, loader, callBack);
            }));
        }

        private IEnumerator LoadSpineAsync(string spineName, Action<Loader> callBack)
        {
            if (string.IsNullOrEmpty(spineName))
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError("Load Spine Error, name is null !");
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            LoaderBatch batch = this.GetBatchFromName(spineName, EUIType.UI_Spine, null);
            if (batch == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("Load Spine Error, spine loaderBatch is null for spineName = {0} !", spineName));
#endif
                if (callBack != null)
                    callBack(null);
                yield break;
            }

            yield return StartCoroutine(batch.Wating());

            try
            {
                LoadSpineCallBack(spineName, batch, callBack);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        private void OnSpineLoadComplete(string spineName, Loader loader, Action<SkeletonDataAsset> callBack)
        {
            if (string.IsNullOrEmpty(spineName) || loader == null)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogWarning(string.Format("OnIconLoadComplete error, image name = {0} !", spineName));
#endif
                this.LoadTempSpine(spineName, callBack);
                return;
            }

            SkeletonDataAsset spine = loader.Load<SkeletonDataAsset>(spineName);

            if (spine == null)
            {
                this.LoadTempSpine(spineName, callBack);
                return;
            }

            if (callBack != null)
                callBack(spine);
        }

        private void LoadSpineCallBack(string spineName, LoaderBatch batch, Action<Loader> callBack)
        {
            if (batch == null)
            {
                if (callBack != null)
                    callBack(null);
                return;
            }

            string name = batch.GetParameter<string>(0);

            EUIType eUIType = batch.GetParameter<EUIType>(1);

            if (string.IsNullOrEmpty(name) || eUIType != EUIType.UI_Spine)
            {
#if ENABLE_UNITY_EDITOR
                Debug.LogError(string.Format("OnSpineLoadComplete error, panel name = {0} !", name));
#endif
                if (callBack != null)
                    callBack(null);
                return;
            }

            if (!batch.isDone || batch.isError || batch.assetCount < 1)
            {
                if (callBack != null)
                    callBack(null);
                return;
            }

            Loader loader = batch.GetAsset(0);

            if (callBack != null)
                callBack(loader);
        }

        private void LoadTempSpine(string spineName, Action<SkeletonDataAsset> callBack)
        {
            SkeletonDataAsset spineData = this.GetTempSpine(spineName);
            if (callBack != null)
                callBack(spineData);
        }

        private SkeletonDataAsset GetTempSpine(string spineName)
        {
            string spinePath = string.Empty;
            if (string.IsNullOrEmpty(spineName))
            {
                spinePath = "default";
            }
            else
            {
                spinePath = spineName;
            }
            SkeletonDataAsset rs = null;
            if (this.mTempSpineList.TryGetValue(spinePath, out rs))
            {
                if (rs != null)
                {
                    return rs;
                }
                else
                {
                    this.mTempSpineList.Remove(spinePath);
                }
            }
            rs = UnityEngine.Resources.Load<SkeletonDataAsset>(spinePath);
            if (rs != null)
            {
                this.mTempSpineList.Add(spinePath, rs);
            }
            return rs;
        }
    }
}
