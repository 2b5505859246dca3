/*
 * A map building that reacts to a click by playing a sound, passing its config and itself to the
 * blueprint panel, and showing its selected sprite. OnSelectBubble switches between the normal and
 * selected sprites, so calling it with false restores the normal look.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using IxneLix.Base;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.Game;
using IxneLix.Match3;
using UnityEngine.SceneManagement;
using IxneLix.Common;

public class BluePrint : BuildingBase
{
    public PBBluePrintItemConfig config;

    public Sprite normal;
    public Sprite selected;

    protected override void Start()
    {

    }

    /// <summary>
    /// The base handler is not called, so there is no CameraController.IsLock check here and clicks
    /// are handled even while the camera is locked.
    /// </summary>
    protected override void CallbackOnClick(BaseEventData data)
    {
        LuaFramework.Util.PlayEffSound("click_round_bubbly_button");
        var bluePrintPanel=MonoBehaviourSingle<UIManager>.GetInstance().GetUI<UIBluePrint>("p_bluePrintPanel");
        if(bluePrintPanel!=null)
        {
            bluePrintPanel.SetBluePrintItem(config,this);
            // The highlight is shown only when the panel was found, so the sprite always matches a
            // panel that holds this item.
            OnSelectBubble(true);
        }

    }

    public void OnSelectBubble(bool state)
    {
        // Does nothing when no element or renderer is assigned.
        if (element!=null&&element.renderer!=null)
        {
           element.renderer.sprite = state?selected:normal;
        }
    }

    public override void OnLoad()
    {
        base.OnLoad();

    }


    public void InitProgress()
    {

    }


}
