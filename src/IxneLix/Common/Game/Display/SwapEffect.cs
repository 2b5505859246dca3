/*
 * Plays the visual side of swapping two cells. SwapEffect is the base type: it holds the two cells
 * and a lazily created ActionQueue that drives timed per-update actions, and DoSwap does nothing
 * unless overridden. SwapEffectBonusBonus moves both cells' chips onto the second cell's position
 * through their own action queues, and at the same time grows every chip's scale through the
 * shared ActionController.
 */
using System.Collections.Generic;
using IxneLix.Common.Game;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public abstract class SwapEffect
    {
        private ActionQueue _actionController;

        protected SwapEffect()
        { }

        public ICell Cell0 { get; set; }

        public ICell Cell1 { get; set; }

        /// <summary>
        /// Created on first access, so Initialize and subclasses can use it without a separate
        /// setup step.
        /// </summary>
        public ActionQueue ActionController
        {
            get
            {
                if (_actionController == null)
                {
                    _actionController = new ActionQueue();
                }
                return _actionController;
            }
        }

        public virtual void Initialize()
        {
            ActionController.Initialize();
        }

        public virtual void DoSwap(ICell cell0, ICellChip[] chips0, ICell cell1, ICellChip[] chips1, int beginFrame,
            int dueFrame)
        {
        }
    }

    public class SwapEffectBonusBonus : SwapEffect
    {
        /// <summary>
        /// Fraction of the way from cell0 to cell1 where the intermediate point is placed, and also
        /// the fraction of dueFrame spent reaching it.
        /// </summary>
        private const float _distFactor = 0.85f;
        /// <summary>
        /// Scale multiplier reached at the end of the swap, relative to each chip's scale captured
        /// when DoSwap starts.
        /// </summary>
        private const float _scaleFactor = 1.3f;

        public SwapEffectBonusBonus()
        { }

        public override void DoSwap(ICell cell0, ICellChip[] chips0, ICell cell1, ICellChip[] chips1, int beginFrame,
            int dueFrame)
        {
            var pos0 = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell0);
            var pos1 = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(cell1);

            var midPos = Vector3.Lerp(pos0, pos1, _distFactor);

            List<Vector3> scaleLst0 = new List<Vector3>();
            List<DisplayChip> chipScriptsLst0 = new List<DisplayChip>(chips0.Length);
            for (int i = 0; i < chips0.Length; ++i)
            {
                var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips0[i]);
                var queue = chipScript.AccquireActionQueue(true, false);
                // Chips from cell0 travel straight to cell1's position over the whole dueFrame.
                queue.PushMove(dueFrame, pos1);

                // The starting scale is stored so that each update multiplies the original value,
                // rather than compounding on the scale already changed.
                scaleLst0.Add(chipScript.transform.localScale);
                chipScriptsLst0.Add(chipScript);
            }

            List<Vector3> scaleLst1 = new List<Vector3>();
            List<DisplayChip> chipScriptsLst1 = new List<DisplayChip>(chips1.Length);
            // Example: dueFrame 10 gives floor(8.5) = 8, so cell1's chips take 8 frames to reach
            // midPos and the remaining 2 to return to pos1, finishing together with cell0's chips.
            var midFrame = Mathf.FloorToInt(_distFactor * dueFrame);
            for (int i = 0; i < chips1.Length; ++i)
            {
                var chipScript = SingletonDestroyOnLoad<DisplayContent>.Inst.GetChipObj(chips1[i]);
                var queue = chipScript.AccquireActionQueue(true, false);
                queue.PushMove(midFrame, midPos);
                queue.PushMove(dueFrame - midFrame, pos1);

                scaleLst1.Add(chipScript.transform.localScale);
                chipScriptsLst1.Add(chipScript);
            }

            ActionController.PushActionRunInUpdate(dueFrame, (pastTime, dueTime) =>
            {
                // The ratio is clamped at 1, so the scale stops at 1.3 times the original; halfway
                // through, f is 1.15.
                var iratio = Mathf.Min(pastTime / dueTime, 1f);
                var f = Mathf.Lerp(1f, _scaleFactor, iratio);
                UpdateScale(chipScriptsLst0, scaleLst0, f);
                UpdateScale(chipScriptsLst1, scaleLst1, f);
            });
        }

        /// <summary>
        /// Indices in chipScriptsLst and scaleLst line up, because both were filled in the same
        /// loop.
        /// </summary>
        private void UpdateScale(List<DisplayChip> chipScriptsLst, List<Vector3> scaleLst, float f)
        {
            for (int i = 0; i < chipScriptsLst.Count; ++i)
            {
                chipScriptsLst[i].transform.localScale = scaleLst[i] * f;
            }
        }
    }
}
