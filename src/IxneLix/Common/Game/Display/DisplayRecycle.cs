/*
 * Plays left or right spine clips when a recycle chip drops or swaps, and on collection flies a
 * canvas copy of the chip to the target position. The copy first rises one unit with an overshoot,
 * switches clips, then eases in to the target. It is destroyed with a sound when the sequence
 * completes.
 */
namespace IxneLix.Common.Game.Display
{
    using IxneLix.Common.Config;
    using IxneLix.Common.Game.Logic;
    using IxneLix.Common.Utility;
    using UnityEngine;
    using DG.Tweening;
    using LuaFramework;

    public class DisplayRecycle : DisplayChipColor
    {
        protected override void OnDrop(Vector2 from, Vector2 to)
        {
            var anim = this.GetSide(from, to);
            m_spine.Play(anim, false);
        }

        protected override void OnSwap(Vector2 from, Vector2 to, bool successful)
        {
            var anim = this.GetSide(from, to);
            m_spine.Play(anim, false);
        }

        private string GetSide(Vector2 from, Vector2 to)
        {
            var anim = string.Empty;
            // A move toward smaller x or y counts as left, otherwise a move toward larger x or y
            // counts as right; equal positions return the empty name. Example: from (2, 3) to (2,
            // 2) gives "left".
            if ((from.x > to.x) || (from.y > to.y))
            {
                anim = "left";
            }
            else if ((from.x < to.x) || (from.y < to.y))
            {
                anim = "right";
            }
            return anim;
        }

        protected override void OnCollect(uint chipId, Vector3 to)
        {
            var data = LevelController.GetChipData(chipId);
            var name = this.name;
            // The show_layer value from the chip's data sets the sort layer of the canvas copy.
            var spine = SingletonDestroyOnLoad<Spawner>.Inst.SpawnToCanvas(name, this.transform.position, (int)data.show_layer);
            spine.Play("left", false);
            // Kills tweens on both transforms so no earlier motion fights the new sequence.
            spine.transform.DOKill();
            spine.SpineObj.transform.DOKill();
            var firstTween = spine.transform.DOMove(this.transform.position + Vector3.up, 0.4f);
            firstTween.SetEase(Ease.OutBack);
            // Flight time grows with distance at 0.12 s per unit; for example, 10 units take 1.2
            // s.
            var factor = Vector2.Distance(this.transform.position, to) * 0.12f;
            var twoTween = spine.transform.DOMove(to, factor);
            twoTween.SetEase(Ease.InBack);
            Sequence seq = DOTween.Sequence();
            seq.Append(firstTween);
            // Between the two moves the copy plays "right", then returns to "left" when that clip
            // completes.
            seq.AppendCallback(() =>
            {
                var track = spine.Play("right", false);
                track.Complete += (trackEntry) => { spine.Play("left", false); };
            });
            seq.Append(twoTween);
            // Checks the material's shader on each update and forces it to Sprites/Default; the
            // handler clears itself once it has made the swap.
            seq.onUpdate = () =>
            {
                if (spine.SpineObj.GetComponent<Renderer>().material.shader.name != "Sprites/Default")
                {
                    spine.SpineObj.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Default");
                    seq.onUpdate = null;
                }
            };
            seq.onComplete = () =>
            {
                SingletonDestroyOnLoad<Spawner>.Inst.Destroy(spine);
                LuaFramework.Util.PlayEffSound("level_collect_goal");
            };
            base.OnCollect(chipId, to);
        }

        protected override void OnDestroyed(float delay = 0, ICellDestroyParam param = null)
        {
            base.OnDestroyed(delay, param);
        }
    }
}
