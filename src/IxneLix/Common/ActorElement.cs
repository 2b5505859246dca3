/*
 * Holds one actor part's resource path, whether it has loaded, and its asset type.
 */
using IxneLix.Common.Load;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;

namespace IxneLix.Common
{
    public class ActorElement {
        public string resPath;
        public bool loaded;
        public EAssetType assetType;
    }
}
