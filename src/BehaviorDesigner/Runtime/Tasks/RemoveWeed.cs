/*
 * Runs a quest step that clears an area's weeds, trims its grass, or does both in turn, then
 * advances the area's map status step. OnStartAction picks a coroutine by type and runs it on the
 * MapManager singleton, so the animation proceeds outside the tree's own ticks. That coroutine
 * sets the private end flag once the step change is done, and OnUpdateAction, polled each tick,
 * reports Running until then and Success after.
 */
using IxneLix.Common.Utility;
using IxneLix.Match3;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("--Aniland--")]
    public class RemoveWeed : PersistentAction, IPersistentNode
    {
        public enum Type
        {
            Mix,
            Remove,
            Trim,
        }

        public Type type;
        public SharedString areaId;
        public SharedInt stepId;
        private List<MapManager.GridElementReduce> _increases;

        public override void OnStartAction()
        {
            end = false;
            switch (type)
            {
                case Type.Remove:
                    MonoBehaviourSingle<MapManager>.instance.StartCoroutine(PlayRemoveAnim());
                    break;
                case Type.Trim:
                    MonoBehaviourSingle<MapManager>.instance.StartCoroutine(PlayTrimAnim());
                    break;
                // Mix runs the remove coroutine with mix set, which hands both the step change and
                // the end flag over to PlayTrimAnim.
                case Type.Mix:
                    MonoBehaviourSingle<MapManager>.instance.StartCoroutine(PlayRemoveAnim(true));
                    break;
            }
        }

        /// <summary>
        /// Written only by the coroutines and read by OnUpdateAction; it is the one link between
        /// the running animation and the task status.
        /// </summary>
        private bool end;
        private float currentPos;

        public IEnumerator PlayRemoveAnim(bool mix = false)
        {
            var loader = MonoBehaviourSingle<MapManager>.GetInstance().GetElementComponentsAsync<Weed>(areaId.Value);
            yield return loader;

            var weeds = loader.Data;
            // With no weeds loaded the removal is skipped, but the step still advances below.
            if (weeds != null)
            {
                yield return MonoBehaviourSingle<MapManager>.instance.StartCoroutine(AppFacade.Instance.BuildingManager.RemoveWeedCoroutine<Weed>(weeds));
            }

            // In mix mode the trim coroutine is started without waiting, and it alone advances the
            // step and sets end; setting end here would let the task succeed before trimming
            // finishes.
            if (mix)
                MonoBehaviourSingle<MapManager>.instance.StartCoroutine(PlayTrimAnim());
            else
            {
                yield return new WaitForSeconds(1.2f);
                MonoBehaviourSingle<MapManager>.GetInstance().ChangeMapStatusStep(areaId.Value, stepId.Value);
                yield return MapManager.ChangeFlag;
                end = true;
            }
        }

        public IEnumerator PlayTrimAnim()
        {
            var grasses = MonoBehaviourSingle<MapManager>.instance.GetElementComponents<Grass>(areaId.Value);
            // Orders grasses by ascending x position before the horizontal paving pass; List.Sort
            // is unstable, so grasses with equal x keep no set order.
            grasses.Sort(new Comparison<Grass>((a, b) =>
            {
                var pa = a.transform.position;
                var pb = b.transform.position;
                return pa.x.CompareTo(pb.x);
            }));

            // An area with no grass skips paving but still waits a second and advances the step.
            if (grasses.Count > 0)
                yield return MonoBehaviourSingle<MapManager>.instance.StartCoroutine(AppFacade.Instance.BuildingManager.PavingCoroutine<Grass>(grasses, BuildingManager.PavingType.Horizontal));

            yield return new WaitForSeconds(1f);
            MonoBehaviourSingle<MapManager>.instance.ChangeMapStatusStep(areaId.Value, stepId.Value);
            yield return MapManager.ChangeFlag;

            end = true;
        }

        void PlayRemove(Weed weed)
        {
        }

        void ClearElement(MapManager.GridElementReduce element)
        {
            for (int i = 0; i < 7; i++)
            {
                var mask = element.Elements[i];
                if (mask != null)
                {
                    var bg = mask.transform.parent.GetComponent<WeedBase>();
                    if (bg != null)
                    {
                        bg.PreRemoveElement((a) =>
                        {
                            if (a.element != null)
                                a.element.gameObject.SetActive(false);
                        });

                        mask.SetLayer(mask.renderer.sortingOrder + 100);
                    }
                }
            }
        }

        public override TaskStatus OnUpdateAction()
        {
            if (end) return TaskStatus.Success;
            return TaskStatus.Running;
        }

        public override void PreExport()
        {
        }
    }
}
