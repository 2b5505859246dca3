/*
 * Unity component that stores a serialized array of bone transforms and hands one back by integer
 * or EStickBone index, returning null when the index is out of range or no array is set.
 */
using UnityEngine;
using IxneLix.Common.Config;

public class CharacterBoneInfo : MonoBehaviour
{
    [SerializeField, HideInInspector]
    public Transform[] m_BoneArray;
    [SerializeField, HideInInspector]
    public Transform m_Transform
    {
        get
        {
            return transform;
        }
    }

    public Transform GetBone(int index)
    {
        // The index must pass both the fixed 0–35 window and the array length. With 40 entries,
        // index 37 still returns null; with 10 entries, index 20 does too.
        if (index > -1 && index < 36 && m_BoneArray != null && index < m_BoneArray.Length)
            return m_BoneArray[index];

        return null;
    }

    public Transform GetBone(EStickBone boneType)
    {
        if ((int)boneType > -1 && (int)boneType < 36 && m_BoneArray != null && (int)boneType < m_BoneArray.Length)
            return m_BoneArray[(int)boneType];

        return null;
    }
}
