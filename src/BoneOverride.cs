/*
 * Spawns Spine bones in override mode through SkeletonUtility, one per utilityBones entry, and
 * caches each by its array index. Every enable destroys the bones spawned before, then spawns each
 * entry from initNum onward at zero scale. SpawnBone returns the cached object for an index if one
 * exists.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 为骨骼节点附加一个GameObject
/// </summary>
[RequireComponent(typeof(SkeletonAnimation))]
public class BoneOverride : MonoBehaviour
{
    [Tooltip("The SkeletonUtilityBone instance")]
    public SkeletonUtilityBone[] utilityBones;

    [Tooltip("The number of the bones to show on init")]
    public int initNum;

    private SkeletonAnimation animation;
    private SkeletonUtility skeletonUtility;
    /// <summary>
    /// Keyed by index into utilityBones, so repeated SpawnBone calls never create a duplicate.
    /// </summary>
    private Dictionary<int, GameObject> overrideBones;

    private void Awake()
    {
        overrideBones = new Dictionary<int, GameObject>(utilityBones.Length);
        animation = GetComponent<SkeletonAnimation>();
        skeletonUtility = GetComponent<SkeletonUtility>();
    }

    private void OnEnable()
    {
        // Destroying the objects and clearing the cache lets each enable start fresh instead of
        // stacking bones.
        foreach (var kvp in overrideBones)
            DestroyImmediate(kvp.Value);
        overrideBones.Clear();
        if (initNum < utilityBones.Length)
        {
            for (int i = initNum; i < utilityBones.Length; i++)
            {
                var utilityBone = utilityBones[i];
                var bone = animation.Skeleton.FindBone(utilityBone.boneName);
                var cross = SpawnBone(i);
                cross.transform.localScale = Vector3.zero;
            }
        }
    }

    public GameObject SpawnBone(int index)
    {
        // An out-of-range index returns null.
        if (index < 0 || index >= utilityBones.Length) return null;
        GameObject value = null;
        if (overrideBones.TryGetValue(index, out value))
            return value;
        var utilityBone = utilityBones[index];
        // An already resolved bone is used if present; otherwise the bone is looked up by name.
        var bone = utilityBone.bone == null ? animation.Skeleton.FindBone(utilityBone.boneName) : utilityBone.bone;
        // The new bone sits under the template's parent and copies its position, rotation and
        // scale flags.
        value = skeletonUtility.SpawnBone(
            bone,
            utilityBone.transform.parent,
            SkeletonUtilityBone.Mode.Override,
            utilityBone.position,
            utilityBone.rotation,
            utilityBone.scale
            );
        overrideBones.Add(index, value);
        return value;
    }
}
