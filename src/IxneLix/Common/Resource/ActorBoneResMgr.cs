/*
 * Loads skeleton prefabs by key through the shared actor resource manager, using the bone folder
 * and the bare bundle extension. When a batch completes, its first asset is instantiated as a
 * GameObject and stored as the key's template.
 */
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource {
    class ActorBoneResMgr : ActorResMgr<ActorBoneResMgr> {
        public ActorBoneResMgr() {
        }
        
        protected override EAssetType GetResType() {
            return EAssetType.Asset_Bone;
        }

        public override void LoadRes(string key, EActorType actorType, ActorComplete fun) {
            base.LoadRes(key, actorType, fun);
        }

        protected override void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1)
                return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            Loader loader = batch.GetAsset(0);
            if (loader == null) return;
            GameObject obj = loader.Instantiate<GameObject>();
            AddTemplete(strKey, obj);
        }

        protected override LoaderBatch GetBatchFromObj(string key, string foldName) {
            return base.GetBatchFromObj(key, foldName);
        }

        /// <summary>
        /// Unlike the base version, this skips the pooled cache and records actorObj as a user of
        /// the key. By default it returns a fresh clone of the template; with isClone false it
        /// returns the shared template itself. An unknown key returns null and records nothing.
        /// </summary>
        public override UnityEngine.Object GetActorElement(string key, GameObject actorObj,bool isClone = true) {
            if (string.IsNullOrEmpty(key)) {
                return null;
            }
            UnityEngine.Object goObj = null;
            if (!m_ElementTempMap.TryGetValue(key, out goObj))
                return null;
            m_ActiveCounter.AddValue(key, actorObj);

            if(isClone) return GameObject.Instantiate(goObj) as GameObject;
            return goObj;
        }
       
    }
}
