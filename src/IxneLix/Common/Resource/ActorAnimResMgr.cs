/*
 * Loads animator controllers by key through the shared actor resource manager, using the animation
 * folder and the "_ani" suffix. When a batch completes, its first asset is instantiated as a
 * RuntimeAnimatorController, named "_t_" plus the key and stored as that key's template. Failed
 * batches, empty batches and batches without a key store nothing.
 */
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource {
    class ActorAnimResMgr : ActorResMgr<ActorAnimResMgr> {
        public ActorAnimResMgr() {

        }

        protected override EAssetType GetResType() {
            return EAssetType.Asset_Anim;
        }

        protected override void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            Loader loader = batch.GetAsset(0);
            if (loader == null) return;
            RuntimeAnimatorController obj = loader.Instantiate<RuntimeAnimatorController>();
            if (obj == null) return;
            obj.name = string.Format("_t_{0}",strKey);
            AddTemplete(strKey, obj);
        }
    }
}
