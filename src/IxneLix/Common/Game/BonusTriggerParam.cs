/*
 * Option flags for a bonus trigger; the first five share names and defaults with fields of
 * BonusTriggerList.
 */
namespace IxneLix.Common.Game
{
    public class BonusTriggerParam
    {
        public bool IsBombBigExplode = false;
        public bool UnLockFalling = true;
        public bool UnLockSwap = true;
        public bool RocketIncludeSelf = false;
        public bool IsKiteFlyHit = false;
        public bool DestroySelf = true;
        public bool NoneCellDestroyProtectFrame = false;

        public BonusTriggerParam()
        {

        }
    }
}
