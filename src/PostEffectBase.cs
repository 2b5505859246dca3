/*
 * Base component that gives screen effects a material field to render with.
 */
using UnityEngine;

public class PostEffectBase : MonoBehaviour
{
    public Material _Material;
}
