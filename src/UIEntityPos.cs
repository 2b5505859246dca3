using UnityEngine;

/// <summary>Where UI finds an entity's head: EntityManager installs the lookup (entity id -> world position).</summary>
public class UIEntityPos : MonoBehaviour
{
    public delegate Vector3 GetEntityHeadPosHandler(int entityId);

    public static GetEntityHeadPosHandler s_GetEntityHeadPosHandler;
}
