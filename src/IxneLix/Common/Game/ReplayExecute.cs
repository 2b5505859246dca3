/*
 * Plays a recorded replay back: each record is applied at the end of the logic frame (priority Replay) that brings
 * the board to where it was recorded. A swap is recorded in the frame that takes it from the board's selection, so
 * its two positions are selected at the end of the frame before; a clear or a chip replace happened between
 * frames and is applied at the end of its own frame.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public class ReplayExecute
    {
        private PBMatch3Replay _replay;
        private int _next;
        private IFrameActionIndex _action;

        public void Start(PBMatch3Replay replay)
        {
            if (replay == null)
            {
                return;
            }
            _replay = replay;
            _next = 0;
            _action = FrameSchedule.Inst.RegisterAction(eFrameActionPriority.Replay, Tick);
        }

        private void Tick()
        {
            while (_next < _replay.records.Count)
            {
                PBMatch3Record record = _replay.records[_next];
                int frame = (int)record.frame_count - (record.record_type == EMatch3RecordType.MR_Swap ? 1 : 0);
                if (frame > FrameSchedule.Inst.FrameCount)
                {
                    return;
                }
                Apply(record);
                _next++;
            }
            _action.Remove();
        }

        private void Apply(PBMatch3Record record)
        {
            ChessBoard chessBoard = LevelController.Inst.Level.ChessBoard;
            Position pos = new Position((int)record.x0, (int)record.y0);
            switch (record.record_type)
            {
                case EMatch3RecordType.MR_Swap:
                    chessBoard.SetSelectedPos(pos);
                    chessBoard.SetSelectedPos(new Position((int)record.x1, (int)record.y1));
                    break;
                case EMatch3RecordType.MR_Clear:
                    chessBoard.ClearSelectedPos(false);
                    break;
                case EMatch3RecordType.MR_Replace:
                    PBChip data = LevelController.GetChipData(record.chip_id);
                    Cell cell = chessBoard.GetCell(pos, true);
                    if (data == null || cell == null)
                    {
                        break;
                    }
                    ICellChip chip = cell.GetChip(data.group_index);
                    if (chip != null)
                    {
                        chip.Destroy(new CellDestroyParam(eCellDestroyType.Matching));
                    }
                    cell.SpawnChip(data, 0, eSpawnType.Default);
                    break;
            }
        }
    }
}
