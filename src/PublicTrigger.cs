/*
 * Clickable marker for a public building spot. The first click marks it selected, leaves edit mode
 * if the public edit panel is in select mode, and runs ChangePublicArea. That coroutine reads the
 * building's config, switches the map to the building's area step in virtual mode, and after the
 * map change focuses the camera on the configured point and hides the marker. Buildings with an
 * appearance choice continue through an appearance event, and OnSelectAppearance later sends the
 * same completion event as the direct path. OnCancelSelect undoes the selection by stepping the
 * map back one step.
 */
using UnityEngine;
using DG.Tweening;
using IxneLix.Match3;
using System.Collections;
using IxneLix.Common;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using static NetManagertoLua;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class PublicTrigger : BuildingBase
{
    private int areaId;
    public PBPublicTrigger publicTrigger;
    public Sprite normal;
    public Sprite selected;

    public bool select = false;

    public override void OnLoad()
    {
        base.OnLoad();
	
        ChangeTrigger();
    }

    public override void OnUnLoad()
    {
        base.OnUnLoad();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void CallbackOnClick(BaseEventData data)
    {
        base.CallbackOnClick(data);
        // Repeated clicks while the marker is selected do nothing, so the area change runs once
        // per selection.
        if (select)
        {
            return;
        }
        LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
        select = true;
        if (MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIPublicEdit>("p_publicEditPanel").enterSelect)
        {
            AppFacade.Instance.BuildingManager.ExitEditMode();
        }
        StartCoroutine(ChangePublicArea());
    }

    public void OnSelectBubble(bool state)
    {
        if (element.renderer != null)
        {
            // Swaps between the normal and selected sprites; nothing happens when the element has
            // no renderer.
            element.renderer.sprite = state ? selected : normal;
        }
    }

    private void ChangeTrigger()
    {
        // The marker's renderer is shown only while it is not selected; OnLoad, the area change
        // and cancelling all resync it.
        element.renderer.enabled = !select;
    }


    public void RegisterTriggerArea(int id)
    {
        areaId = id;
    }

    IEnumerator ChangePublicArea()
    {
        if (publicTrigger != null)
        {
            var config = AppFacade.Instance.gameConfigManager.GetISheetById<PBBuildingConfig>(publicTrigger.buildingId);
            AppFacade.Instance.BuildingManager.InitNewBuildingData(publicTrigger.buildingId);
            MonoBehaviourSingle<MapManager>.instance.isVirtual = true;
            MonoBehaviourSingle<MapManager>.instance.ChangeMapStatusStep(config.areaId, config.stepId);
            // The coroutine waits on MapManager.ChangeFlag before focusing the camera, so the
            // camera move targets the updated map.
            yield return MapManager.ChangeFlag;
            var trans = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(publicTrigger.focusId);
            if (trans != null)
                MonoBehaviourSingle<CameraController>.instance.MoveToPos(trans.position, true);
            ChangeTrigger();
            if (config.has_appearance)
            {
                MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_Task_Building_Start_Appearance, false, 0, 0, publicTrigger.buildingId, false);
            }
            else
            {
                AppFacade.Instance.BuildingManager.DevideBuildingGroupIndex(publicTrigger.buildingId);
                MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_PublicEdit_Complete, false, 0, publicTrigger.id,areaId);
            }
        }
    }

    public void OnCancelSelect()
    {
        select = false;
        ChangeTrigger();
        var config = AppFacade.Instance.gameConfigManager.GetISheetById<PBBuildingConfig>(publicTrigger.buildingId);
        // Going back to stepId - 1 reverts the step that ChangePublicArea applied; for example, a
        // config step of 3 returns to 2.
        MonoBehaviourSingle<MapManager>.instance.ChangeMapStatusStep(config.areaId, config.stepId - 1);
    }

    public void OnSelectAppearance()
    {
        AppFacade.Instance.BuildingManager.DevideBuildingGroupIndex(publicTrigger.buildingId);
        MonoBehaviourSingle<ClientEventManager>.GetInstance().PushEvent(GameEventID.E_PublicEdit_Complete, false, 0, publicTrigger.id, areaId);
    }
}
