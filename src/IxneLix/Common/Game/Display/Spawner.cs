/*
 * Creates and tears down the spine-based visuals for board chips and effects through the
 * SpineManager pool. SpawnChip works out a resource name from the chip's grade data, obtains a
 * spine instance on the ChessBoard layer, attaches or reuses the DisplayChip subclass that fits
 * the chip type, and links the two. The SpawnToChessBoard and SpawnToCanvas helpers place effect
 * spines under Root on the board or canvas layer. The destroy methods remove the display component
 * and hand the spine back to the SpineManager cache instead of destroying it, when a spine exists.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    public class Spawner : SingletonDestroyOnLoad<Spawner>
    {
        public Transform Root;
        public Transform HeroPowerRoot;
        public Canvas m_UiRoot;
        public Camera m_camera;

        /// <summary>
        /// Returns null for a null chip, or when no resource is given and the chip's data lists no
        /// grade resources.
        /// </summary>
        public DisplayChip SpawnChip(ICellChip chip, string res = "")
        {
            if (chip == null) return null;
            if (string.IsNullOrEmpty(res))
            {
                var tb = chip.Data;
                if (tb != null && tb.grade_resource != null && tb.grade_resource.Count > 0)
                {
                    // Multi-grade chips use the entry for their grade; any other case falls back
                    // to the last entry. Example: with 3 entries, a grade 5 or non-multi-grade
                    // chip gets index 2, and a multi-grade chip at grade 1 gets index 1.
                    if (chip.MultiGrade && chip.Grade < tb.grade_resource.Count)
                    {
                        res = tb.grade_resource[chip.Grade];
                    }
                    else
                    {
                        // 不是多合一的，使用默认资源
                        res = tb.grade_resource[Mathf.Max(0, tb.grade_resource.Count - 1)];
                    }
                }
                else
                {
                    return null;
                }

                // 输送带特殊处理
                if (chip.ChipType == EChipType.CT_ConveyorBelt)
                {
                    // Conveyor belts always use entry 1, whatever the grade logic chose, so their
                    // data needs at least two entries.
                    res = tb.grade_resource[1];
                }
            }

            SpineInstance sp;

            // The chip type selects the SpineManager category used to fetch the instance; every
            // category loads onto the ChessBoard layer and reports to OnChipLoadSpineCompleted.
            if (chip.ChipType == EChipType.CT_Bonus)
            {
                sp = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(res, ESpineType.Bonus,
                    LayerMask.NameToLayer("ChessBoard"), OnChipLoadSpineCompleted);
            }
            else if (chip.ChipType == EChipType.CT_Block)
            {
                sp = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(res, ESpineType.Block,
                    LayerMask.NameToLayer("ChessBoard"), OnChipLoadSpineCompleted);
            }
            else if (chip.ChipType == EChipType.CT_Color)
            {
                sp = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(res, ESpineType.Color,
                    LayerMask.NameToLayer("ChessBoard"), OnChipLoadSpineCompleted);
            }
            else
            {
                sp = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(res, ESpineType.Other,
                    LayerMask.NameToLayer("ChessBoard"), OnChipLoadSpineCompleted);
            }

            // A pooled spine may already carry a DisplayChip; it is then reused as is and not
            // re-parented, and only a new component leads to the SetParent below.
            var ds = sp.rootTran.GetComponent<DisplayChip>();
            if (ds == null)
            {
                switch (chip.ChipType)
                {
                    case EChipType.CT_Bonus:
                        ds = sp.gameObject.AddComponent<DisplayChipBonus>();
                        break;
                    case EChipType.CT_Block:
                        ds = sp.gameObject.AddComponent<DisplayBlock>();
                        break;
                    case EChipType.CT_ConveyorBelt:
                        ds = sp.gameObject.AddComponent<DisplayConveyorBelt>();
                        break;
                    case EChipType.CT_Henhouse:
                        ds = sp.gameObject.AddComponent<DisplayHenhouse>();
                        break;
                    case EChipType.CT_RedCarpet:
                        ds = sp.gameObject.AddComponent<DisplayRedCarpet>();
                        break;
                    case EChipType.CT_RedCarpetPath:
                    case EChipType.CT_RedCarpetEnd:
                        ds = sp.gameObject.AddComponent<DisplayRedCarpetPath>();
                        break;
                    case EChipType.CT_Mailbox:
                        ds = sp.gameObject.AddComponent<DisplayMailbox>();
                        break;
                    case EChipType.CT_Recycle:
                        ds = sp.gameObject.AddComponent<DisplayRecycle>();
                        break;
                    case EChipType.CT_Case2x2:
                        ds = sp.gameObject.AddComponent<DisplayAppleStove>();
                        break;
                    case EChipType.CT_Collection:
                        ds = sp.gameObject.AddComponent<DisplayDonuts>();
                        break;
                    case EChipType.CT_Wall:
                        ds = sp.gameObject.AddComponent<DisplayPipes>();
                        break;
                    case EChipType.CT_Case1x2:
                    case EChipType.CT_Case2x1:
                        ds = sp.gameObject.AddComponent<DisplayFlowerbed>();
                        break;
                    case EChipType.CT_Gnomes:
                        ds = sp.gameObject.AddComponent<DisplayGnomes>();
                        break;
                    default:
                        ds = sp.gameObject.AddComponent<DisplayChipColor>();
                        break;
                }

                sp.SetParent(Root);
            }

            sp.SetScale(Vector3.one);
            ds.ChipOwner = chip;
            ds.m_spine = sp;
            ds.LayerName = "ChessBoard";

            // If the spine finished loading before the component was linked, the completion
            // handler is called here so setup still runs.
            if (sp.Loaded) ds.OnLoadSpineCompleted();
            return ds;
        }

        /// <summary>
        /// Load callback: passes the event on to whichever DisplayElement is on the instance, and
        /// does nothing if none is attached yet.
        /// </summary>
        private void OnChipLoadSpineCompleted(SpineInstance spineInstance)
        {
            var disEle = spineInstance.gameObject.GetComponent<DisplayElement>();
            if (disEle != null)
            {
                disEle.OnLoadSpineCompleted();
            }
        }

        /// <summary>
        /// The sort layer is applied in the load callback, so it takes effect once the spine is
        /// ready.
        /// </summary>
        public SpineInstance SpawnToChessBoard(string resName, Vector3 position, int sortLayer)
        {
            var instance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(resName, ESpineType.Other,
                LayerMask.NameToLayer("ChessBoard"),
                (spineSystem) => { spineSystem.SetSortLayer(sortLayer, "ChessBoard", null); });

            instance.SetPostion(position);

            instance.SetParent(Root);
            instance.SetScale(Vector3.one);

            return instance;
        }

        /// <summary>
        /// Same as SpawnToChessBoard but on the CameraCanvas layer, also switching to the
        /// Sprites/Default shader when loaded.
        /// </summary>
        public SpineInstance SpawnToCanvas(string resName, Vector3 position, int sortLayer)
        {
            var instance = MonoBehaviourSingle<SpineManager>.GetInstance().GetSpineInstance(resName, ESpineType.Other,
                LayerMask.NameToLayer("CameraCanvas"),
                (spineSystem) =>
                {
                    spineSystem.SetShader("Sprites/Default");
                    spineSystem.SetSortLayer(sortLayer, "CameraCanvas", null);
                });

            instance.SetParent(Root);
            instance.SetScale(Vector3.one);
            instance.SetPostion(position);

            return instance;
        }

        /// <summary>
        /// 延迟销毁棋盘中的Chip节点
        /// 内部使用Root銷毀否則exception
        /// </summary>
        /// <param name="chipScript"></param>
        /// <param name="delay"></param>
        public void DestroyChip(DisplayChip chipScript, float delay)
        {
            // With a spine, only the DisplayChip component is destroyed after the delay; the
            // GameObject stays for the cache. Without one, the whole object is destroyed.
            if (chipScript.m_spine != null)
            {
                var spine = chipScript.m_spine;

                Object.Destroy(chipScript, delay);

                // Tweens on both the chip transform and the spine object are killed so that no
                // animation keeps moving an instance that is being cached.
                chipScript.transform.DOKill();
                chipScript.m_spine.SpineObj.transform.DOKill();

                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine, delay);
            }
            else
            {
                Object.Destroy(chipScript.gameObject, delay);
            }
        }

        public void Destroy(SpineInstance spine, float delay = 0)
        {
            // Objects carrying a DisplayObject lose that component at once and are pooled; any
            // other spine object is simply destroyed after the delay.
            var obj = spine.GetComponent<DisplayObject>();
            if (obj != null)
            {
                Object.DestroyImmediate(obj);
                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine, delay);
                return;
            }

            Object.Destroy(spine.gameObject, delay);
        }

        /// <summary>
        /// 立刻销毁棋盘中的Chip节点
        /// </summary>
        /// <param name="chipScript"></param>
        public void DestroyChipImmediately(DisplayChip chipScript)
        {
            if (chipScript == null) return;
            if (chipScript.m_spine != null)
            {
                var spine = chipScript.m_spine;

                chipScript.transform.DOKill();
                chipScript.m_spine.SpineObj.transform.DOKill();

                // The component is removed immediately, not at the end of the frame, so it is gone
                // before the spine goes back to the cache with no delay.
                Object.DestroyImmediate(chipScript);

                MonoBehaviourSingle<SpineManager>.GetInstance().AddCache(spine);
            }
            else
            {
                Object.Destroy(chipScript.gameObject);
            }
        }
    }
}
