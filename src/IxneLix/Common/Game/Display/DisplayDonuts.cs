/*
 * Shows a donut chip that picks one of five idle looks at load and uses that pick for its press
 * effects. On collection it flies an icon with the same look along a curved, eased path to the
 * target, playing a sound and removing the icon on arrival.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;
using UnityEngine.UI;
using LuaFramework;

namespace IxneLix.Common.Game.Display
{
    public class DisplayDonuts : DisplayChip
    {
        int idx = 1;

        public override void OnLoadSpineCompleted()
        {
            // Random.Range with ints excludes the upper bound, so idx is 0 to 4 and the animations
            // idle_1 to idle_5 are used.
            idx = UnityEngine.Random.Range(0, 5);//[0, 5)
            m_spine.Play(string.Format("idle_{0}", (idx + 1)), false);
            base.OnLoadSpineCompleted();
        }

        protected override void OnPress(Vector2 pos, int? idx)
        {
            // Ignores the index passed in and uses the chosen idle variant, so press effects and
            // animations match the donut's look.
            base.OnPress(pos, this.idx);
        }

        protected override void OnCollect(uint chipId, Vector3 to)
        {
            Config.PBChip proto = LevelController.GetChipData(chipId);
            string chipIconRes = proto.grade_resource[0];

            SpineInstance spine = Spawner.Inst.SpawnToCanvas(chipIconRes, this.transform.position, (int)proto.show_layer);
            spine.Play(string.Format("idle_{0}", (idx + 1)), false);


            // The arc's angle follows the cell's gravity: 180 for bottom, 90 for left, 270 for
            // right, and 0 for top or any other side.
            int angle = GetAngle(ChipOwner.Cell.Gravity);
            Vector3[] vectors = FlyingKite.GetVectors(this.transform.position, to, 0.5f, -30, angle, 50).ToArray();

            this.transform.DOKill(false);
            var curve = Match3Game.Instance.DonutsCollectCurve;
            var curveValue = curve.GetComponent<CurveValue>().curve;
            float duration = Vector2.Distance(transform.position, to) * 0.1f;
            // The path tween runs for a fixed 1 second, eased by the curve from
            // DonutsCollectCurve.
            var tween = spine.transform.DOPath(vectors, 1, PathType.CatmullRom, PathMode.TopDown2D, 5);
            tween.SetEase(curveValue);
            tween.onUpdate = delegate()
            {
                var material = spine.SpineObj.GetComponent<Renderer>().material;
                // On every update, the flying icon is switched back to Sprites/Default if its
                // material uses any other shader.
                if(material.shader.name != "Sprites/Default")
                {
                    Debug.Log(material.shader.name);
                    spine.SetShader("Sprites/Default");
                }
            };
            tween.onComplete = delegate() {
                LuaFramework.Util.PlayEffSound("level_collect_goal");
                Spawner.Inst.Destroy(spine, 0.0f);
            };
            base.OnCollect(chipId, to);
        }

        private int GetAngle(ESide gravity)
        {
            switch (gravity)
            {
                case (ESide.Side_Bottom):
                    return 180;
                case (ESide.Side_Left):
                    return 90;
                case (ESide.Side_Right):
                    return 270;
                case (ESide.Side_Top):
                    return 0;
            }
            return 0;
        }
    }
}
