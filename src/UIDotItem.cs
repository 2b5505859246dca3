/*
 * A dot on the minimap for one entity: placed by the handler (set by CKSceneManager) from the entity's map position
 * when it follows the position, and turned with the entity's heading (less the map's Angle) when it follows the
 * direction.
 */
using System;
using UnityEngine;

public class UIDotItem : MonoBehaviour
{
    public static Func<float, float, Vector3> s_ComputerDotPosHandler;
    /// <summary>Rotation of the minimap, in degrees.</summary>
    public static float Angle;

    private int m_EntityId = -1;
    private bool m_UpdatePos;
    private bool m_ChangeDir;

    public void InitDotItem(int entityId, bool isUpdatePos, bool isChangeDir)
    {
        m_EntityId = entityId;
        m_UpdatePos = isUpdatePos;
        m_ChangeDir = isChangeDir;
        Refresh(true);
    }

    void Update()
    {
        Refresh(false);
    }

    private void Refresh(bool first)
    {
        if (m_EntityId < 0)
            return;
        EntityBase entity = EntityManager.GetInstance().GetEntity(m_EntityId);
        if (entity == null)
            return;
        if ((first || m_UpdatePos) && s_ComputerDotPosHandler != null)
        {
            Vector3 pos = entity.GetPosition();
            transform.localPosition = s_ComputerDotPosHandler(pos.x, pos.z);
        }
        if (m_ChangeDir)
        {
            Vector3 dir = entity.GetDirection();
            float heading = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
            transform.localEulerAngles = new Vector3(0, 0, -(heading - Angle));
        }
    }
}
