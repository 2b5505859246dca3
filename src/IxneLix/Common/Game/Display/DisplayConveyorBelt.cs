/*
 * Draws one conveyor-belt segment. On start it rotates itself to point along the belt. Two Move
 * overloads animate contents one cell along. The chip overload hands each chip's view to its
 * MoveController. The spine overload registers a per-frame display action that interpolates
 * positions and unregisters itself when finished.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayConveyorBelt : DisplayChip
    {
        private Dictionary<uint, DisplayChipSetController> _chipSetControllers = new Dictionary<uint, DisplayChipSetController>();

        public override void OnStart()
        {
            base.OnStart();

            ChipConveyorBelt chip = ChipOwner as ChipConveyorBelt;
            // Direction is taken from the next segment when it is adjacent, and otherwise from the
            // previous one. If neither is adjacent, the rotation is left as it is.
            if (IsNeighborPos(chip.Cell.Pos, chip.Next.Cell.Pos)) //正向
            {
                SetRotation(chip.Cell.Pos, chip.Next.Cell.Pos);
            }
            else if (IsNeighborPos(chip.Cell.Pos, chip.Prev.Cell.Pos)) //逆向
            {
                SetRotation(chip.Prev.Cell.Pos, chip.Cell.Pos);
            }
        }

        private bool IsNeighborPos(Position pos1, Position pos2)
        {
            return pos1.IsLeftNeighborOf(pos2) ||
                pos1.IsRightNeighborOf(pos2) ||
                    pos1.IsUpNeighborOf(pos2) ||
                        pos1.IsDownNeighborOf(pos2);
        }

        /// <summary>
        /// Rotation about Z is 0, 180, 90 or 270 degrees for a step from pos1 to pos2 that goes
        /// right, left, up or down. Non-adjacent positions leave the rotation unchanged.
        /// </summary>
        private void SetRotation(Position pos1, Position pos2)
        {
            if (pos2.IsRightNeighborOf(pos1))
            {
                this.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else if (pos2.IsLeftNeighborOf(pos1))
            {
                this.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            }
            else if (pos2.IsUpNeighborOf(pos1))
            {
                this.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            }
            else if (pos2.IsDownNeighborOf(pos1))
            {
                this.transform.rotation = Quaternion.Euler(0f, 0f, 270f);
            }
        }

        public void Move(ICell fromCell, ICell toCell, List<ICellChip> moveChips, int beginFrame, int animFrame)
        {               for (int i = 0; i < moveChips.Count; i++)
            {
                DisplayChip chip = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(moveChips[i]);
                if (chip != null)
                    chip.MoveController.MoveTo(animFrame, SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(toCell));
            }
        }
        
        public void Move(ICell fromCell, ICell toCell, List<SpineInstance> spines, int beginFrame, int animFrame)
        {
            Vector3 BeginPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(fromCell);
            Vector3 DestPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(toCell);
            List<Vector3> diffPoses = new List<Vector3>();
            for (int i = 0; i < spines.Count; i++)
                diffPoses.Add(spines[i].transform.position - BeginPos);
            IFrameActionIndex frameActionIndex = null;
            frameActionIndex = FrameSchedule.Inst.RegisterDisplayAction(delegate ()
            {
                int pastFrame = FrameSchedule.Inst.FrameCount - beginFrame;
                // Elapsed time is the whole fixed frames since beginFrame plus the time since the
                // last fixed step, which smooths motion between fixed updates. For example, 3
                // frames at 0.02 s plus 0.005 s gives 0.065 s. With animFrame 5 the total is 0.1
                // s, so scale is 0.65.
                float pastTime = pastFrame * Time.fixedDeltaTime + Time.time - Time.fixedTime;
                float totalTime = animFrame * Time.fixedDeltaTime;
                float scale = pastTime / totalTime;
                // Past the end, the action unregisters itself and clamps, so this final call
                // places the spines exactly at the destination.
                if (scale > 1)
                {
                    frameActionIndex.Remove();
                    scale = 1;
                }
                for (int i = 0; i < spines.Count; i++)
                {
                    spines[i].rootTran.position = Vector3.Lerp(BeginPos, DestPos, scale) + diffPoses[i];
                }
            });

        }
    }
}
