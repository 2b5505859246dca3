/*
 * Loads animation clips by key through the shared actor resource manager, using the animation
 * folder and suffix. When a batch completes, it instantiates the first loaded asset and logs an
 * error if the result is not an AnimationClip.
 */
using UnityEngine;
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;

namespace IxneLix.Common
{
    class ActorClipResMgr : ActorResMgr<ActorClipResMgr> {
        public ActorClipResMgr() {

        }

        protected override EAssetType GetResType() {
            return EAssetType.Asset_Anim;
        }

        protected override void OnActorResComplete(LoaderBatch batch) {
            if (batch == null || !batch.isDone || batch.isError || batch.assetCount < 1) return;

            Loader loader = batch.GetAsset(0);
            if (loader == null) return;
            AnimationClip clip = loader.Instantiate() as AnimationClip;
            if (clip == null)
            {
                Debug.LogError("clip instantiate is error!!!");
                return;
            }
        }
    }
}
