/*
 * Displays red carpet chips by handing the "redcarpet_side_" key prefix to the base chip-set
 * controller and spawning each requested Spine instance onto the chess board at the inherited sort
 * layer.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayRedCarpetSetController : DisplayChipSetController
    {
        float delayTime = 0.26f;
        float duringTime = 0.8f;

        public DisplayRedCarpetSetController(Level level, uint chipId) : base(level, chipId, "redcarpet_side_") { }

        protected override SpineInstance GetSpineInstance(string key, Vector3 pos)
        {
            SpineInstance spine = Spawner.Inst.SpawnToChessBoard(key, pos, _sortLayer.Value);

            return spine;
        }


    }
}
