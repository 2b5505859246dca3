/*
 * Switches scenes by id behind a loading panel and maps world coordinates to minimap UI positions.
 * LoadScene records the id and shows the panel, then after a one-second timer asks SceneResMgr to
 * load the level named in the scene config. OnLoaded resets entity heights and calls the panel
 * again. The constructor installs the minimap handlers on UIMiniMapPos and UIDotItem, and
 * InitUIMapInfo and UpdateUIMapInfo set the rotation and scale those handlers use.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System;
using LuaInterface;
using UnityEngine;

public class CKSceneManager : SingletonBase<CKSceneManager>
{
    /// <summary>
    /// -1 marks that no scene has been loaded yet.
    /// </summary>
    protected int m_SceneId = -1;       // 场景id

    // sin 单位是弧度
    private float m_SinAngle = 0;       //地图旋转角度
    private float m_CosAngle = 1.0f;    //地图旋转角度
    private float m_Scale = 1.0f;       //换算比例

    private float m_HalfMiniMap = 251;  //小地图宽度一半
    private Vector3 m_OriginPos = Vector3.zero;     //小地图初始
    private Vector3 m_MiniMapPos = Vector3.zero;    //小地图偏移
    private float m_UIOffsetX;
    private float m_UIOffsetY;

    public CKSceneManager()
    {
        UIMiniMapPos.s_ComputerDotPosHandler = ComputerMiniMapPos;
        UIDotItem.s_ComputerDotPosHandler = ComputerDotItemPos;
    }

    public int sceneId
    {
        get
        {
            return this.m_SceneId;
        }
    }

    public delegate void SceneChangeDelegate(int sceneId);
    public event SceneChangeDelegate sceneChangedDelegate;

    /// <summary>
    /// 切换场景
    /// </summary>
    public void LoadScene(int id)
    {
        // The id is stored before loading starts, so repeating a request for the same scene while
        // it loads is ignored.
        if (m_SceneId == id)
        {
            return;
        }

        m_SceneId = id;
        Debug.Log("切换场景:" + id);

        // The panel call passes 1 here and 0 once loading finishes.
        AppFacade.Instance.PanelResManager.ShowPanel("p_loadingPanel", 1, null);
        vp_Timer.In(1.0f, LoadScene);
    }

    private void LoadScene(float ttime)
    {
        String level = GetLevelName(this.m_SceneId);
        MonoBehaviourSingle<SceneResMgr>.GetInstance().LoadScene(level, OnLoaded);
        // load scene asyc

        if (this.sceneChangedDelegate != null)
        {
            // Subscribers are notified from here, after the load request, and not from OnLoaded.
            this.sceneChangedDelegate(this.m_SceneId);
        }
    }

    protected void OnLoaded(String loadName, bool success, params object[] args)
    {
        SingletonBase<EntityManager>.GetInstance().ResetAllEntityHeight();


        AppFacade.Instance.PanelResManager.ShowPanel("p_loadingPanel", 0, null);
    }

    protected string GetLevelName(int scene_id)
    {
        Debug.LogError("GetLevelName" + scene_id);
        ConfScencePos data = LuaFramework.Util.LoadConfigByID<ConfScencePos>(scene_id);
        return data.name;
    }

    protected string GetBlockName(int scene_id)
    {
        return "test_level";
    }

    #region 地图小地图

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="halfMiniMap"></param>
    public void InitUIMapInfo(float angle, float halfMiniMap, float offsetX, float offsetY)
    {
        m_SinAngle = Mathf.Sin(angle * Mathf.Deg2Rad);
        m_CosAngle = Mathf.Cos(angle * Mathf.Deg2Rad);
        m_HalfMiniMap = halfMiniMap;
        m_OriginPos = new Vector3(0, halfMiniMap, 0);

        UIDotItem.Angle = angle;
        m_UIOffsetX = offsetX;
        m_UIOffsetY = offsetY;
    }

    /// <summary>
    /// 地图ui信息更新
    /// </summary>
    public void UpdateUIMapInfo(float mapSize)
    {
        if (m_SinAngle != 0 && mapSize != 0)
        {
            // With halfMiniMap 251, angle -90 (sine -1) and mapSize 502, the scale is 251 / 1 /
            // 502 = 0.5. A zero sine or size keeps the previous scale.
            m_Scale = m_HalfMiniMap / -m_SinAngle / mapSize;
        }
    }

    /// <summary>
    /// 计算小地图ui位置
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public Vector3 ComputerMiniMapPos(float posX, float posY)
    {
        // Stores the map position in m_MiniMapPos, which ComputerDotItemPos adds to each dot, so
        // the map must be placed before its dots.
        m_MiniMapPos = ComputerDotPosition(posX, posY);
        // Both axes are negated before the UI offset is added, so the map moves opposite to the
        // rotated point.
        m_MiniMapPos.x = -m_MiniMapPos.x + m_UIOffsetX;
        m_MiniMapPos.y = -m_MiniMapPos.y + m_UIOffsetY;
        return m_MiniMapPos;
    }

    /// <summary>
    /// 计算点元素的ui位置
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    public Vector3 ComputerDotItemPos(float posX, float posY)
    {
        Vector3 pos = ComputerDotPosition(posX, posY);
        pos += m_MiniMapPos;

        return pos;
    }

    /// <summary>
    /// 计算UI点位置
    /// </summary>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <returns></returns>
    private Vector3 ComputerDotPosition(float posX, float posY)
    {
        posX = posX * m_Scale;
        posY = posY * m_Scale;
        Vector3 pos = Vector3.zero;
        // Scales the point, rotates it by the map angle, then adds the origin. With scale 0.5,
        // angle -90 and origin (0, 251), world point (100, 0) becomes (0, 201).
        pos.x = posX * m_CosAngle - posY * m_SinAngle + m_OriginPos.x;
        pos.y = posX * m_SinAngle + posY * m_CosAngle + m_OriginPos.y;

        return pos;
    }

    #endregion
}
