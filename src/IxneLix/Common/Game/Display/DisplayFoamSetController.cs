/*
 * Foam variant of the chip-set display. Its tile keys start with "foam_set_", and each tile is
 * spawned onto the chessboard at the current sort layer.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayFoamSetController : DisplayChipSetController
    {
        public DisplayFoamSetController(Level level, uint chipId) : base(level, chipId, "foam_set_") { }

        protected override SpineInstance GetSpineInstance(string key, Vector3 pos)
        {
            SpineInstance spine = Spawner.Inst.SpawnToChessBoard(key, pos, _sortLayer.Value);
            return spine;
        }
    }
}
