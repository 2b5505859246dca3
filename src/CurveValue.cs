/*
 * Holds an editable AnimationCurve on a component for other code to read.
 */
using UnityEngine;

public class CurveValue:MonoBehaviour
{
    public AnimationCurve curve;
}
