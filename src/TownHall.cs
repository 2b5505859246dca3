/*
 * Town hall building that shows a tip marker while the player has a new town hall or a new
 * character to see. Start registers two client events that can open the tip, and OnDestroy removes
 * them. A click, unless the camera is locked or the blueprint or public edit panel is showing,
 * opens resident details, tries to close the tip and clears the first-visit player event. While
 * the tip is open, a camera move callback keeps the Lua-side tip positioned over TipPos.
 */
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using IxneLix.Common.Game;
using static NetManagertoLua;
using UnityEngine;

/// <summary>
/// 城镇大厅
/// </summary>
public class TownHall : NormalBuilding
{
    private Transform tipPos;

    protected override void Start()
    {
        base.Start();
        if (element == null)
        {
            element = GetComponentInChildren<MapElement>();
        }
        if (element != null)
        {
            // TipPos is looked up only when a MapElement was found; without it, SetTipsPos does
            // nothing.
            tipPos = transform.Find("TipPos");
        }
        MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_NetMessage_NewCharacter,
            HandleEvent);
        MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)GameEventID.E_Player_Unlock_Townhall, UnlockTownHall);
        if (LuaFramework.PlayerDataProxy.IsNewTownHall() || LuaFramework.PlayerDataProxy.HasNewCharacter())
        {
            OpenTips();
        }
    }

    void OnDestroy()
    {
        MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_NetMessage_NewCharacter, HandleEvent);
        MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)GameEventID.E_Player_Unlock_Townhall, UnlockTownHall);
    }

    public void HandleEvent(ClientEvent evt)
    {
        if (LuaFramework.PlayerDataProxy.HasNewCharacter())
        {
            OpenTips();
        }
    }

    public void UnlockTownHall(ClientEvent evt)
    {
        OpenTips();
    }

    protected override void CallbackOnClick(UnityEngine.EventSystems.BaseEventData data)
    {
        base.CallbackOnClick(data);
        if (CameraController.IsLock || MonoBehaviourSingle<UIManager>.GetInstance().IsShow("p_bluePrintPanel") || MonoBehaviourSingle<UIManager>.GetInstance().IsShow("p_publicEditPanel"))
        {
            return;
        }
        CsToLuaManager.GetInstance().ShowResidentDetails();
        CloseTips();
        //幸存者界面第一次点击
        if (LogicSingleton<PlayerLogic>.GetInstance().EventLogic.HasPlayerEventType(IxneLix.Common.Config.EPlayerEventType.PE_NewTownhall))
        {
            LogicSingleton<PlayerLogic>.GetInstance().EventLogic.RemovePlayerEventByType(IxneLix.Common.Config.EPlayerEventType.PE_NewTownhall);
        }
    }

    public void OpenTips()
    {
        CsToLuaManager.GetInstance().ShowTownHallTips(true);
        CameraController.RegisterMoveCallback(SetTipsPos);
    }

    public void CloseTips()
    {
        // The tip stays open while either flag is still set.
        if (LuaFramework.PlayerDataProxy.IsNewTownHall() ||
            LuaFramework.PlayerDataProxy.HasNewCharacter())
        {
            return;
        }
        CsToLuaManager.GetInstance().ShowTownHallTips(false);
        CameraController.UnregisterMoveCallback(SetTipsPos);
    }

    private void SetTipsPos()
    {
        if (tipPos == null)
        {
            return;
        }
        var pos = CameraController.camera.WorldToScreenPoint(tipPos.position);
        // Subtracting half the screen size makes the centre the origin; for example, on a
        // 1920×1080 screen a point at (1000, 600) becomes (40, 60). Integer division drops the
        // half pixel on odd sizes.
        CsToLuaManager.GetInstance().SetTownHallTipsPos(pos - new Vector3(Screen.width / 2, 
            Screen.height / 2, 0));
    }
}
