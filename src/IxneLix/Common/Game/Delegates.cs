/*
 * Declares the event signatures for bonus firing, bonus combinations, chip spawning, dropping and
 * swapping, conveyor moves, booster use and henhouse updates. Every one returns void, so each
 * delegate can hold several subscribers through += and calls them in subscription order. Cells and
 * chips are passed as interfaces. Timing is passed as int frame values. The using directive brings
 * in List for the conveyor-belt signatures.
 */
using System.Collections.Generic;

namespace IxneLix.Common.Game
{
    // bonus events
    public delegate void BonusKiteFire(Position pos, ICellChip chip1, ICellChip chip2);
    /// <summary>
    /// The second chip parameter is named chip rather than chip2, and call sites that use named
    /// arguments must match that spelling.
    /// </summary>
    public delegate void BonusKiteFireWithBonus(Position pos, ICellChip chip1, ICellChip chip);
    public delegate void BonusKiteFireEnd(Position pos, ICellChip chip1, ICellChip chip2);
    public delegate void BonusKiteFly(Position pos, ICell targetCell, Config.EBonusType bonusType, int flyFrame);
    public delegate void BonusKiteEndEffect(Position pos, ICell targetCell);
    public delegate void BonusKiteEndEffectWithBonus(Position pos, ICell targetCell, Config.EBonusType bonusType);

    /// <summary>
    /// The combine delegates that share the (ICell, ICell) signature are still distinct types. An
    /// instance of one cannot be assigned to a variable of another, although one handler method can
    /// be bound to both.
    /// </summary>
    public delegate void BonusKiteBombCombine(ICell cell0, ICell cell1);
    public delegate void BonusKiteKiteCombine(ICell cell0, ICell cell1);
    public delegate void BonusBombFire(Position pos, ICellChip chip, ICell[] affectCells, bool isBigExplode);
    public delegate void BonusBombFireEffect(Position pos, ICell[] affectCells, bool isBigExplode);
    public delegate void BonusBombBombCombine(Position pos, ICellChip chip1, ICellChip chip2);

    public delegate void BonusHRoketFire(Position pos, ICellChip chip, Position left, Position right);
    public delegate void BonusHRoketEffect(Position pos, Position posLeft, Position posRight);
    public delegate void BonusHRocketBombCombine(ICell cell0, ICell cell1);
    public delegate void BonusHRocketHRocketCombine(ICell cell0, ICell cell1);
    public delegate void BonusHRocketKiteCombine(ICell cell0, ICell cell1);
    public delegate void BonusHRocketRainbowCombine(ICell cell0, ICell cell1);

    public delegate void BonusVRoketFire(Position pos, ICellChip chip, Position posTop, Position posBottom);
    public delegate void BonusVRoketEffect(Position pos, Position posTop, Position posBottom);
    public delegate void BonusVRocketBombCombine(Position pos, ICellChip chip1, ICellChip chip2);
    public delegate void BonusVRocketHRocketCombine(ICell cell0, ICell cell1);
    public delegate void BonusVRocketKiteCombine(ICell cell0, ICell cell1);
    public delegate void BonusVRocketRainbowCombine(ICell cell0, ICell cell1);
    public delegate void BonusVRocketVRocketCombine(ICell cell0, ICell cell1);
  
    public delegate void BonusRainbowLightning(Position pos, ICellChip chip, ICell targetCell, int animFrame);
    public delegate void BonusRainbowFire(Position pos, ICellChip chip);
    public delegate void BonusRainbowFireWithBonus(Position pos, ICellChip chip);
    public delegate void BonusRainbowEndEffect(Position pos, ICellChip chip, ICell[] affectCells, int animFrame);
    public delegate void BonusRainbowEndEffectWithBonus(Position pos, ICellChip chip, ICell[] affectCells, int animFrame);

    public delegate void BonusRainbowKiteCombine(ICell cell0, ICell cell1);
    public delegate void BonusRainbowBombCombine(ICell cell0, ICell cell1);

    /// <summary>
    /// This is the only combine signature that passes both chips and both cells together with a
    /// position.
    /// </summary>
    public delegate void BonusRainbowRainbowCombine(Position pos, ICellChip chip1, ICellChip chip2, ICell cell0, ICell cell1);

    /// <summary>
    /// Carries the left, right, top and bottom end positions at once, so a single call covers both
    /// axes.
    /// </summary>
    public delegate void BonusRocketRocketEffect(Position pos, ICellChip chip1, ICellChip chip2, Position posLeft, Position posRight, Position posTop, Position posBottom);

    // cell region
    public delegate void CellStateChange(ICell cell);

    public delegate void CellChipSpawn(ICell cell, ICellChip chip, eSpawnType type);
    public delegate void CellChipSpawnFromBirthPoint(ICell cell, ICellChip chip, IMoveProgress moveProgress);
    public delegate void CellChipMinusGrade(ICell cell, ICellChip chip, ICellDestroyParam param);
    public delegate void CellChipDestroy(ICell cell, ICellChip chip, ICellDestroyParam param);
    /// <summary>
    /// chip is an array, so one call can report several chips for the cell, together with the two
    /// frame values and a shared move progress.
    /// </summary>
    public delegate void CellChipDrop(ICell cell, ICellChip[] chip, int beginFrame, int animFrame, IMoveProgress moveProgress);
    public delegate void CellChipDropEnd(ICell cell, ICellChip[] chip, int endFrame);
    public delegate void CellChipSwap(ICell cell1, ICell cell2, bool isSuccess, int beginFrame, int animFrame, bool isSwapBlocked);

    // cells region
    public delegate void CellConveyorBeltBeginMove(List<ICell> fromCells, List<ICell> toCells, List<List<ICellChip>> moveChips, int beginFrame, int animFrame);
    public delegate void CellConveyorBeltEndMove(List<ICell> fromCells, List<ICell> toCells);

    // cell region
    public delegate void CellUseBooster(eBoosterType boosterType, ICell cell1, ICell cell2, bool isSuccess);

    /// <summary>
    /// The henhouse chip, the new chip and the replaced chip arrive in one call alongside the two
    /// frame values.
    /// </summary>
    public delegate void CellHenhouseBirthChip(ICellChip henhouseChip, ICellChip newChip, ICellChip replaceChip, int beginFrame, int animFrame);

    public delegate void CellHenhouseUpdateGrade(ICellChip henhouseChip);
}
