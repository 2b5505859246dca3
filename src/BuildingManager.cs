/*
 * Keeps registries of placed building, trigger and blueprint objects keyed by config id, and runs
 * two flows over them: appearance editing and construction. Appearance editing starts from an
 * E_Task_Building_Start_Appearance event or a direct SetSelectAppearance call, which enters edit
 * mode. The UI then calls SetAppearance once per tab to preview a choice and read its price and
 * lock state, and ConfirmAppearance or ExitEditMode ends the session, pushes a finish or cancel
 * event and notifies any linked trigger. For construction, DevideBuildingGroupIndex plays
 * buildings group by group, sets their state and paves the area's tiles, construct-start events
 * start timers, and DoneConstruct reports completion with the task id kept in taskIdDic. The
 * current-selection fields are shared state set on entry and read by later calls, so an edit-mode
 * entry must come before SetAppearance or ConfirmAppearance. Clear empties every registry and
 * resets the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.BI;
using IxneLix.Match3;
using IxneLix.Base.TimeAPI;
using IxneLix.Common.Game;
using IxneLix.Common;
using DG.Tweening;
using LuaFramework;

using UnityEngine.Events;

/// <summary>
/// Defines the <see cref="BuildingManager" />
/// </summary>
public class BuildingManager : Manager
{
    /// <summary>
    /// Defines the currentSelectId
    /// </summary>
    private int currentSelectId;

    /// <summary>
    /// Defines the currentAppearanceConfig
    /// </summary>
    private PBAppearanceConfig currentAppearanceConfig;

    /// <summary>
    /// Defines the currentConstructingBuildings
    /// </summary>
    private List<BuildingBase> currentConstructingBuildings;

    /// <summary>
    /// Defines the spritePool
    /// </summary>
    private Dictionary<string, Sprite> spritePool;

    /// <summary>
    /// The Awake
    /// </summary>
    private void Awake()
    {
        // Construction-start events go to SetConstructState, which starts a timer on every
        // instance of the named building.
        ClientEventManager.instance.RegisterEvent(NetManagertoLua.GameEventID.E_Task_Building_Start_Construct, SetConstructState);
        // Appearance-start events carry a task id, a building id and a first-entry flag, and are
        // handled by the private SetSelectAppearance overload.
        ClientEventManager.instance.RegisterEvent(NetManagertoLua.GameEventID.E_Task_Building_Start_Appearance, SetSelectAppearance);
    }

    /// <summary>
    /// The OnDestroy
    /// </summary>
    private void OnDestroy()
    {
        ClientEventManager.instance.UnRegisterEvent(NetManagertoLua.GameEventID.E_Task_Building_Start_Construct, SetConstructState, true);
    }

    /// <summary>
    /// Defines the building config dictionary
    /// </summary>
    private Dictionary<int, PBBuildingConfig> _buildingConfigs = new Dictionary<int, PBBuildingConfig>();
    //taskId->buildingId
    private Dictionary<int, int> taskIdDic = new Dictionary<int, int>();
    //单个建筑
    /// <summary>
    /// Defines the _sinlgeBuildings
    /// </summary>
    private Dictionary<int, NormalBuilding> _sinlgeBuildings = new Dictionary<int, NormalBuilding>();
    //可重复id的建筑
    /// <summary>
    /// Defines the _multipleBuildings
    /// </summary>
    private Dictionary<int, List<NormalBuilding>> _multipleBuildings = new Dictionary<int, List<NormalBuilding>>();
    //触发器
    /// <summary>
    /// Defines the _publicTriggers
    /// </summary>
    private Dictionary<int, PublicTrigger> _publicTriggers = new Dictionary<int, PublicTrigger>();
    /// <summary>
    /// Defines the _buildingTriggerDic
    /// </summary>
    private Dictionary<int, int> _buildingTriggerDic = new Dictionary<int, int>();
    // buildingId -> triggerId
    //蓝图激活道具
    /// <summary>
    /// Defines the _bluePrints
    /// </summary>
    private Dictionary<int, BluePrint> _bluePrints = new Dictionary<int, BluePrint>();

    /// <summary>
    /// Defines the currentSelectTaskId
    /// </summary>
    private int currentSelectTaskId;
    /// <summary>
    /// Defines the currentSelectBuildingId
    /// </summary>
    private int currentSelectBuildingId;
    /// <summary>
    /// Defines the selectIndex
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// Defines the IsFirstEnter
    /// </summary>
    private bool IsFirstEnter;

    /// <summary>
    /// The EnterEditorMode
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    /// <param name="FirstEnter">The FirstEnter<see cref="bool"/></param>
    /// <param name="currentIndex">The currentIndex<see cref="int"/></param>
    public void EnterEditorMode(int buildingId, bool FirstEnter, int currentIndex)
    {
        // These values and the currentAppearanceConfig cached two lines below are what
        // SetAppearance, ConfirmAppearance and ChangeAppearance read later, so they must be set
        // before the UI starts calling back.
        IsFirstEnter = FirstEnter;
        currentSelectId = buildingId;
        var config = GetBuildingConfig(buildingId);
        currentAppearanceConfig = GetAppearanceConfig(config.appearance_config_id);
        // Each instance with this id (one for a single building, all of them for a multiple one)
        // enters edit state, loads every skin, flashes and gets a short scale pulse.
        var buildings = GetNormalBuilding(buildingId);
        foreach (var building in buildings)
        {
            building.enterEdit = true;
            building.LoadAllAppearances();
            building.SpineFlash();
            ScaleBuildings(building.transform);
        }

        // The icons follow the appearance list order, so icon i matches the appearance index i
        // that SetAppearance selects.
        string[] iconNames = new string[currentAppearanceConfig.appearances.Count];
        for (int i = 0; i < iconNames.Length; i++)
        {
            iconNames[i] = currentAppearanceConfig.appearances[i].icon;
        }
        // The UI gets a 1-based tab number. For example, a stored appearance at list index 0
        // highlights tab 1, and when the UI passes 1 back to SetAppearance it is turned into index
        // 0 again.
        CsToLuaManager.GetInstance().OpenEditModeUI(iconNames, currentIndex + 1);
    }

    /// <summary>
    /// The SetAppearance
    /// </summary>
    /// <param name="index">The index<see cref="int"/></param>
    /// <param name="isLock">The isLock<see cref="bool"/></param>
    /// <param name="money">The money<see cref="int"/></param>
    /// <param name="name">The name<see cref="string"/></param>
    /// <param name="first">The first<see cref="bool"/></param>
    /// <param name="enough">The enough<see cref="bool"/></param>
    public void SetAppearance(int index, out bool isLock, out int money, out string name, out bool first, out bool enough)
    {
        //index=-1是结束editmode的按钮索引，其他index从1-5，showPanel调用此函数时从0开始记录，所以正常调用-1
        selectIndex = index - 1;
        // Any index of 0 or below makes selectIndex negative. In that case the method returns
        // neutral outputs (unlocked, cost 0, affordable, first taken from the stored flag) without
        // touching the buildings, and selectIndex stays negative afterwards.
        if (selectIndex < 0)
        {
            isLock = false;
            money = 0;
            name = string.Empty;
            first = IsFirstEnter;
            enough = true;
            return;
        }
        // Previews the choice on every instance. Nothing is saved to player data here.
        var buildings = GetNormalBuilding(currentSelectId);
        foreach (var building in buildings)
        {
            building.SelectAppearance(selectIndex);
        }
        var config = GetBuildingConfig(currentSelectId);
        var c = GetAppearanceConfig(config.appearance_config_id);
        int id = 0;
        // id stays 0 when selectIndex is past the end of the appearance list.
        if (selectIndex > -1 && selectIndex < c.appearances.Count)
        {
            id = c.appearances[selectIndex].appearance_id;
        }
        // The lock state is looked up by the edit-mode building id and the resolved appearance id.
        isLock = PlayerLogic.GetInstance().BuildingLogic.IsLockBuildingAppearanceId(currentSelectId, id);
        // The cost is cast to int, so any fraction is dropped; for example, 99.9 would become 99.
        money = (int)currentAppearanceConfig.appearances[selectIndex].cost;
        name = currentAppearanceConfig.appearances[selectIndex].name;
        first = IsFirstEnter;
        // Affordability is checked with JudgeDye's second argument set to false. ConfirmAppearance
        // passes true in the branch that goes on to apply a locked appearance.
        enough = PlayerDataProxy.JudgeDye(money, false);
    }

    /// <summary>
    /// The ConfirmAppearance
    /// </summary>
    public void ConfirmAppearance()
    {
        var config = GetBuildingConfig(currentSelectId);
        var c = GetAppearanceConfig(config.appearance_config_id);
        // The selection is applied in three cases: the appearance is not locked, this is the first
        // edit-mode entry, or JudgeDye with true approves the cost. This needs selectIndex to be a
        // valid index left by an earlier SetAppearance call with an index of 1 or more.
        if (!PlayerLogic.GetInstance().BuildingLogic.IsLockBuildingAppearanceId(currentSelectBuildingId, c.appearances[selectIndex].appearance_id))
        {
            ChangeAppearance();
        }
        //如果是第一次进入设计模式，则不扣钱
        else if (IsFirstEnter)
        {
            ChangeAppearance();
        }
        //判断金币是否够,如果够就解锁
        else if (PlayerDataProxy.JudgeDye((int)c.appearances[selectIndex].cost, true))
        {    
            ChangeAppearance();
        }
        else
        {
            // When the player can't pay, the method shows a tip and returns early. No finish event
            // is pushed, no trigger is notified and the buildings keep enterEdit set.
            MonoBehaviourSingle<UIManager>.GetInstance().OpenUI("p_popupTipsPanel", "You can earn more money in the levels");
            return;
        }
        // The finish event carries the task id and then the building id, as recorded by the
        // start-appearance handler.
        object[] param = new object[2];
        param[0] = currentSelectTaskId;
        param[1] = currentSelectBuildingId;
        ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Task_Building_Finish_Appearance, true, 0.0f, param);
        //处理预制好外观后的适配
        if (_buildingTriggerDic.ContainsKey(currentSelectBuildingId))
        {
            var triggerId = _buildingTriggerDic[currentSelectBuildingId];
            var trigger = GetPublicTrigger(triggerId);
            if (trigger != null)
            {
                trigger.OnSelectAppearance();
            }
        }
    }

    /// <summary>
    /// The ChangeAppearance
    /// </summary>
    private void ChangeAppearance()
    {
        var config = GetBuildingConfig(currentSelectId);
        var c = GetAppearanceConfig(config.appearance_config_id);
        // Saves the chosen appearance id to player data (0 when the index is out of range), then
        // applies it to the scene objects through the parameterless SetAppearance.
        int id = 0;
        if (selectIndex > -1 && selectIndex < c.appearances.Count)
        {
            id = c.appearances[selectIndex].appearance_id;
        }
        PlayerLogic.GetInstance().BuildingLogic.SelectBuildingAppearanceId(currentSelectId, id);
        SetAppearance();
    }

    /// <summary>
    /// The SetAppearance
    /// </summary>
    private void SetAppearance()
    {
        // Shared by the commit and exit paths: it clears the edit flag on each instance and has
        // each one apply its appearance.
        var buildings = GetNormalBuilding(currentSelectId);
        foreach (var building in buildings)
        {
            building.enterEdit = false;
            building.ConfirmAppearance();
        }
    }

    /// <summary>
    /// The ExitEditMode
    /// </summary>
    public void ExitEditMode()
    {
        // Ends editing through the same apply path but saves no new id, then pushes the cancel
        // event and calls OnCancelSelect on the linked trigger.
        SetAppearance();
        object[] param = new object[2];
        param[0] = currentSelectTaskId;
        param[1] = currentSelectBuildingId;
        ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Task_Building_Cancel_Appearance, true, 0.0f, param);
        if (_buildingTriggerDic.ContainsKey(currentSelectBuildingId))
        {
            var triggerId = _buildingTriggerDic[currentSelectBuildingId];
            var trigger = GetPublicTrigger(triggerId);
            if (trigger != null)
            {
                trigger.OnCancelSelect();
            }
        }
    }

    /// <summary>
    /// The ScaleBuildings
    /// </summary>
    /// <param name="trans">The trans<see cref="Transform"/></param>
    public void ScaleBuildings(Transform trans)
    {
        // The coroutine runs on this manager, so Unity stops it if this component's object is
        // disabled or destroyed.
        StartCoroutine(DoScale(trans));
    }

    //可以放大的建筑物选择时放大
    /// <summary>
    /// The DoScale
    /// </summary>
    /// <param name="trans">The trans<see cref="Transform"/></param>
    /// <returns>The <see cref="IEnumerator"/></returns>
    private IEnumerator DoScale(Transform trans)
    {
        // Pulses the object: it tweens to scale 1.1 over 0.1 seconds, waits 0.1 seconds, then
        // tweens back to 1.0. The object ends at scale 1 whatever its scale was before.
        trans.DOScale(1.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        trans.DOScale(1.0f, 0.1f);
    }

    /// <summary>
    /// The RegisterBuilding
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <param name="building">The building<see cref="BuildingBase"/></param>
    public void RegisterBuilding(int id, BuildingBase building)
    {
        // Dispatches on the runtime type; any other BuildingBase kind is ignored.
        if (building is NormalBuilding)
        {
            var b = building as NormalBuilding;
            var c = GetBuildingConfig(id);
            // A NormalBuilding whose config lookup returns null is not stored and gets no buildId.
            if (c != null)
            {
                // A non-multiple id keeps one instance, so a second registration replaces the
                // first in the map without destroying it. A multiple id appends, so registering
                // the same object twice lists it twice.
                if (!c.is_multiple)
                {
                    if (_sinlgeBuildings.ContainsKey(id))
                    {
                        _sinlgeBuildings[id] = b;
                    }
                    else
                    {
                        _sinlgeBuildings.Add(id, b);
                    }
                }
                else
                {
                    if (!_multipleBuildings.ContainsKey(id))
                    {
                        _multipleBuildings.Add(id, new List<NormalBuilding>());
                    }
                    _multipleBuildings[id].Add(b);
                }
                b.buildId = id;
                b.SetBuildingConfig(c);
            }
        }
        else if (building is PublicTrigger)
        {
            // Both trigger maps use Dictionary.Add, so a duplicate trigger id, or two triggers
            // naming the same building, throws an ArgumentException.
            PublicTrigger trigger = building as PublicTrigger;
            trigger.buildId = id;
            PBPublicTrigger t = AppFacade.Instance.gameConfigManager.GetISheetById<PBPublicTrigger>(trigger.buildId);
            trigger.publicTrigger = t;
            _publicTriggers.Add(id, trigger);
            // Maps the config's buildingId to the trigger id, which lets ConfirmAppearance and
            // ExitEditMode find the trigger for the selected building.
            _buildingTriggerDic.Add(t.buildingId, t.id);
        }
        else if (building is BluePrint)
        {
            BluePrint bluePrint = building as BluePrint;
            bluePrint.buildId = id;
            // Blueprints are keyed by id with Add as well, so registering the same id twice
            // throws.
            bluePrint.config = AppFacade.Instance.gameConfigManager.GetISheetById<PBBluePrintItemConfig>(bluePrint.buildId);
            _bluePrints.Add(id, bluePrint);
        }
    }

    /// <summary>
    /// The GetNormalBuilding
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <returns>The <see cref="List{NormalBuilding}"/></returns>
    public List<NormalBuilding> GetNormalBuilding(int id)
    {
        var c = GetBuildingConfig(id);
        // Requires a config to exist for the id. For a multiple id this returns the live registry
        // list, so a caller that sorts it (as DevideGroupIndex does) reorders the registry itself.
        // A single id gets a new one-element list, and an unregistered id gets a new empty list.
        if (c.is_multiple)
        {
            if (_multipleBuildings.ContainsKey(id))
            {
                return _multipleBuildings[id];
            }
            return new List<NormalBuilding>();
        }
        else
        {
            if (_sinlgeBuildings.ContainsKey(id))
            {
                return new List<NormalBuilding> { _sinlgeBuildings[id] };
            }
            return new List<NormalBuilding>();
        }
    }

    /// <summary>
    /// The GetPublicTrigger
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <returns>The <see cref="PublicTrigger"/></returns>
    public PublicTrigger GetPublicTrigger(int id)
    {
        PublicTrigger trigger;
        // Returns null when no trigger with this id is registered.
        if (_publicTriggers.TryGetValue(id, out trigger))
        {
            return trigger;
        }
        return null;
    }

    /// <summary>
    /// The GetBluePrint
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <returns>The <see cref="BluePrint"/></returns>
    public BluePrint GetBluePrint(int id)
    {
        BluePrint blueprint;
        // Returns null when no blueprint with this id is registered.
        if (_bluePrints.TryGetValue(id, out blueprint))
        {
            return blueprint;
        }
        return null;
    }

    /// <summary>
    /// The GetBuildingConfig
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <returns>The <see cref="PBBuildingConfig"/></returns>
    public PBBuildingConfig GetBuildingConfig(int id)
    {
        // Every building config lookup in this class goes through this call to the game config
        // sheet by id.
        return AppFacade.Instance.gameConfigManager.GetISheetById<PBBuildingConfig>(id);
    }

    /// <summary>
    /// The GetAppearanceConfig
    /// </summary>
    /// <param name="appConfigId">The appConfigId<see cref="int"/></param>
    /// <returns>The <see cref="PBAppearanceConfig"/></returns>
    public PBAppearanceConfig GetAppearanceConfig(int appConfigId)
    {
        var appearanceConfig = AppFacade.Instance.gameConfigManager.GetISheetById<PBAppearanceConfig>(appConfigId);
        return appearanceConfig;
    }

    /// <summary>
    /// The GetAppearanceIndexById
    /// </summary>
    /// <param name="appConfigId">The appConfigId<see cref="int"/></param>
    /// <param name="appearanceId">The appearanceId<see cref="int"/></param>
    /// <returns>The <see cref="int"/></returns>
    public int GetAppearanceIndexById(int appConfigId, int appearanceId)
    {
        // Returns the position of appearanceId in the config's list, or 0 when the config is
        // missing or the id is absent. For example, with ids [10, 20, 30], the id 20 gives 1 and
        // the id 99 gives 0.
        var appearanceConfig = GetAppearanceConfig(appConfigId);
        if (appearanceConfig != null)
        {
            for (int i = 0; i < appearanceConfig.appearances.Count; i++)
            {
                if (appearanceConfig.appearances[i].appearance_id == appearanceId)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// The UnregisterPublicTrigger
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    public void UnregisterPublicTrigger(int id)
    {
        PublicTrigger trigger;
        // Removes the trigger and its reverse entry together; the reverse entry is keyed by the
        // building id stored in the trigger's config.
        if (_publicTriggers.TryGetValue(id, out trigger))
        {
            _publicTriggers.Remove(id);
            _buildingTriggerDic.Remove(trigger.publicTrigger.buildingId);
        }
    }

    /// <summary>
    /// The RemoveNormalBuilding
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    public void RemoveNormalBuilding(int id)
    {
        NormalBuilding building;
        // This overload only handles single buildings: it destroys the GameObject and drops the
        // entry, and does nothing for a multiple id.
        if (_sinlgeBuildings.TryGetValue(id, out building))
        {
            Destroy(building.gameObject);
            _sinlgeBuildings.Remove(id);
        }
    }

    /// <summary>
    /// The RemoveNormalBuilding
    /// </summary>
    /// <param name="building">The building<see cref="BuildingBase"/></param>
    public void RemoveNormalBuilding(BuildingBase building)
    {
        NormalBuilding b;
        // For a single id, the object is removed only if it is the stored instance. Otherwise the
        // multiple list is searched for the first reference match, which is destroyed and removed.
        if (_sinlgeBuildings.TryGetValue(building.buildId, out b))
        {
            if (b == building)
            {
                Destroy(b.gameObject);
                _sinlgeBuildings.Remove(building.buildId);
            }
        }
        else
        {
            List<NormalBuilding> bs;
            if (_multipleBuildings.TryGetValue(building.buildId, out bs))
            {
                for (int i = 0; i < bs.Count; i++)
                {
                    if (bs[i] == building)
                    {
                        Destroy(bs[i].gameObject);
                        bs.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The SetConstructState
    /// </summary>
    /// <param name="param">The param<see cref="ClientEvent"/></param>
    public void SetConstructState(ClientEvent param)
    {
        // The event parameters are the task id, the building id and the start timestamp as an int.
        var taskId = param.GetParameter<int>(0);
        var buildingId = param.GetParameter<int>(1);
        var timestamp = param.GetParameter<int>(2);
        // The first task id recorded for a building is kept; later ones are ignored until
        // DoneConstruct removes the entry.
        if (!taskIdDic.ContainsKey(buildingId))
        {
            taskIdDic.Add(buildingId, taskId);
        }
        var building_c = GetBuildingConfig(buildingId);
        if (building_c == null)
        {
            return;
        }
        if (currentConstructingBuildings == null)
        {
            currentConstructingBuildings = new List<BuildingBase>();
        }

        // Each instance starts its timer from the event timestamp and the config's build_time, and
        // is tracked in currentConstructingBuildings until CompleteBuildingConstruct removes it.
        var b = GetNormalBuilding(buildingId);
        foreach (var building in b)
        {
            building.StartTimer(timestamp, building_c.build_time);
            currentConstructingBuildings.Add(building);
        }
    }

    /// <summary>
    /// The SetSelectAppearance
    /// </summary>
    /// <param name="param">The param<see cref="ClientEvent"/></param>
    private void SetSelectAppearance(ClientEvent param)
    {
        // Records the task and building ids that ConfirmAppearance and ExitEditMode send back in
        // their events.
        currentSelectTaskId = param.GetParameter<int>(0);
        currentSelectBuildingId = param.GetParameter<int>(1);
        var isFirst = param.GetParameter<bool>(2);
        SetSelectAppearance(currentSelectBuildingId, isFirst);
    }

    /// <summary>
    /// The SetSelectAppearance
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    /// <param name="isFirst">The isFirst<see cref="bool"/></param>
    public void SetSelectAppearance(int buildingId, bool isFirst)
    {
        // Reads the saved appearance id, turns it into a list index (0 if not found) and opens
        // edit mode there. currentSelectBuildingId is also set here so direct calls work without
        // the event.
        currentSelectBuildingId = buildingId;
        var config = GetBuildingConfig(buildingId);
        var appId = PlayerLogic.GetInstance().BuildingLogic.GetBuildingAppearenceId(buildingId);
        int index = GetAppearanceIndexById(config.appearance_config_id, appId);
        EnterEditorMode(buildingId, isFirst, index);
    }

    /// <summary>
    /// The InitNewBuildingData
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    public void InitNewBuildingData(int buildingId)
    {
        var config = GetBuildingConfig(buildingId);
        // Records a new building with the current local time, converted to a timestamp and cast to
        // int.
        int tempTimestamp = (int)TimeHelper.ConvertTimeToTimestamp(System.DateTime.Now);
        PlayerLogic.GetInstance().BuildingLogic.AddBuildingData(config.id, tempTimestamp);
    }

    /// <summary>
    /// The DevideBuildingGroupIndex
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <param name="callback">The callback <see cref="CheckBuildingCallback"/></param>
    public void DevideBuildingGroupIndex(int id, CheckBuildingCallback callback = null)
    {
        // This overload records no task id and logs nothing, so DoneConstruct reports task 0
        // unless an id was recorded earlier.
        StartCoroutine(DevideGroupIndex(id, callback));
    }

    /// <summary>
    /// The DevideBuildingGroupIndex
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <param name="taskId">The taskId<see cref="int"/></param>
    /// <param name="callback">The callback<see cref="CheckBuildingCallback"/></param>
    public void DevideBuildingGroupIndex(int id, int taskId, CheckBuildingCallback callback = null)
    {
        // An existing task mapping for this building is kept and not overwritten.
        if (!taskIdDic.ContainsKey(id))
        {
            taskIdDic.Add(id, taskId);
        }
        // Logs the building to analytics with both extra values set to 0.
        BIManager.instance.LogBuilding(id, 0, 0);
        StartCoroutine(DevideGroupIndex(id, callback));
    }

    /// <summary>
    /// The DevideGroupIndex
    /// </summary>
    /// <param name="id">The id<see cref="int"/></param>
    /// <param name="callback">The callback<see cref="CheckBuildingCallback"/></param>
    /// <returns>The <see cref="IEnumerator"/></returns>
    IEnumerator DevideGroupIndex(int id, CheckBuildingCallback callback = null)
    {
        //分组处理
        var buildings = GetNormalBuilding(id);
        // Sorts by groupIndex in ascending order. For a multiple id this reorders the registry
        // list itself.
        buildings.Sort((NormalBuilding a, NormalBuilding b) =>
        {
            return a.groupIndex.CompareTo(b.groupIndex);
        });
        // Waits 0.1 seconds after checking a building whose group differs from the previous one.
        // For groups [0, 0, 1, 1], items 0, 1 and 2 are checked at once, then one 0.1-second wait,
        // then item 3.
        int currentIndex = 0;
        for (int i = 0; i < buildings.Count; i++)
        {
            // Only the last building after sorting gets the done callback (DoneConstruct plus the
            // sound). CheckBuilding calls it only on its instant-build path.
            if (i == buildings.Count - 1)
            {
                CheckBuilding(buildings[i], callback, () =>
                {
                    DoneConstruct(id);
                    LuaFramework.Util.PlayEffSound("construction_finished");
                });
            }
            else
            {
                CheckBuilding(buildings[i], callback);
            }

            if (currentIndex != buildings[i].groupIndex)
            {
                yield return new WaitForSeconds(0.1f);
            }
            currentIndex = buildings[i].groupIndex;
        }

        //分组plane修路
        var config = GetBuildingConfig(id);
        // After the buildings, the coroutine yields on an async fetch of the SpecialElements in
        // the config's area, then reads the result once it completes.
        var tile_c = MonoBehaviourSingle<MapManager>.GetInstance().GetElementComponentsAsync<SpecialElement>(config.areaId);
        yield return tile_c;
        var tiles = tile_c.Data;
        if (tiles != null && tiles.Count > 0)
        {
            // Sorts the tiles by x so that PavingCoroutine paves them column by column from left
            // to right.
            tiles.Sort((SpecialElement a, SpecialElement b) =>
            {
                var p1 = a.transform.position;
                return p1.x.CompareTo(b.transform.position.x);
            });
            yield return StartCoroutine(PavingCoroutine(tiles, PavingType.Horizontal));
        }

    }

    /// <summary>
    /// The CheckBuilding
    /// </summary>
    /// <param name="building">The building<see cref="NormalBuilding"/></param>
    /// <param name="callback">The callback <see cref="CheckBuildingCallback"/></param>
    /// <param name="done">The done <see cref="DoneBuildingCallback"/></param>
    private void CheckBuilding(NormalBuilding building, CheckBuildingCallback callback = null, DoneBuildingCallback done = null)
    {
        var config = GetBuildingConfig(building.buildId);
        // A timed build passes the current timestamp and build_time to the caller's callback,
        // plays "appear" and sets the state to BS_Building; done is never called on this path.
        if (config.is_spendtime)
        {
            int tempTimestamp = (int)TimeHelper.ConvertTimeToTimestamp(System.DateTime.Now);
            if (callback != null)
            {
                callback(tempTimestamp, config.build_time);
            }
            building.PlayAnim("appear", () =>
            {
            });
            PlayerLogic.GetInstance().BuildingLogic.SetBuildingState(building.buildId, EBuildingState.BS_Building);
        }
        else
        {
            // An instant build calls done when the appear animation finishes, but its BS_Done
            // state is set at once without waiting for the animation.
            building.PlayAppearAnim(() =>
            {
                if (done != null)
                {
                    done();
                }
            });
            PlayerLogic.GetInstance().BuildingLogic.SetBuildingState(building.buildId, EBuildingState.BS_Done);
        }
    }

    /// <summary>
    /// The PavingRoad
    /// </summary>
    /// <param name="roads">The roads<see cref="List{Road}"/></param>
    public void PavingRoad(List<Road> roads)
    {
    }


    /// <summary>
    /// The RemoveWeedCoroutine
    /// </summary>
    /// <param name="elements">The elements<see cref="List{T}"/></param>
    /// <returns>The <see cref="IEnumerator"/></returns>
    public IEnumerator RemoveWeedCoroutine<T>(List<T> elements) where T : SpecialElement
    {
        // Runs seven rounds with i from 1 to 7. Each round picks random positions within gap =
        // (n/2)/(9-i) of the middle. For n = 80, round 1 makes 10 tries in [35, 45) and round 7
        // makes 70 tries in [20, 60).
        for (int i = 1; i < 8; i++)
        {
            int gap = elements.Count / 2 / (9 - i);
            int min = elements.Count / 2 - gap;
            int max = elements.Count / 2 + gap;
            int count = 0;
            while (count < (i * elements.Count / 8))
            {
                // Random.Range with int arguments excludes max. Each removal shifts the later
                // elements down, and a try that lands past the end is skipped but still counted.
                var r = Random.Range(min, max);
                if (r < elements.Count)
                {
                    elements[r].ChangeTile();
                    elements.RemoveAt(r);
                }
                count++;
            }
            yield return new WaitForSeconds(0.2f);
        }
        // After the rounds, whatever is left in the list is changed at once. The caller's list has
        // lost every element changed in the rounds.
        foreach (var e in elements)
        {
            e.ChangeTile();
        }
    }

    /// <summary>
    /// Holds the coordinate of the last element paved. It is shared by every run of
    /// PavingCoroutine.
    /// </summary>
    private float currentPos;
    /// <summary>
    /// The PavingCoroutine
    /// </summary>
    /// <param name="elements">The elements<see cref="List{T}"/></param>
    /// <param name="type">The type<see cref="PavingType"/></param>
    /// <returns>The <see cref="IEnumerator"/></returns>
    public IEnumerator PavingCoroutine<T>(List<T> elements, PavingType type) where T : SpecialElement
    {
        // Requires a non-empty list because it reads elements[0]; DevideGroupIndex only calls it
        // when the count is above zero. Vertical paving compares y and horizontal paving compares
        // x.
        currentPos = type == PavingType.Horizontal ? elements[0].transform.position.x : elements[0].transform.position.y;
        // Waits 0.05 seconds whenever the coordinate moves more than 0.1 from the previous
        // element, so the list must be sorted on that axis. For x = 0, 0, 1, 1, 2 it changes two
        // tiles, waits, changes two, waits, then changes one.
        for (int i = 0; i < elements.Count; i++)
        {
            //一段一段铺
            if (Mathf.Abs(currentPos - (type == PavingType.Horizontal ? elements[i].transform.position.x : elements[i].transform.position.y)) > 0.1f)
            {
                yield return new WaitForSeconds(0.05f);
            }
            elements[i].ChangeTile();
            currentPos = type == PavingType.Horizontal ? elements[i].transform.position.x : elements[i].transform.position.y;
        }
    }

    //建造中的完成施工
    /// <summary>
    /// The CompleteBuildingConstruct
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    public void CompleteBuildingConstruct(int buildingId)
    {
        // Finishes each instance, drops it from the constructing list and marks the building
        // BS_Done. No finish event is pushed here; DoneConstruct does that.
        var buildings = GetNormalBuilding(buildingId);
        foreach (var b in buildings)
        {
            b.FinishConstruct();
            if (currentConstructingBuildings != null)
                currentConstructingBuildings.Remove(b);
        }
        PlayerLogic.GetInstance().BuildingLogic.SetBuildingState(buildingId, EBuildingState.BS_Done);
    }

    //BUTTON加速建造
    /// <summary>
    /// The SkipBuildingConstruct
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    public void SkipBuildingConstruct(int buildingId)
    {
        // Only reports the finish through DoneConstruct; building state and timers are not changed
        // here.
        DoneConstruct(buildingId);
    }

    /// <summary>
    /// The DoneConstruct
    /// </summary>
    /// <param name="buildingId">The buildingId<see cref="int"/></param>
    public void DoneConstruct(int buildingId)
    {
        // Pushes the finish event with the recorded task id, or 0 if none, and removes the
        // mapping, so a repeat call reports 0. The second slot stays null.
        object[] objs = new object[2];
        if (taskIdDic.ContainsKey(buildingId))
        {
            objs[0] = taskIdDic[buildingId];
            taskIdDic.Remove(buildingId);
        }
        else
        {
            objs[0] = 0;
        }
        ClientEventManager.instance.PushEvent(NetManagertoLua.GameEventID.E_Task_FinishBuilding, true, 0.0f, objs);
    }

    //处理跳转后的逻辑
    /// <summary>
    /// The SkipBuildingConstructWithTaskId
    /// </summary>
    /// <param name="taskid">The taskid<see cref="int"/></param>
    public void SkipBuildingConstructWithTaskId(int taskid)
    {

    }

    /// <summary>
    /// The Clear
    /// </summary>
    public void Clear()
    {
        // Resets every registry and the selection state, but destroys no GameObjects and keeps the
        // event registrations.
        currentSelectId = 0;
        currentAppearanceConfig = null;
        currentConstructingBuildings = null;
        spritePool = null;
        _buildingConfigs.Clear();
        taskIdDic.Clear();
        _sinlgeBuildings.Clear();
        _multipleBuildings.Clear();
        _publicTriggers.Clear();
        _buildingTriggerDic.Clear();
        _bluePrints.Clear();
        currentSelectTaskId = 0;
        currentSelectBuildingId = 0;
        selectIndex = 0;
        IsFirstEnter = false;
    }

    /// <summary>
    /// Defines the PavingType
    /// </summary>
    public enum PavingType
    {
        /// <summary>
        /// Selects the axis that PavingCoroutine compares: y for Vertical and x for Horizontal.
        /// DevideGroupIndex uses Horizontal.
        /// </summary>
        Vertical = 0,
        Horizontal = 1,
    }
}
