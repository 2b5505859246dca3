/*
 * Moves a red carpet chip along its logic path each time it is damaged. OnStart records the
 * starting cell. Each hit builds waypoints from that cell to the path end and tweens along them at
 * 0.5 s per segment while facing the direction of travel. On arrival it shows a sign at the next
 * cell. The golf clip is held at time scale 0 between moves and resumed on each hit. Destruction
 * during a move waits for the tween and a down clip.
 */
namespace IxneLix.Common.Game.Display
{
    using DG.Tweening;
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Options;
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using IxneLix.Common.Utility;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class DisplayRedCarpet : DisplayChip
    {
        /// <summary>
        /// Path tween from the latest hit; OnDestroyed checks it to delay removal while the carpet
        /// is moving.
        /// </summary>
        private TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> tweener;
        /// <summary>
        /// Cell the carpet is currently shown at. The next path starts here, and onComplete moves
        /// it to the last cell of the path.
        /// </summary>
        private ICell curCell;

        public override void OnStart()
        {
            this.curCell = this.ChipOwner.Cell;
            base.OnStart();
        }

        public override void OnLoadSpineCompleted()
        {
            m_spine.Play("golf", false);
            // Time scale 0 freezes the clip; OnDamage reads that zero as the signal to resume the
            // clip rather than restart it.
            m_spine.TimeScale = 0;
            base.OnLoadSpineCompleted();
        }

        protected override DisplayElement OnDamage()
        {
            var data = this.ChipOwner as ChipRedCarpet;
            var vectors = new List<Vector3>();
            // Waypoints run from curCell to the path end, in the parent's local space for
            // DOLocalPath. Example: curCell at index 2 of a 5-cell path gives 3 waypoints and a 1
            // s tween.
            var idx = data.Path.FindIndex(x => x == curCell);
            for (int i = idx; i < data.Path.Count; i++)
            {
                var next = data.Path[i];
                var pos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(next.Pos);
                pos = this.transform.parent.InverseTransformPoint(pos);
                vectors.Add(pos);
            }
            this.transform.DOKill();
            tweener = this.transform.DOLocalPath(vectors.ToArray(), 0.5f * (vectors.Count - 1), PathType.Linear, PathMode.TopDown2D);
            // Keeps the carpet turned toward a point 0.1 of the path ahead as it moves.
            tweener.SetLookAt(0.1f, Vector3.forward, Vector3.up);
            tweener.SetEase(Ease.OutSine);
            tweener.onComplete = () =>
            {
                m_spine.TimeScale = 0;
                curCell = data.Path[data.Path.Count-1];
                // vectors.Count - 1 is the number of steps taken and is used to index NextCells. A
                // sign spawns only when that index exists and the cell is not null, and each sign
                // is passed to AddCache after its stop clip completes.
                if (vectors.Count - 1 < data.NextCells.Count)
                {
                    var nextCell = data.NextCells[vectors.Count - 1];
                    if (nextCell != null)
                    {
                        var nextPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(nextCell.Pos);
                        SpineManager.GetInstance().GetSpineInstance(Match3Config.RedCarpetSignPrefab, ESpineType.Other, nextPos, LayerMask.NameToLayer(Consts.Layer.ChessBoard),
                            (x) => 
                            {
                                x.SetSortLayer(1000, Consts.Layer.MatchEffect);
                                x.Play("stop", false).Complete += (t) =>
                                 {
                                     SpineManager.GetInstance().AddCache(x);
                                 };
                            });
                    }
                }
            };
            // A single waypoint means the carpet is already at the end of its path, so the sign
            // for NextCells[0] is spawned right away.
            if (vectors.Count == 1 && data.NextCells.Count > 0)
            {
                var nextCell = data.NextCells[0];
                if (nextCell != null)
                {
                    var nextPos = SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(nextCell.Pos);
                    SpineManager.GetInstance().GetSpineInstance(Match3Config.RedCarpetSignPrefab, ESpineType.Other, nextPos, LayerMask.NameToLayer(Consts.Layer.ChessBoard),
                        (x) =>
                        {
                            x.SetSortLayer(1000, Consts.Layer.MatchEffect);
                            x.Play("stop", false).Complete += (t) =>
                            {
                                SpineManager.GetInstance().AddCache(x);
                            };
                        });
                }
            }
            // Resumes the frozen clip, or replays it if it is already running.
            if (m_spine.TimeScale == 0)
            {
                m_spine.TimeScale = 1;
            }
            else
            {
                m_spine.Play("golf", false);
            }

            // Starts at index 1 because waypoint 0 is the current cell, so only the cells the
            // carpet moves onto are highlighted.
            for (int i = 1, max = vectors.Count; i < max; i++)
            {
                var p = this.transform.parent.TransformPoint(vectors[i]);
                PlayHighLightAnim(p);
            }

            return this;
        }

        protected override void OnPress(UnityEngine.Vector2 pos, int? idx)
        {
            PlayHighLightAnim(pos);
            base.OnPress(pos, idx);
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            // During a move, the pending onComplete is replaced, which drops the sign step. The
            // rotation is reset and the down clip plays before the base removal runs.
            if (tweener != null && tweener.IsPlaying())
            {
                tweener.onComplete = () =>
                 {
                     this.transform.localRotation = Quaternion.identity;
                     var queue = AccquireActionQueue(false, true);
                     queue.RunAnim("down", false);
                     queue.PushAction(() => base.OnDestroyed(delay, param));
                 };
            }
            else
            {
                base.OnDestroyed(delay, param);
            }
        }

        /// <summary>
        /// Spawns a highlight at pos only while the chip is on a cell. The highlight is sorted 5
        /// below this chip, fades in over 1 s along the prefab's CurveValue curve, and is passed to
        /// AddCache with 1.
        /// </summary>
        public void PlayHighLightAnim(Vector2 pos)
        {
            var cell = this.ChipOwner.Cell;
            if (cell != null)
            {
                var trace = SpineManager.GetInstance().GetSpineInstance("redcarpet_high_light", ESpineType.Other, LayerMask.NameToLayer(Consts.Layer.ChessBoard),
                    (spineSystem) =>
                    {
                        spineSystem.SetSortLayer(this.RootSortLayer - 5, Consts.Layer.ChessBoard);
                        var obj = spineSystem.SpineObj;
                        var renderer = obj.GetComponent<Renderer>();
                        var curveValue = obj.GetComponent<CurveValue>();
                        renderer.material.color = new Color(1, 1, 1, 0);
                        renderer.material.DOKill();
                        renderer.material.DOFade(1, 1f).SetEase(curveValue.curve);
                        SpineManager.instance.AddCache(spineSystem, 1, true);
                    });
                trace.SetPostion(new Vector3(pos.x, pos.y));
            }
        }
    }
}
