/*
 * Editor aid that, when enabled, draws a cyan outline around every active MaskableGraphic whose
 * raycastTarget is on. It also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class RaycastTargetChecker : MonoBehaviour
{
    public bool m_EnableShowTarget = false;

    /// <summary>
    /// A single static buffer reused for each graphic's corners.
    /// </summary>
    static Vector3[] fourCorners = new Vector3[4];

    // 编辑器中画线，标识RaycastTarget的范围
    void OnDrawGizmos()
    {
        if (m_EnableShowTarget == false)
        {
            return;
        }
        MaskableGraphic[] graphs = FindObjectsOfType<MaskableGraphic>();
        foreach (var graph in graphs)
        {
            if (graph.raycastTarget)
            {
                var t = graph.transform as RectTransform;
                t.GetWorldCorners(fourCorners);
                Gizmos.color = Color.cyan;
                for (int i = 0; i < 4; i++)
                {
                    // The modulo closes the outline by joining corner 3 back to corner 0.
                    Gizmos.DrawLine(fourCorners[i], fourCorners[(i + 1) % 4]);
                }
            }
        }
    }
}
