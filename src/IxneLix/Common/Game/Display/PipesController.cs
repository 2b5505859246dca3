/*
 * Keeps a registry of the spine and particle displays that make up the pipe and flowerbed board
 * pieces, keyed by logic objects (JointData or ICellChip). Each dictionary is created on its first
 * Add, so any getter called before that returns null or zero instead of failing. The Get/Remove
 * pairs let callers find displays for joints, corners, water sources, water particles and joint
 * ends, and then drop them.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class PipesController
    {
        /// <summary>
        /// Pipes  -----|JointData|-----
        /// flowerbeds ---|JointData|---- flowerbeds
        /// flowerbeds ---|JointData|---- Pipes
        ///                 1    N
        /// </summary>
        private Dictionary<JointData, SpineInstance> dictJoints;
        /// <summary>
        /// Corner displays keyed by their joint; read back through GetUnusedCorners and removed
        /// with RemoveCorner.
        /// </summary>
        private Dictionary<JointData, SpineInstance> dictCorners;
        /// <summary>
        /// Water source (tap) displays keyed by their joint; read back through
        /// GetUnusedWaterSources.
        /// </summary>
        private Dictionary<JointData, SpineInstance> dictWaterSources;
        /// <summary>
        /// 一个格子，一个关节动画，可能被6个方向的flowerbed连接，但只播放一次
        /// </summary>
        private Dictionary<ICellChip, List<SpineInstance>> dictJointEnds;

        /// <summary>
        /// DisplayPipes for each pipe chip. It is only ever added to, with no getter or remover.
        /// </summary>
        private Dictionary<ICellChip, DisplayPipes> dictPipes;
        /// <summary>
        /// Water particle effects for each chip; the number of entries is exposed as WaterCount.
        /// </summary>
        private Dictionary<ICellChip, ParticleInstance> dictWater;
        private Dictionary<ICellChip, DisplayFlowerbed> dictFlowerbed;

        public int WaterCount
        {
            get { return dictWater == null ? 0 : dictWater.Count; }
        }

        /// <summary>
        /// Dictionary.Add throws if the same chip is registered twice.
        /// </summary>
        public void AddFlowerbed(ICellChip data, DisplayFlowerbed display)
        {
            if (dictFlowerbed == null)
                dictFlowerbed = new Dictionary<ICellChip, DisplayFlowerbed>();
            dictFlowerbed.Add(data, display);
        }

        public DisplayFlowerbed GetFlowerbed(ICellChip data)
        {
            if (dictFlowerbed == null)
                return null;
            DisplayFlowerbed display = null;
            dictFlowerbed.TryGetValue(data, out display);
            return display;
        }

        public void AddJoints(List<JointData> joints, SpineInstance display)
        {
            foreach (var joint in joints)
            {
                AddJoint(joint, display);
            }
        }

        /// <summary>
        /// Unlike the other Add methods, this one silently keeps the first display when a joint is
        /// added again, so AddJoints can pass overlapping lists safely.
        /// </summary>
        public void AddJoint(JointData joints, SpineInstance display)
        {
            if (dictJoints == null)
                dictJoints = new Dictionary<JointData, SpineInstance>();
            if (!dictJoints.ContainsKey(joints))
                dictJoints.Add(joints, display);
        }

        public void AddCorners(JointData joints, SpineInstance display)
        {
            if (dictCorners == null)
                dictCorners = new Dictionary<JointData, SpineInstance>();
            dictCorners.Add(joints, display);
        }

        public void AddPipes(ICellChip data, DisplayPipes display)
        {
            if (dictPipes == null)
                dictPipes = new Dictionary<ICellChip, DisplayPipes>();
            dictPipes.Add(data, display);
        }

        /// <summary>
        /// A duplicate is logged and ignored, and the existing particle is kept.
        /// </summary>
        public void AddWater(ICellChip data, ParticleInstance display)
        {
            if (dictWater == null)
                dictWater = new Dictionary<ICellChip, ParticleInstance>();
            if (dictWater.ContainsKey(data))
            {
                Debug.Log(string.Format("The pipes {0} was exist!", data));
                return;
            }

            dictWater.Add(data, display);
        }

        public ParticleInstance GetWater(ICellChip data)
        {
            if (dictWater == null)
                return null;
            ParticleInstance display = null;
            dictWater.TryGetValue(data, out display);
            return display;
        }

        /// <summary>
        /// Only replaces an existing entry; an unknown chip is not added.
        /// </summary>
        public void SetWater(ICellChip data, ParticleInstance display)
        {
            if (dictWater.ContainsKey(data)) dictWater[data] = display;
        }

        public void RemoveWater(ICellChip data)
        {
            // The null check on data matters because Dictionary lookups throw on a null key.
            if (dictWater == null || data == null)
                return;
            if (dictWater.ContainsKey(data))
                dictWater.Remove(data);
        }

        /// <summary>
        /// 获取不属于任何花盆的corner
        /// </summary>
        /// <returns></returns>
        public List<SpineInstance> GetUnusedCorners(List<JointData> keys)
        {
            // Returns null if no corner was ever added, but an empty list if corners exist and all
            // are in use.
            if (dictCorners == null)
                return null;
            List<SpineInstance> unused = new List<SpineInstance>();
            foreach (var val in dictCorners)
            {
                var isUnused = true;
                // A corner counts as unused only if none of its pipes lists any flowerbed.
                foreach (var p in val.Key.pipesList)
                {
                    if (p.flowerbeds.Count > 0)
                    {
                        isUnused = false;
                        break;
                    }
                }

                if (isUnused)
                {
                    unused.Add(val.Value);
                    // Keys are appended in the same order as the returned spines, so the caller
                    // can pair them up by index, for example to call RemoveCorner for each.
                    if (keys != null) keys.Add(val.Key);
                }
            }

            return unused;
        }

        public void AddWaterSources(JointData jointData, SpineInstance display)
        {
            if (dictWaterSources == null)
                dictWaterSources = new Dictionary<JointData, SpineInstance>();
            dictWaterSources.Add(jointData, display);
        }

        /// <summary>
        /// 获取不属于任何花盆的水龙头
        /// </summary>
        /// <returns></returns>
        public List<SpineInstance> GetUnusedWaterSources(ICellChip flowerbed, List<JointData> keys)
        {
            // Applies the same test as GetUnusedCorners to the water sources: taps whose pipes
            // reach no flowerbed, with keys appended in step with the result.
            if (dictWaterSources == null)
                return null;
            List<SpineInstance> unused = new List<SpineInstance>();
            foreach (var val in dictWaterSources)
            {
                var isUnused = true;
                foreach (var p in val.Key.pipesList)
                {
                    if (p.flowerbeds.Count > 0)
                    {
                        isUnused = false;
                        break;
                    }
                }

                if (isUnused)
                {
                    unused.Add(val.Value);
                    if (keys != null) keys.Add(val.Key);
                }
            }

            return unused;
        }

        /// <summary>
        /// Several joint-end spines can share one flowerbed, so each flowerbed maps to a list that
        /// is created on its first entry.
        /// </summary>
        public void AddJointEnds(ICellChip flowerbed, SpineInstance display)
        {
            if (dictJointEnds == null)
                dictJointEnds = new Dictionary<ICellChip, List<SpineInstance>>();
            List<SpineInstance> targetList = null;
            if (!dictJointEnds.TryGetValue(flowerbed, out targetList))
            {
                targetList = new List<SpineInstance>();
                dictJointEnds.Add(flowerbed, targetList);
            }

            targetList.Add(display);
        }

        public List<SpineInstance> GetJointEnds(ICellChip flowerbed)
        {
            if (dictJointEnds == null) return null;
            List<SpineInstance> jointEnds = null;
            dictJointEnds.TryGetValue(flowerbed, out jointEnds);
            return jointEnds;
        }

        /// <summary>
        /// Linear search for the joint whose first two pipes are this pair, in either order.
        /// </summary>
        public SpineInstance GetJointSpine(ChipPipes pipes1, ChipPipes pipes2)
        {
            if (dictJoints == null)
                return null;
            foreach (var joint in dictJoints)
            {
                if (joint.Key.pipesList[0] == pipes1 && joint.Key.pipesList[1] == pipes2 ||
                    joint.Key.pipesList[0] == pipes2 && joint.Key.pipesList[1] == pipes1)
                    return joint.Value;
            }

            return null;
        }

        public void RemoveJointSpine(ChipPipes pipes1, ChipPipes pipes2)
        {
            if (dictJoints == null)
                return;
            foreach (var joint in dictJoints)
            {
                if (joint.Key.pipesList[0] == pipes1 && joint.Key.pipesList[1] == pipes2 ||
                    joint.Key.pipesList[0] == pipes2 && joint.Key.pipesList[1] == pipes1)
                {
                    // Breaking right after Remove is required, because continuing a foreach over a
                    // changed Dictionary throws.
                    dictJoints.Remove(joint.Key);
                    break;
                }
            }
        }

        public void RemoveCorner(JointData jointData)
        {
            if (dictCorners == null)
                return;
            dictCorners.Remove(jointData);
        }

        public void RemoveWaterSource(JointData jointData)
        {
            if (dictWaterSources == null)
                return;
            dictWaterSources.Remove(jointData);
        }
    }
}
