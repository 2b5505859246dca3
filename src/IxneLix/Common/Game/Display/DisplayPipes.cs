/*
 * Animates water particles travelling through a pipe network. A particle is spawned one cell
 * behind a pipe and tweened onto it over duringPerPipes seconds. After PipesWaterFlowFrame frames,
 * a scheduled callback carries the water on to each linked pipe that is Filled, lists the current
 * pipe in prePipes and holds no water yet. In a straight run the same particle moves on, while a
 * change of direction spawns a new one. The PipesController records which pipe holds which
 * particle, and every step reads it to avoid filling a pipe twice.
 */
namespace IxneLix.Common.Game.Display
{
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using IxneLix.Common.Utility;
    using System;
    using UnityEngine;

    public class DisplayPipes : DisplayChip
    {
        /// <summary>
        /// Seconds per pipe step. OnSpawn replaces this default with (PipesWaterFlowFrame + 1)
        /// fixed steps; for example, 29 frames at 0.02 s give 0.6 s.
        /// </summary>
        private float duringPerPipes = 0.6f;

        protected override void OnSpawn()
        {
            duringPerPipes = (Match3Config.PipesWaterFlowFrame + 1) * Time.fixedDeltaTime;
            var pipes = this.ChipOwner as ChipPipes;
            // Flow starts on spawn only for a pipe that is both broken and a water source.
            if (pipes.IsBreak && pipes.IsWaterSource)
            {
                Flow(pipes);
            }

            base.OnSpawn();
        }

        protected override DisplayElement OnDamage()
        {
            var pipesData = this.ChipOwner as ChipPipes;
            if (pipesData.Filled)
            {
                //上一节水管破裂，水会流逝
                if (pipesData.IsWaterSource)
                {
                    Flow(pipesData);
                }
                else
                {
                    ChipPipes cornerPipes = null;
                    //查找转角处的水管，在转角水管以及之后的水管中水会传播
                    pipesData.FindAllPre((curPipes, prePipes) =>
                    {
                        if (curPipes.Direction != prePipes.Direction)
                        {
                            cornerPipes = prePipes;
                            return false;
                        }
                        else
                        {
                            if (curPipes.IsWaterSource)
                            {
                                cornerPipes = curPipes;
                                return false;
                            }
                            return true;
                        }
                    });
                    // A null corner is tolerated here, because RecusiveNextPipes dereferences
                    // cornerPipes only when the current pipe equals it.
                    RecusivePrePipes(pipesData, cornerPipes);
                }
            }

            return base.OnDamage();
        }

        private void Flow(ChipPipes thisPipes)
        {
            var controller = SingletonDestroyOnLoad<LevelDisplayController>.Inst;
            var pipesPoint = thisPipes.Point;
            var pos = controller.GetPos(pipesPoint.x, pipesPoint.y);
            var water = SpawnWater(pos, thisPipes.Direction);
            // Clears any tween still running on the particle object before starting the move onto
            // the pipe.
            LeanTween.cancel(water.gameObject);
            LeanTween.move(water.gameObject, pos, duringPerPipes);
            // After the frame delay, the water is recorded against the source pipe and its tween
            // is stopped. Propagation then starts with the source acting as its own corner.
            FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
            {
                var pipesController = controller.PipesController;
                pipesController.AddWater(thisPipes, water);
                LeanTween.cancel(water.gameObject);
                RecusiveNextPipes(thisPipes, thisPipes, water);
            }, Match3Config.PipesWaterFlowFrame, -1);
        }

        /// <summary>
        /// Advances water one pipe per scheduled delay and reschedules itself for each pipe it
        /// fills. Propagation stops at a null pipe, a flowerbed, an unfilled pipe, or a pipe that
        /// already has water.
        /// </summary>
        private void RecusiveNextPipes(ChipPipes curPipes, ChipPipes cornerPipes, ParticleInstance water)
        {
            if (curPipes == null)
            {
                return;
            }

            var controller = SingletonDestroyOnLoad<LevelDisplayController>.Inst;
            var pipesController = controller.PipesController;
            if (curPipes.IsFlowerbed)
            {
                return;
            }

            var linkedList = curPipes.GetLinkedPipes();
            foreach (var nextPipes in linkedList)
            {
                // Only links that list curPipes as a predecessor are followed, so water never runs
                // back toward the pipe it came from.
                if (nextPipes.prePipes.Contains(curPipes))
                {
                    if (nextPipes.Filled)
                    {
                        var nextWater = pipesController.GetWater(nextPipes);
                        if (nextWater == null)
                        {
                            float duringTime = duringPerPipes;
                            //在相同方向传播水
                            if (nextPipes.Direction == curPipes.Direction)
                            {
                                // In a straight run the particle is handed over: its record moves
                                // from curPipes to nextPipes and the same object tweens onward.
                                pipesController.RemoveWater(curPipes);
                                pipesController.AddWater(nextPipes, water);
                                var pipesPoint = nextPipes.Point;
                                var pos = controller.GetPos(pipesPoint.x, pipesPoint.y);
                                LeanTween.move(water.gameObject, pos, duringTime);
                                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                                {
                                    RecusiveNextPipes(nextPipes, cornerPipes, water);
                                }, Match3Config.PipesWaterFlowFrame, -1);
                                // When the moving head leaves the corner pipe, the corner gets a
                                // fresh particle if it has none, and that particle starts its own
                                // propagation from the corner. Without this, the corner would be
                                // left empty behind the head.
                                if ((curPipes == cornerPipes) || (curPipes == null))
                                {
                                    var curCornerWater = pipesController.GetWater(cornerPipes);
                                    if (curCornerWater == null)
                                    {
                                        var cornerPoint = cornerPipes.Point;
                                        var cornerPos = controller.GetPos(cornerPoint.x, cornerPoint.y);
                                        var newWater = SpawnWater(cornerPos, cornerPipes.Direction);
                                        pipesController.AddWater(cornerPipes, newWater);
                                        LeanTween.move(newWater.gameObject, cornerPos, duringTime);
                                        FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                                        {
                                            RecusiveNextPipes(cornerPipes, cornerPipes, newWater);
                                        }, Match3Config.PipesWaterFlowFrame, -1);
                                    }
                                }
                            }
                            else
                            {
                                // At a bend the current particle stays on curPipes and a new one
                                // fills nextPipes, which then becomes the corner for the following
                                // steps.
                                var nextPoint = nextPipes.Point;
                                var pos = controller.GetPos(nextPoint.x, nextPoint.y);
                                var newWater = SpawnWater(pos, nextPipes.Direction);
                                pipesController.AddWater(nextPipes, newWater);
                                LeanTween.move(newWater.gameObject, pos, duringTime);
                                FrameSchedule.Inst.RegisterDelayAction(eFrameActionPriority.Other, () =>
                                {
                                    RecusiveNextPipes(nextPipes, nextPipes, newWater);
                                }, Match3Config.PipesWaterFlowFrame, -1);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks backward from a damaged pipe. Each filled predecessor that still holds water
        /// pushes it forward again. The walk continues further back only while the direction is
        /// unchanged, so it stops at the first bend or at a predecessor without water.
        /// </summary>
        private void RecusivePrePipes(ChipPipes curPipes, ChipPipes cornerPipes)
        {
            if (curPipes == null)
            {
                return;
            }

            var controller = SingletonDestroyOnLoad<LevelDisplayController>.Inst;
            var pipesController = controller.PipesController;
            foreach (var prePipes in curPipes.prePipes)
            {
                if (prePipes.Filled)
                {
                    var water = pipesController.GetWater(prePipes);
                    if (water == null)
                    {
                        continue;
                    }
                    RecusiveNextPipes(prePipes, cornerPipes, water);
                    if (curPipes.Direction == prePipes.Direction)
                    {
                        RecusivePrePipes(prePipes, cornerPipes);
                    }
                }
            }
        }

        private ParticleInstance SpawnWater(Vector2 point, Vector2 direction)
        {
            // Starts the particle one cell back against the flow. Example: direction (1, 0) with
            // cell size 1 starts at point minus (1, 0), so the tween to point moves along the
            // flow.
            var posOffset = point - direction * SingletonDestroyOnLoad<LevelDisplayController>.Inst.CellSize;
            // Turns the particle so its up axis points opposite to direction.
            var quaternion = Quaternion.LookRotation(Vector3.forward, new Vector3(-direction.x, -direction.y, 0));
            var water = ParticleManager.GetInstance().GetParticleInstance(Match3Config.WaterEffect, EParticleType.Other, LayerMask.NameToLayer(Consts.Layer.ChessBoard), posOffset, SingletonDestroyOnLoad<Spawner>.Inst.Root);
            // Sorted 20 below this chip's root layer so the water draws beneath the chip.
            water.SetSortLayer(this.RootSortLayer - 20);
            water.SetRotation(quaternion);
            return water;
        }
    }
}
