/*
 * Lists why a cell or chip is destroyed, grouped by region. Aliases reuse values: DestroyByNormal
 * = Matching = 0, and DestroyBonus_HRocket and DestroyBonus_VRocket equal 7 and 8. The next
 * implicit member continues from the alias, so DestroyByHBomb is 9. Inserting a member anywhere
 * renumbers every later one, up to Other at 24.
 */
namespace IxneLix.Common.Game
{
    public enum eCellDestroyType
    {
        #region Match
        Matching,
        DestroyByNormal = Matching,
        MatchingCascade,
        MatchingCascadeKiteFly,
        MatchingSpread,
        #endregion

        #region Bonus
        DestroyByKite,
        DestroyByKiteFly,
        DestroyByBomb,
        DestroyByHRocket,
        DestroyByVRocket,
        DestroyBonus_HRocket = DestroyByHRocket,
        DestroyBonus_VRocket = DestroyByVRocket,
        DestroyByHBomb,
        DestroyByVBomb,
        DestroyByRainbow,
        DestroyByBonusSpread,
        #endregion

        #region Settlement
        SpawnBonus,
        DevoteToSpawnBonus,
        ReplaceByRainbow,
        CombineToBonus,
        TriggerBonus,
        Settlement,
        #endregion

        #region slient
        Slient,
        #endregion

        #region Collect
        Collect,
        #endregion

        #region Front Booster
        DestroyByHammer,
        DestroyByFrontBooster,
        #endregion

        #region Others
        OnlyDamage,
        Other,
        #endregion
    }

}
