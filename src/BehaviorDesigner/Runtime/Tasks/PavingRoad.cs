/*
 * Runs a road-building step of a quest tree. It looks up a road config by id and collects the
 * RoadTrigger objects of the config's area. It shows a moving indicator along them and waits for
 * the player to touch them in order. It then switches the area to the configured map step,
 * animates the new Road pieces into place and, if configured, opens a naming panel. The work runs
 * in coroutines started on MapManager, and the task reports Success only once _end is set.
 * IndicateMove and WaitPaving share firstTrigger: WaitPaving advances it as triggers are touched,
 * and IndicateMove restarts its tour from wherever it now points.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using System.Collections;
    using System.Collections.Generic;
    using IxneLix.Common.ClientEvents;
    using IxneLix.Common.Config;
    using IxneLix.Common.Game;
    using IxneLix.Common.Utility;
    using IxneLix.Match3;
    using UnityEngine;

    [TaskCategory("--Aniland--")]
    public class PavingRoad : PersistentAction
    {
        /// <summary>
        /// Key into PBRoadConfig, read once when the action starts.
        /// </summary>
        public SharedInt id;
        private PBRoadConfig config;
        /// <summary>
        /// Set by each exit path: missing config, no triggers loaded, no roads, paving finished
        /// with a zero roadId, or the name confirmation event. OnUpdateAction reports Success as
        /// soon as it is true.
        /// </summary>
        private bool _end;
        /// <summary>
        /// Indicator speed in world units per second; a 10-unit gap between triggers takes about 2
        /// seconds to cross.
        /// </summary>
        private float moveSpeed = 5f;
        /// <summary>
        /// Triggers with a nonzero groupIndex, in ascending group order.
        /// </summary>
        private LinkedList<RoadTrigger> triggers;
        private LinkedListNode<RoadTrigger> currentTrigger;
        /// <summary>
        /// The next trigger the player must touch. WaitPaving advances it, and it is null when no
        /// trigger survived filtering.
        /// </summary>
        private LinkedListNode<RoadTrigger> firstTrigger;
        private List<Road> roads;
        private IEnumerator indicateMove;
        private IEnumerator waitPaving;
        private GameObject indicate;
        private float currentPos;

        public override void OnStartAction()
        {
            this._end = false;
            MapManager.instance.StartCoroutine(this.StartActionAsync());
        }

        private IEnumerator StartActionAsync()
        {
            // Registered before anything else so a confirmation can end the task; OnEnd removes
            // the handler.
            ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Road_Complete, ConfirmName);
            this.config = AppFacade.Instance.gameConfigManager.GetISheetById<PBRoadConfig>(this.id.Value);
            if (this.config != null)
            {
                this.triggers = new LinkedList<RoadTrigger>();
                MapManager.MapDataLoader<List<RoadTrigger>> loader = MapManager.instance.GetElementComponentsAsync<RoadTrigger>(this.config.area);
                // Waits for the area's elements to load before Data is read.
                yield return loader;
                var tempList = loader.Data;
                if (tempList == null)
                {
                    this._end = true;
                    yield break;
                }

                // Sorts by ascending groupIndex, which is the order the player has to touch them;
                // each trigger is expected to carry a MapElement.
                tempList.Sort((RoadTrigger a, RoadTrigger b) =>
                {
                    MapElement am = a.GetComponent<MapElement>();
                    MapElement bm = b.GetComponent<MapElement>();
                    return am.groupIndex.CompareTo(bm.groupIndex);
                });

                //过滤掉组数为0的
                foreach (var temp in tempList)
                {
                    var me = temp.GetComponent<MapElement>();
                    // Example: groups 2, 0, 1, 3 sort to 0, 1, 2, 3 and keep 1, 2, 3. If every
                    // trigger is in group 0, the list is empty, firstTrigger stays null and
                    // WaitPaving goes straight to paving.
                    if (me.groupIndex == 0)
                    {
                        continue;
                    }
                    triggers.AddLast(temp);
                }
                

                this.firstTrigger = this.triggers.First;
                this.indicateMove = this.IndicateMove();
                this.waitPaving = this.WaitPaving();
                MapManager.instance.StartCoroutine(this.indicateMove);
                MapManager.instance.StartCoroutine(this.waitPaving);
            }
            else
            {
                this._end = true;
            }
        }

        public IEnumerator IndicateMove()
        {
            if (firstTrigger == null)
                yield break;
            GameObject prefab = Resources.Load<GameObject>("Indicate");
            indicate = GameObject.Instantiate(prefab);
            Debug.LogError(firstTrigger.Value == null);
            while (true)
            {
                indicate.transform.position = firstTrigger.Value.transform.position;
                indicate.SetActive(true);
                // Walks the indicator from the current first trigger through each later one. Each
                // leg runs until the indicator is within 0.1 units, moving at most moveSpeed *
                // deltaTime per frame.
                currentTrigger = firstTrigger.Next;
                while (currentTrigger != null)
                {
                    while (Vector3.Distance(indicate.transform.position, currentTrigger.Value.transform.position) > 0.1f)
                    {
                        indicate.transform.position = Vector3.MoveTowards(indicate.transform.position, currentTrigger.Value.transform.position, moveSpeed * Time.deltaTime);
                        yield return null;
                    }
                    currentTrigger = currentTrigger.Next;
                }

                // Once only the last trigger is left, the indicator stays shown and this coroutine
                // ends. Otherwise it pauses 2 seconds, hides, and replays from the possibly
                // advanced firstTrigger.
                if (firstTrigger == triggers.Last)
                {
                    yield break;
                }
                yield return new WaitForSeconds(2f);
                indicate.SetActive(false);
            }
        }

        public IEnumerator WaitPaving()
        {
            while (firstTrigger != null)
            {
                // Polled once per frame until the last trigger is handled.
                if (firstTrigger.Value.Touched())
                {
                    // A touched trigger stays open until the next one is touched; then it is
                    // closed here.
                    if (firstTrigger.Previous != null)
                    {
                        firstTrigger.Previous.Value.CloseTrigger();
                    }
                    // The final trigger is closed at once, which ends the wait.
                    if (firstTrigger == triggers.Last)
                    {
                        firstTrigger.Value.CloseTrigger();
                        break;
                    }
                    // Points the touched trigger's sprite toward the next trigger before the next
                    // one becomes the target.
                    firstTrigger.Value.ChangeSprite(firstTrigger.Next.Value.transform);
                    firstTrigger = firstTrigger.Next;
                }
                yield return null;
            }

            // Paving starts only after all triggers are done; the indicator's coroutine is then
            // stopped and its object destroyed.
            MapManager.instance.StartCoroutine(this.Pave());
            MapManager.instance.StopCoroutine(this.indicateMove);
            Object.Destroy(indicate);
        }

        private IEnumerator Pave()
        {
            // ChangeStatusCallBack is a static that other tasks also set. It stays set while the
            // step change is awaited and is cleared right after, so later status changes do not
            // call it.
            MapManager.ChangeStatusCallBack = (GameObject a) =>
            {
                SpecialElement ss = a.GetComponent<SpecialElement>();
                if (ss)
                {
                    ss.InitTile();
                }
            };

            MapManager.instance.ChangeMapStatusStep(this.config.area, this.config.step);
            yield return MapManager.ChangeFlag;

            MapManager.ChangeStatusCallBack = null;

            // The Road components are fetched only after the step change, so they reflect the area
            // in its new state.
            MapManager.MapDataLoader<List<Road>> loader = MapManager.instance.GetElementComponentsAsync<Road>(this.config.area);
            yield return loader;
            this.roads = loader.Data;
            if (this.roads == null)
            {
                this._end = true;
                yield break;
            }
            if (this.roads.Count == 0)
            {
                this._end = true;
                yield break;
            }
            // Sorted by descending y, so paving runs top to bottom: y values 1, 3, 2 become 3, 2,
            // 1.
            this.roads.Sort((Road a, Road b) =>
            {
                Vector3 posb = b.transform.position;
                return posb.y.CompareTo(a.transform.position.y);
            });

            // Waits for the whole vertical paving animation before going on.
            yield return MapManager.instance.StartCoroutine(
                AppFacade.Instance.BuildingManager.PavingCoroutine<Road>(
                    this.roads,
                    BuildingManager.PavingType.Vertical));
            // With a nonzero roadId the task stays Running after the panel opens; it ends when the
            // E_Road_Complete event reaches ConfirmName.
            if (this.config.roadId != 0)
            {
                yield return UIManager.GetInstance().OpenUI("p_nameRoadPanel");
                UIManager.GetInstance().GetUI<UINameRoad>("p_nameRoadPanel").GetCurrentId(this.config);
            }
            else
            {
                _end = true;
            }
        }

        /// <summary>
        /// Unregisters the handler added in StartActionAsync so a later event does not set _end on
        /// this task.
        /// </summary>
        public override void OnEnd()
        {
            ClientEventManager.GetInstance().UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Road_Complete, ConfirmName);
        }

        private void ConfirmName(ClientEvent evt)
        {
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
