/*
 * Generic base for managers that load one actor part per key and hand out copies of it. LoadRes
 * starts a coroutine that builds a path from the actor type's folder and the subclass's asset
 * type, gets a batch from the loader manager, waits on it and then calls the callback with the
 * key. The batch's completion handler, which each subclass overrides, stores the loaded template
 * in m_ElementTempMap. Callers then fetch parts with GetActorElement, which tries a pooled object
 * before the template, and give them back with RemoveElement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource {
    class ActorResMgr<T> : MonoBehaviour where T :MonoBehaviour {
        
        /// <summary>
        /// Static fields exist once per closed generic type, so each subclass T gets its own
        /// singleton.
        /// </summary>
        private static T s_instance;


        /// <summary>
        /// One template per key. AddTemplete keeps the first object stored and ignores later ones.
        /// </summary>
        protected Dictionary<string, UnityEngine.Object> m_ElementTempMap = new Dictionary<string, UnityEngine.Object>();
        
        protected Transform m_Tran;
        protected Transform tran {
            get {
                if (m_Tran == null)
                    m_Tran = this.gameObject.transform;
                return m_Tran;
            }
        }

        /// <summary>
        /// Records which actor GameObjects currently use each key's element.
        /// </summary>
        protected CommonCounter<string,UnityEngine.GameObject> m_ActiveCounter = new CommonCounter<string,UnityEngine.GameObject>();
        

        public ActorResMgr() {
        }

        
        public static T GetInstance() {
            if (s_instance == null) {
                // The instance is created on first use, on a new GameObject named after T that
                // survives scene loads. Templates parented under it persist along with it.
                GameObject obj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(obj);
                Transform tran = obj.transform;
                tran.localPosition = Vector3.zero;
                tran.localEulerAngles = Vector3.zero;
                tran.localScale =Vector3.one;
                s_instance = obj.AddComponent<T>();
            }
            return s_instance;
        }

        /// <summary>
        /// With Asset_Num, the path helpers use no asset folder and only the plain bundle
        /// extension.
        /// </summary>
        protected virtual EAssetType GetResType() {
            return EAssetType.Asset_Num;
        }

        /// <summary>
        ///  只支持单Actor资源 如(毛等于单个actor 不能是一个batchActor)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="fun"></param>
        public virtual void LoadRes(string key, EActorType actorType, ActorComplete fun) {
            // An empty key invokes the callback immediately instead of loading anything.
            if (string.IsNullOrEmpty(key)) {
                ActionLoadCompleteDel(key, fun);
                return;
            }
            // GetActorObj returns null in this class, so unless a subclass overrides it every call
            // starts a load. That load reuses any existing batch for the key.
            GameObject actorObj = GetActorObj(key);
            if (actorObj == null) {
                StartCoroutine(LoadResAsync(key, GetFoldNameFromActorType(actorType) , fun)); 
            }
            else
            {
                ActionLoadCompleteDel(key, fun);
                return;
            }
        }

        /// <summary>
        /// Exceptions thrown by the callback are logged and swallowed, so they do not abort the
        /// caller or the loading coroutine.
        /// </summary>
        protected void ActionLoadCompleteDel(string key, ActorComplete fun) {
            if (fun == null) {
                return;
            }
            try {
                fun(key);
            }
            catch (System.Exception e) {
                Debug.LogError(e.ToString());
            }
        }

        protected IEnumerator LoadResAsync(string key, string foldName, ActorComplete fun) {

            if (string.IsNullOrEmpty(key)) {
                ActionLoadCompleteDel(key, fun);
                yield break;
            }

            LoaderBatch batch = GetBatchFromObj(key, foldName);
            if (batch == null) {
                ActionLoadCompleteDel(key, fun);
                yield break;
            }
            // The callback fires after the wait whether or not the batch succeeded. A failure
            // shows up only as GetActorElement returning null.
            yield return StartCoroutine(batch.Wating());

            ActionLoadCompleteDel(key, fun);
        }

        protected virtual GameObject GetActorObj(string key) {
            return null;
        }

        
        protected virtual LoaderBatch GetBatchFromObj(string key,string foldName) {
            if (string.IsNullOrEmpty(key)) return null;
            LoaderBatch batch = null;
            // A key that was already requested gets its existing batch back, so repeated or
            // concurrent loads share one request.
            if (m_LoadingBatch.TryGetValue(key, out batch)) {
                if (batch == null || !batch.isDone || !batch.isError) {
                    return batch;
                }
                batch.RemoveReference();
                m_LoadingBatch.Remove(key);
            }
            string[] strs = GetActorResPaths(key, foldName);
            if (strs == null || strs.Length < 1) {
                return null;
            }
            // The key is passed last as the batch parameter, which OnActorResComplete reads back
            // with GetParameter<string>(0).
            batch = MonoBehaviourSingle<LoaderManager>.GetInstance().LoadBatchAsset(
                strs,
                OnActorResComplete,
                true,
                EResType.AssetType_Player,
                 AssetPathType.Type_Default, 
                 false,
                 key);
            // One reference is added per key, when its batch is first created, and the batch then
            // stays in m_LoadingBatch.
            batch.AddReference();
            m_LoadingBatch[key] = batch;

            return batch;
        }

        /// <summary>
        /// Example: key "hero" with foldName "character/" and the mesh type, in bundle mode, gives
        /// "character/mesh/hero_mesh" followed by BundleExtensions. In local mode, with
        /// "prefab/character/", it gives "prefab/character/mesh/hero".
        /// </summary>
        protected string[] GetActorResPaths(string key,string foldName) {
            string[] strs = new string[1];
            EAssetType assetType = GetResType();
            string prefixFoldName = GetFoldNameFromAssetType(assetType);
            string suffix = GetSuffixFromAssetType(assetType);
            // When there is no actor-type folder, the asset-type folder is dropped as well,
            // leaving just the key and the suffix.
            if (string.IsNullOrEmpty(foldName)) {
                strs[0] = string.Format("{0}{1}{2}", foldName, key, suffix);
            }
            else {
                strs[0] = string.Format("{0}{1}/{2}{3}",foldName,prefixFoldName, key, suffix);
            }

            return strs;
        }

        protected virtual void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            Loader loader = batch.GetAsset(0);
            if (loader == null) return;
            GameObject obj = loader.Instantiate<GameObject>();
            // Template objects are renamed to "_t_" plus the key.
            obj.name = string.Format("_t_{0}", strKey);
            AddTemplete(strKey, obj);
        }

        public virtual bool RemoveElement(string key,GameObject actorObj) {
            // Only the case of an empty key with a live actorObj is logged. Every rejected call
            // returns false and changes nothing.
            if (string.IsNullOrEmpty(key) || actorObj == null) {
                if(actorObj != null)
                    Debug.LogError(actorObj.name + "的element对象为空!!");
                return false;
            }

            m_ActiveCounter.RemoveValue(key, actorObj);
            return true;
        }

        public virtual UnityEngine.Object GetActorElement(string key,GameObject actorObj,bool isClone = false) {
            if (string.IsNullOrEmpty(key)) {
                return null;
            }
            UnityEngine.Object goObj = null;
            
            // A pooled object is returned as it is, without cloning and without adding actorObj to
            // the active counter.
            goObj = m_CacheCounter.PopupValue(key);
            if (goObj != null) {
                return goObj;
            }

            if (!m_ElementTempMap.TryGetValue(key, out goObj))
                return null;

            // Only hand-outs taken from the template are counted. By default the shared template
            // itself is returned rather than a copy.
            m_ActiveCounter.AddValue(key, actorObj,false,false);
            if(isClone)
                return GameObject.Instantiate(goObj);
            return goObj;
        }

        protected void AddTemplete(string key,UnityEngine.Object gObj) {
            if (string.IsNullOrEmpty(key) || gObj == null)
                return;
            if(m_ElementTempMap.ContainsKey(key))
                return;
            // GameObject templates are moved under the manager and deactivated, so they stay
            // hidden and persist along with it.
            if (gObj is GameObject) {
                ((GameObject)gObj).transform.parent = tran;
                ((GameObject)gObj).SetActive(false);
            }

            m_ElementTempMap.Add(key,gObj);
        }


        protected Dictionary<string, LoaderBatch> m_LoadingBatch = new Dictionary<string, LoaderBatch>();

        
        /// <summary>
        /// Per-key pool of returned objects, which GetActorElement checks before the template.
        /// </summary>
        protected CommonCounter<string, UnityEngine.Object> m_CacheCounter = new CommonCounter<string, UnityEngine.Object>();
        public List<string> GetResTypes() {
            return m_ActiveCounter.GetAllTypes();
        }

        /// <summary>
        /// Returns the actor objects currently recorded against the key.
        /// </summary>
        public List<UnityEngine.GameObject> GetTypeValue(string key) {
            return m_ActiveCounter.GetList(key, false);
        }

        private string GetFoldNameFromAssetType(EAssetType assetType) {
            string foldName = string.Empty;
            switch(assetType) {
                case EAssetType.Asset_Anim:
                    foldName = "animation";
                    break;
                case EAssetType.Asset_Bone:
                    foldName = "bone";
                    break;
                case EAssetType.Asset_Mesh:
                    foldName = "mesh";
                    break;
                case EAssetType.Asset_Material:
                    foldName = "material";
                    break;
            }
            return foldName;
        }

        private string GetSuffixFromAssetType(EAssetType assetType) {
            // Local mode loads from Resources by name, so no suffix is added. In bundle mode,
            // bones use the bare extension, while other types add a type tag before it.
            if(ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local) return string.Empty;
            switch(assetType) {
                case EAssetType.Asset_Anim:
                    return "_ani" + ResourcesSetting.BundleExtensions;
                case EAssetType.Asset_Bone:
                    return ResourcesSetting.BundleExtensions;
                case EAssetType.Asset_Mesh:
                    return "_mesh" + ResourcesSetting.BundleExtensions;
                case EAssetType.Asset_Material:
                    return "_mat" + ResourcesSetting.BundleExtensions;
                default:
                    return ResourcesSetting.BundleExtensions;
            }
        }

        private string GetFoldNameFromActorType(EActorType actorType) {
            string foldName = string.Empty;
            // Actor types other than character and item get an empty folder in either mode.
            if(ResourcesSetting.LoaderType == ELoaderType.LoaderType_Local) {
                switch(actorType) {
                    case EActorType.Character_Type:
                        foldName = "prefab/character/";
                        break;
                    case EActorType.Item_Type:
                        foldName = "prefab/item/";
                        break;
                }
            }
            else {
                switch(actorType) {
                    case EActorType.Character_Type:
                        foldName = "character/";
                        break;
                    case EActorType.Item_Type:
                        foldName = "item/";
                        break;
                }

            }


            return foldName;
        }
    }
}
