/*
 * Declares setting enumerations and an easing delegate type; nothing here runs, so meaning comes
 * from code that reads these values.
 */
using System;

#pragma warning disable 1591
namespace DG.Tweening
{
    public enum AutoPlay
    {
        None = 0,
        AutoPlaySequences = 1,
        AutoPlayTweeners = 2,
        /// <summary>
        /// All is the two other flags added together: 1 + 2 = 3.
        /// </summary>
        All = 3,
    }

    /// <summary>
    /// Each value is a power of two, so axes combine with OR, for example X | Z = 10.
    /// </summary>
    [Flags]
    public enum AxisConstraint
    {
        None = 0,
        W = 16,
        X = 2,
        Y = 4,
        Z = 8,
    }

    public enum DOTweenInspectorMode
    {
        Default = 0,
        InfoAndWaypointsOnly = 1,
    }

    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    public enum HandlesDrawMode
    {
        Orthographic = 0,
        Perspective = 1,
    }
}
#pragma warning restore 1591
