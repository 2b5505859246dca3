/*
 * Loads mesh prefabs by key through the shared actor resource manager, and also takes used mesh
 * objects back into a per-key pool. When a batch completes, the dependency loaders are loaded
 * first. An instantiated copy of the first asset is then stored as the key's template. AddCach
 * parks returned objects so that the base GetActorElement hands them out before the template.
 */
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource {
    class ActorMeshResMgr : ActorResMgr<ActorMeshResMgr> {
        public ActorMeshResMgr() {
        }

        protected override EAssetType GetResType() {
            return EAssetType.Asset_Mesh;
        }

        public bool AddCach(string key,GameObject actorObj) {
            if (string.IsNullOrEmpty(key) || actorObj == null) {
                if(actorObj != null)
                    Debug.LogError(actorObj.name + "的element对象为空!!");
                return false;
            }
            if (string.IsNullOrEmpty(key)) {
                UnityEngine.Object.Destroy(actorObj);
                return false;
            }
            // The returned object is renamed to the key, hidden, moved under the manager and set
            // to the Default layer, so every reused copy starts from the same state.
            actorObj.name = key;

            actorObj.SetActive(false);
            actorObj.transform.parent = tran;
            actorObj.layer = LayerMask.NameToLayer("Default");

            m_CacheCounter.AddValue(key, actorObj, true);
            
            return true;
        }

        protected override void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            //首先加载附加纹理
            for (int i = batch.assetCount - 1; i > 0; i--) {
                Loader loader = batch.GetAsset(i);
                if (loader == null) continue;
                loader.LoadAll();
            }

            Loader parentLoader = batch.GetAsset(0);
            if (parentLoader == null) return;
            GameObject obj = parentLoader.Instantiate<GameObject>();
            obj.name =  string.Format("_t_{0}", strKey);
            AddTemplete(strKey, obj);
        }
    }
}
