/*
 * Forwards game events to script-driven UI. Most methods pass their arguments unchanged to a named
 * function on a Lua controller, such as p_taskCtrl or p_timerCtrl, through
 * LuaFramework.Util.CallMethod. Panel opening goes through the global Lua function showPanel
 * instead. Methods that place UI over a world object first convert its position with
 * GetUILocalPosition, which maps world to screen through the Spawner camera and then screen to the
 * UI root's local space. The class keeps no state of its own, so calls can arrive in any order,
 * and each controller decides what it does with them.
 */
using UnityEngine;

using JALDATIX;
using BelreDex;

using LuaFramework;

using IxneLix.Common;
using IxneLix.Common.Config;
using IxneLix.Common.Game;
using IxneLix.Common.Game.Display;

/// <summary>
/// Callers reach the single shared instance through SingletonBase, as Collect does with
/// GetInstance.
/// </summary>
public class CsToLuaManager : SingletonBase<CsToLuaManager>
{
    public void SetLoadingparameter(int p_timer , string p_name)
    {
        LuaFramework.Util.CallGlobalMethod("SetLoadUIPanelName" ,p_timer , p_name);
    }
    /// <summary>
    /// Uses the same global showPanel entry as ShowPanel and OpenTimerUI, and passes the panel name
    /// through as given.
    /// </summary>
    public void SetStartLuaUI(string p_panel_name)
    {
        LuaFramework.Util.CallGlobalMethod("showPanel" , p_panel_name );
    }
    public void SetTalkPreValue(int p_task_id , int p_talk_id)
    {
        LuaFramework.Util.CallGlobalMethod("SetTalkPreValue" , p_task_id , p_talk_id);
    }
    public void SetStep(int p_num)
    {
    }
    public void SetChipNum(int p_chip_id , int p_num , float p_x , float p_y)
    {
    }
    public void SetChipNum(int p_chip_id , int p_num)
    {
    }
    public void SetScore(int p_score)
    {
        LuaFramework.Util.CallMethod("p_scoreCtrl" , "SetScore" , p_score );
    }
    public void ShowAddScore(IxneLix.Common.Game.Position p_pos, int p_score)
    {
        float tem_local_x , tem_local_y;
        // LevelDisplayController turns the board Position into a world point, which is then turned
        // into UI-local x and y, so Lua receives UI coordinates rather than world ones.
        GetUILocalPosition(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(p_pos) , out tem_local_x , out tem_local_y);
        LuaFramework.Util.CallMethod("p_scoreCtrl" , "ShowAddScore" , p_score , tem_local_x , tem_local_y );
    }
    public void ShowAddStepPanel(PBBoostersProduct product )
    {      
        PBBoostersProduct tem_pb = product;
        // The product is written with WirtePB, and Invert is then called before the stream is
        // handed over. Lua receives the BitMemStream object itself, not the product.
        BitMemStream stream = new BitMemStream();
        stream.WirtePB(tem_pb);       
        stream.Invert();
        LuaFramework.Util.CallMethod("p_continueCtrl" , "Show" , stream );       
    }
    public void AddItem(int p_task_id,int p_task_state)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "AddItem" , p_task_id , p_task_state  );
    }
    public void RemoveItem(int p_task_id)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "RemoveItem" , p_task_id  );
    }

    public void SetMilestoneSlider(int p_value)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "SetSlider" , p_value  );
    }
    public void SetMilestoneName(string p_name)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "SetMilestone" , p_name );
    }
    public void SetTaskFinishState(int p_task_id)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "SetFinishState" , p_task_id );
    }
    public void StartBuilding(int p_task_id , int p_build_id , int p_dvalue)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl" , "StartBuilding" , p_task_id , p_build_id , p_dvalue );
    }
    public void TypewriterFinish()
    {
        LuaFramework.Util.CallMethod("p_conversationCtrl" , "ShowNextbutton"  );
    }

    public void OpenEditModeUI(string[] appears, int currentIndex)
    {
        // The appearance names and the selected index are passed as given, and currentIndex is not
        // range-checked here.
        LuaFramework.Util.CallMethod("p_editModeCtrl" , "InitAppearanceIcons" , appears , currentIndex );
    }

    public void OpenTimerUI()
    {
        LuaFramework.Util.CallGlobalMethod("showPanel" , "p_timerCtrl" );
    }

    public void OpenTimerPanel(int buildingId, int max, int current)
    {
        LuaFramework.Util.CallMethod("p_timerCtrl", "OpenTimerPanel", buildingId, max, current);
    }

    public void SetTimerPanelPos(int id, Vector3 pos)
    {
        // Only y is shifted, by 200, before sending: for pos (10, 50, 0), Lua gets SetTimerPos(id,
        // 10, 250, 0).
        LuaFramework.Util.CallMethod("p_timerCtrl", "SetTimerPos", id, pos.x, pos.y + 200, pos.z);
    }

    public void CloseTimerPanel(int id)
    {
        LuaFramework.Util.CallMethod("p_timerCtrl", "CloseTimerPanel", id);
    }

    public void CalcelTask(int p_taskid)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl", "CancelTask", p_taskid);
    }

    public void CloseTaskTimer(int p_taskid)
    {
        LuaFramework.Util.CallMethod("p_taskCtrl", "CloseTaskTimer", p_taskid);
    }
    
    public void ShowBubblePanel(int type , string content , string bgName)
    {
        LuaFramework.Util.CallMethod("p_bubbleCtrl" , "ShowBubble" , type , content , bgName);
    }
    public void CloseBubblePanel()
    {
        LuaFramework.Util.CallMethod("p_bubbleCtrl" , "CloseBubble");
    }
    public void SetBubblePos(Vector3 pos)
    {
        // Only x and y are sent, and z is dropped.
        LuaFramework.Util.CallMethod("p_bubbleCtrl" , "SetBubblePos" , pos.x , pos.y );
    }
    public void ShowPopup(int type)
    {
        LuaFramework.Util.CallMethod("p_popupCtrl" , "SetTypeValue" , type);
    }

    public void OpenSlider()
    {
        LuaFramework.Util.CallMethod("p_editModeCtrl", "OpenProgress");
    }

    public void SetEditSliderValue(int val)
    {
        LuaFramework.Util.CallMethod("p_editModeCtrl", "SetProgressValue", val);
    }

    public void SetEditSliderPos(Vector2 pos)
    {
        LuaFramework.Util.CallMethod("p_editModeCtrl", "SetProgressPos", pos.x, pos.y);
    }

    public void CloseSlider()
    {
        LuaFramework.Util.CallMethod("p_editModeCtrl", "CloseProgress");
    }

    public void SetGameViewGold(int gold)
    {
        LuaFramework.Util.CallMethod("p_gameViewCtrl", "ChangeGold", gold);
    }

    public void SetGameViewDye(int dye)
    {
        LuaFramework.Util.CallMethod("p_gameViewCtrl", "ChangeDye", dye);
    }

    public void SetGameViewStar(int star)
    {
        LuaFramework.Util.CallMethod("p_gameViewCtrl", "ChangeStar", star);
    }

    public void SetGameViewPower(bool infinite, int power)
    {
        LuaFramework.Util.CallMethod("p_gameViewCtrl", "SetPower", infinite, power);
    }

    public void ChangeGameViewState(int type)
    {
        LuaFramework.Util.CallMethod("p_gameViewCtrl", "PlayCloseAnim", type);
    }

    public void ShowTownHallTips(bool state, string icon = null)
    {
        // A non-empty icon adds a ShowTips call before ChangeTips, and both receive the same
        // state. The icon string itself is never sent. With a null or empty icon, only ChangeTips
        // runs.
        if(!string.IsNullOrEmpty(icon))
        {
            LuaFramework.Util.CallMethod("p_townHallCtrl", "ShowTips", state);
        }
        LuaFramework.Util.CallMethod("p_townHallCtrl", "ChangeTips", state);
    }

    public void ShowTownIntro()
    {
        LuaFramework.Util.CallMethod("p_townHallCtrl", "ChangeIntro", true);
    }

    public void ShowResidentDetails()
    {
        LuaFramework.Util.CallMethod("p_townHallCtrl", "ChangeResident", true);
    }

    public void SetTownHallTipsPos(Vector3 pos)
    {
        // Raises y by 300 and drops z, so pos (40, 100, 7) becomes SetTipsPos(40, 400).
        LuaFramework.Util.CallMethod("p_townHallCtrl", "SetTipsPos", pos.x, pos.y + 300);
    }

    public void Collect(ICellChip chip, uint p_chipId, uint p_num)
    {
        float x, y;
        // The chip's cell coordinates go through the same world-to-UI conversion as ShowAddScore.
        // The uint id and count are then cast to int, so values above int.MaxValue wrap to
        // negative numbers.
        GetUILocalPosition(SingletonDestroyOnLoad<LevelDisplayController>.Inst.GetPos(chip.Cell.Pos.X,chip.Cell.Pos.Y), out x,out y);
        SingletonBase<CsToLuaManager>.GetInstance().SetChipNum((int)p_chipId, (int)p_num , x, y);
    }

    public void UpdateHeroPower(int collectCount)
    {
    }

    public void ShowHeroPower(int heroId, int initChipId, int initChipCount, int finalChipId, int finalChipCount)
    {
        LuaFramework.Util.CallMethod("p_heropowerCtrl", "InitShow", heroId, initChipId, initChipCount, finalChipId, finalChipCount);
    }

    public void ShowScorePanel()
    { 
        LuaFramework.Util.CallMethod("p_scoreCtrl" , "Show" );
    }

    public void GetUILocalPosition(Vector3 p_pos , out float p_x , out float p_y)
    {
        // The first step maps the world point to screen pixels with the Spawner's m_camera. The
        // second maps those pixels into m_UiRoot's RectTransform using the canvas's worldCamera.
        // The out values are therefore measured from the UI root's pivot.
        Vector3 tem_screen_pos = RectTransformUtility.WorldToScreenPoint(SingletonDestroyOnLoad<Spawner>.Inst.m_camera, p_pos);
        Vector2 tem_localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(SingletonDestroyOnLoad<Spawner>.Inst.m_UiRoot.transform as RectTransform, (Vector2)tem_screen_pos, SingletonDestroyOnLoad<Spawner>.Inst.m_UiRoot.worldCamera , out tem_localPos);
        p_x = tem_localPos.x;
        p_y = tem_localPos.y;
    }

    public void DisableSettingButton()
    {

    }

    public void ShowPanel(string panelName)
    {
        LuaFramework.Util.CallGlobalMethod("showPanel" , panelName);
    }

    public void CloseEditMode()
    {
        LuaFramework.Util.CallMethod("p_editModeCtrl" , "Cancel");
    }

}
