/*
 * Loads materials by key through the shared actor resource manager, using the material folder and
 * the "_mat" suffix. When a batch completes, it first loads all assets of every loader after the
 * first. It then instantiates the first loader's material and stores it as the key's template.
 */
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;

namespace IxneLix.Common.Resource {
    class ActorMatResMgr : ActorResMgr<ActorMatResMgr> {
        public ActorMatResMgr() {

        }
       
        protected override EAssetType GetResType() {
            return EAssetType.Asset_Material;
        }

        protected override void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;
            string strKey = batch.GetParameter<string>(0);
            if (string.IsNullOrEmpty(strKey)) {
                return;
            }
            //首先加载附加纹理
            for (int i = batch.assetCount - 1; i > 0;  i--) {
                // The loop runs from assetCount-1 down to 1. Index 0 is the material itself, which
                // is copied only after these texture loaders have loaded their assets.
                Loader loader = batch.GetAsset(i);
                if (loader == null) continue;
                loader.LoadAll();
            }
            Loader parentLoader = batch.GetAsset(0);
            if (parentLoader == null) return;

            Material mat = parentLoader.Instantiate<Material>();

            AddTemplete(strKey, mat);
        }
    }
}
