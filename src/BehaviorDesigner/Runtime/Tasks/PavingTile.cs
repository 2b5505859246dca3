/*
 * Switches a map area to a given status step and animates in only the Road pieces that the switch
 * added. It records the area's roads, then applies the step with a SpecialElement tile-init
 * callback and waits for the change. It subtracts the recorded roads from the new list, sorts the
 * rest and hands them to BuildingManager for vertical paving. It then ends after one more second.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Collections;
    using System.Collections.Generic;
    using IxneLix.Common.Config;
    using IxneLix.Common.Utility;
    using IxneLix.Match3;
    using UnityEngine;

    [TaskCategory("--Aniland--")]
    public class PavingTile : PersistentAction
    {
        public SharedString areaId;
        public SharedInt stepId;
        private List<Road> oldRoads;
        private List<Road> roads;
        private bool _end;
        private float currentPos;
        public override void OnStartAction()
        {
            this._end = false;
            MapManager.instance.StartCoroutine(this.OnStartActionAsync());
        }

        public IEnumerator OnStartActionAsync()
        {
            // Snapshot taken before the step change; only roads not present here get paved.
            this.oldRoads = MapManager.instance.GetElementComponents<Road>(this.areaId.Value);
            MapManager.ChangeStatusCallBack = (GameObject a) =>
            {
                SpecialElement ss = a.GetComponent<SpecialElement>();
                if (ss)
                {
                    ss.InitTile();
                }
            };
            MapManager.instance.ChangeMapStatusStep(this.areaId.Value, this.stepId.Value);
            yield return MapManager.ChangeFlag;
            MapManager.ChangeStatusCallBack = null;

            this.roads = MapManager.instance.GetElementComponents<Road>(this.areaId.Value);
            // Example: roads A, B before and A, B, C, D after leaves C and D.
            if (this.oldRoads != null && this.oldRoads.Count != 0)
            {
                for (int i = 0; i < this.oldRoads.Count; ++i)
                {
                    Road o = this.oldRoads[i];
                    if (this.roads.Contains(o))
                    {
                        this.roads.Remove(o);
                    }
                }
            }

            // Ascending y, so paving runs bottom to top: y values 3, 1, 2 become 1, 2, 3.
            this.roads.Sort((Road a, Road b) =>
            {
                Vector3 posa = a.transform.position;
                Vector3 posb = b.transform.position;
                return posa.y.CompareTo(posb.y);
            });


            if (this.roads.Count > 0)
            {
                yield return MapManager.instance.StartCoroutine(AppFacade.Instance.BuildingManager.PavingCoroutine<Road>(
                    this.roads,
                    BuildingManager.PavingType.Vertical));
            }
            // The pause runs even when no roads were added, so the task always takes at least one
            // second to report Success.
            yield return new WaitForSeconds(1f);

            _end = true;
        }


        public override TaskStatus OnUpdateAction()
        {
            if (this._end)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }
        public override void PreExport()
        {

        }
    }
}
