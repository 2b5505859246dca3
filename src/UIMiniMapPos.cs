/*
 * The minimap image: keeps itself placed for the followed entity's map position (x, y), the handler (set by
 * CKSceneManager) turning a map position into the minimap's position.
 */
using System;
using UnityEngine;

public class UIMiniMapPos : MonoBehaviour
{
    public static Func<float, float, Vector3> s_ComputerDotPosHandler;

    public float x;
    public float y;

    private int m_EntityId = -1;

    public void InitMiniMapInfo(int entityId)
    {
        m_EntityId = entityId;
        UpdatePos();
    }

    void Update()
    {
        UpdatePos();
    }

    private void UpdatePos()
    {
        if (m_EntityId < 0 || s_ComputerDotPosHandler == null)
            return;
        EntityBase entity = EntityManager.GetInstance().GetEntity(m_EntityId);
        if (entity == null)
            return;
        Vector3 pos = entity.GetPosition();
        x = pos.x;
        y = pos.z;
        transform.localPosition = s_ComputerDotPosHandler(x, y);
    }
}
