/*
 * Resets this object's world rotation to identity every frame, cancelling any rotation inherited
 * from its parents.
 */
using IxneLix.Common.Utility;
using IxneLix.Match3;
using UnityEngine;

public class CharacterFootCollider : MonoBehaviour
{
    void Update()
    {
        transform.rotation = Quaternion.identity;
    }
}
