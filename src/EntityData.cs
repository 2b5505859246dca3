/*
 * Plain data holders for entities. EntityData carries spawn state such as position, angle and walk
 * speed, and EntityShowData carries display info. EntityCreatData carries the ids, look and
 * accessories that ActorInstanceUtils and CharacterEntity read to build or refresh an instance.
 */
using UnityEngine;

/// <summary>
/// entity数据
/// </summary>
public class EntityData
{
    public int entity_id;
    public int template_id;
    public JALDATIX.PBCharFeature feature;
    public JALDATIX.PBCharAccessory accessory;
    public float walk_speed;
    public Vector3 position;
    public float angle;
    public JALDATIX.EEntityType entity_type;
}

/// <summary>
/// 显示的名称，头像，等级，Vip
/// </summary>
public class EntityShowData
{
    public string m_name;
    public string m_Headicon;
    public int m_Vip;
    public int m_Level;
}

/// <summary>
/// 创建/刷新实例用的数据
/// </summary>
public class EntityCreatData
{
    public int entity_id;
    public int template_id;
    public int fsm_id;//动画状态机id，状态机里面定义了动画播放下一个是什么动画的情况
    public JALDATIX.PBCharFeature feature;
    public JALDATIX.PBCharAccessory accessory;
    public JALDATIX.EEntityType entity_type;
}
