/*
 * Unity component holding one public string field, serialized with its GameObject.
 */
using UnityEngine;

public class BoneIndex : MonoBehaviour
{
    public string mBoneIndex;
}
