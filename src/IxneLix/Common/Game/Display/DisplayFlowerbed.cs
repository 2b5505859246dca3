/*
 * Shows a flowerbed chip tied to a pipe network. On start it picks its facing from the first pipe,
 * then spawns wall corners, joints, water switches and pipe ends, registering each with the
 * PipesController. Destruction waters the bed instead of removing it at once, and an open
 * animation plays. When open ends, the unused corners and sources, this bed's pipe ends, and each
 * pipe with no flowerbeds left are removed along with their joints and water particles. A
 * disappear animation queued after open then calls the base destroy.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using IxneLix.Common.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

namespace IxneLix.Common.Game.Display
{
    public class DisplayFlowerbed : DisplayChip
    {
        private string direction;

        public override void OnStart()
        {
            LevelDisplayController levelController = SingletonDestroyOnLoad<LevelDisplayController>.Inst;
            PipesController pipesController = levelController.PipesController;
            ChipFlowerbed flowerbed = ChipOwner as ChipFlowerbed;
            List<ChipPipes> pipesList = flowerbed.GetFirstPipes();
            if (pipesList.Count > 0)
            {
                ChipPipes pipes = pipesList[0];
                if (flowerbed.IsHorizontal)
                {
                    // A horizontal bed faces down when the first pipe has the larger Y and up
                    // otherwise. A vertical bed faces right for the larger X and left otherwise.
                    // The chosen word is inserted into the idle_, open_ and disappear_ animation
                    // names.
                    direction = pipes.Cell.Pos.Y > flowerbed.Cell.Pos.Y ? "down" : "up";
                    
                }else
                {
                    direction = pipes.Cell.Pos.X > flowerbed.Cell.Pos.X ? "right" : "left";
                }
            }
            
            m_spine.Play(string.Format("idle_{0}", direction), false);


            pipesController.AddFlowerbed(ChipOwner, this);


            List<JointData> allTurns = new List<JointData>();
            List<JointData> waterSources = new List<JointData>();
            List<Vector4> jointEnds = new List<Vector4>();
            // One call fills all four collections: the corners are returned, while turns, water
            // sources and end points come back through the lists passed in.
            List<JointData> corners = flowerbed.GetAllCorner(allTurns, waterSources, jointEnds);
            foreach(JointData corner in corners)
            {
                Vector4 pos = corner.position;
                // Each Vector4 holds grid x and y, a variant in z that selects the corner art (3,
                // 4 or the default), and a rotation in degrees in w.
                string res = pos.z == 3 ? "wall_corner_3" : pos.z == 4 ? "wall_corner_4" : "wall_corner";
                int layer = levelController.GetSortLayer(flowerbed, pos.x, pos.y) + 6;
                var spine = Spawner.Inst.SpawnToChessBoard(res,  levelController.GetPos(pos.x, pos.y), layer);
                spine.SetRotation(Quaternion.Euler(0, 0, pos.w));

                pipesController.AddCorners(corner, spine);
            }

            foreach(JointData turn in allTurns)
            {
                // Joints sit 20 below the cell's sort layer, while corners and switches sit 6
                // above it and ends 2 above, so joints draw beneath the other wall pieces.
                int layer = levelController.GetSortLayer(flowerbed, turn.position.x, turn.position.y) - 20;
                var spine = Spawner.Inst.SpawnToChessBoard("wall_joint", levelController.GetPos(turn.position.x, turn.position.y), layer);
                spine.SetRotation(Quaternion.Euler(0, 0, turn.position.w));

                pipesController.AddJoint(turn, spine);
            }

            foreach(JointData source in waterSources)
            {
                Vector4 pos = source.position;
                int layer = levelController.GetSortLayer(flowerbed, pos.x, pos.y) + 6;
                var spine = Spawner.Inst.SpawnToChessBoard("wall_switch", levelController.GetPos(pos.x, pos.y), layer);
                spine.SetRotation(Quaternion.Euler(0, 0, pos.w));

                pipesController.AddWaterSources(source, spine);
            }

            foreach(Vector4 jointEnd in jointEnds)
            {
                int layer = levelController.GetSortLayer(flowerbed, jointEnd.x, jointEnd.y) + 2;
                var spine = Spawner.Inst.SpawnToChessBoard("wall_end", levelController.GetPos(jointEnd.x, jointEnd.y), layer);
                spine.SetRotation(Quaternion.Euler(0, 0, jointEnd.w));

                pipesController.AddJointEnds(flowerbed, spine);
            }

            base.OnStart();
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
           
            // The base destroy is not called here. It runs only once Watering's disappear
            // animation finishes.
            Watering();
        }

        internal void Watering()
        {
            TrackEntry entry1 = m_spine.Play(string.Format("open_{0}", direction), false);
            // Disappear is queued on track 1, delayed by open's full duration, so the two
            // animations play back to back.
            TrackEntry entry2 = m_spine.DelayPlay(1, string.Format("disappear_{0}", direction), entry1.Animation.Duration, false);
            entry1.Complete += (TrackEntry t) =>
            {
                List<JointData> cornerList = new List<JointData>();
                List<JointData> waterList = new List<JointData>();
                PipesController pipesController = SingletonDestroyOnLoad<LevelDisplayController>.Inst.PipesController;
                ChipFlowerbed flowerbed = ChipOwner as ChipFlowerbed;
                // These calls fill cornerList and waterList, which are then used to drop the
                // matching entries from the controller once their spines are destroyed.
                List<SpineInstance> corners = pipesController.GetUnusedCorners(cornerList);
                List<SpineInstance> sources = pipesController.GetUnusedWaterSources(ChipOwner, waterList);
                List<SpineInstance> jointEnds = pipesController.GetJointEnds(ChipOwner);
                List<ChipPipes> pipes = flowerbed.pipesList;
                if (corners != null)
                {
                    foreach (SpineInstance corner in corners)
                    {
                        Spawner.Inst.Destroy(corner);
                    }
                    foreach (JointData jointData in cornerList)
                        pipesController.RemoveCorner(jointData);
                }
                if (sources != null)
                {
                    foreach (SpineInstance source in sources)
                    {
                        Spawner.Inst.Destroy(source);
                    }
                    foreach (JointData jointData in waterList)
                        pipesController.RemoveWaterSource(jointData);
                }

                if (jointEnds != null)
                {
                    foreach (SpineInstance jointEnd in jointEnds)
                    {
                        if (jointEnd != null)
                        {
                            Spawner.Inst.Destroy(jointEnd);
                        }
                        
                    }
                }

                if (pipes != null)
                {
                    foreach (ChipPipes chip in pipes)
                    {
                        // A pipe with no flowerbeds left is torn down: its chip view, its joint to
                        // the following pipe, and its water particle.
                        if (chip.flowerbeds.Count == 0)
                        {
                            DisplayChip display = DisplayContent.Inst.GetChipObj(chip);
                            if (display != null)
                            {
                                display.Destroy();
                            }
                            int curidx = pipes.IndexOf(chip);
                            // The index of the following pipe. For the third of five pipes, this
                            // looks up the joint between pipes[2] and pipes[3]. The last pipe has
                            // no following pipe, so no joint is looked up for it.
                            int preidx = curidx + 1;
                            if (preidx < pipes.Count)
                            {
                                SpineInstance joint = pipesController.GetJointSpine(chip, pipes[preidx]);
                                if (joint != null)
                                {
                                   
                                    Spawner.Inst.Destroy(joint);
                                }
                            }
                            if (curidx == 0)
                            {
                               
                                // For the first pipe only, the joint paired with null is also
                                // looked up and destroyed.
                                SpineInstance joint = pipesController.GetJointSpine(chip, null);
                                if (joint != null)
                                {
                                    Spawner.Inst.Destroy(joint);
                                }
                            }

                            ParticleInstance water = SingletonDestroyOnLoad<LevelDisplayController>.Inst.PipesController.GetWater(chip);
                            if (water != null)
                            {
                                // Returns the water particle to the particle cache instead of
                                // destroying it.
                                MonoBehaviourSingle<ParticleManager>.instance.AddCache(water);
                            }

                        }
                    }
                }
            };

            entry2.Complete += (TrackEntry t) =>
            {
                // Passes delay 1 so the base path waits for its disappear animation's duration
                // instead of destroying immediately.
                base.OnDestroyed(1f, null);
            };
        }
    }
}
