/*
 * Lists frame-action priority slots numbered 0 to 5; COUNT is 6.
 */
namespace IxneLix.Common.Game
{
    public enum eFrameActionPriority
    {
        BirthPoint,
        CellBeginFrame,
        CellTickFrame,
        CellEndFrame,
        Other,
        Replay,

        COUNT
    }

}
