/*
 * Declares a level callback and a goal-collect callback whose param defaults to null.
 */
namespace IxneLix.Common.Game
{
    public delegate void LevelEvent(Level level);

    public delegate void LevelGoalCollect(ICellChip chip, uint chipId, uint num, ICellDestroyParam param = null);
}
