/*
 * Moves the object along a curved path from one point to another with DOTween, turning it to face
 * its heading and dragging an optional shadow along. GetVectors builds the path points, and
 * FlyToTarget turns them into a CatmullRom path tween, replacing any tween already running on the
 * transform.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace IxneLix.Common.Game.Display
{
    /// <summary>
    /// 创建一个循弧线移动的GameObject
    /// </summary>
    public class FlyingKite : MonoBehaviour
    {
        public Vector3 FromPos;
        public Vector3 TargetPos;
        public AnimationCurve SpeedCurve;
        public float DuringTime;
        public GameObject Shadow;
        public bool FlyOnStart = true;

        // Use this for initialization
        void Start()
        {
            transform.rotation = Quaternion.identity;
            if (FlyOnStart)
                FlyToTarget(FromPos, TargetPos, DuringTime);
        }

        public Vector3[] FlyToTarget(Vector3 from, Vector3 to, float during)
        {
            // A coin flip picks the curl direction through the sign of the 20-degree turn per
            // step.
            bool clockwise = Random.Range(0, 2) == 0;

            Vector3[] path = GetVectors(from, to, 0.5f, clockwise ? -20 : 20, 26).ToArray();
            transform.DOKill();

            var tween = transform.DOPath(path, during, PathType.CatmullRom, PathMode.TopDown2D, 5, Color.white)
                .SetLookAt(0.01f, Vector3.forward, Quaternion.Euler(0f, 0f, -26f) * Vector3.right);

            if (SpeedCurve != null)
            {
                tween.SetEase(this.SpeedCurve);
            }

            if (Shadow != null)
            {
                // The shadow sits 0.5 right and 0.7 below. Over the last 15% of the tween the
                // offset shrinks to zero; at 92.5% it is halved.
                Vector3 offset = -new Vector3(-0.5f, 0.7f);
                tween.onUpdate = delegate
                {
                    Shadow.transform.rotation = transform.rotation;
                    Shadow.transform.position = transform.position + offset;

                    if (tween.ElapsedPercentage() >= 0.85f)
                        Shadow.transform.position = transform.position + offset * Mathf.Lerp(1, 0, (tween.ElapsedPercentage() - 0.85f) / 0.15f);
                };
            }

            return path;
        }

        /// <summary>
        /// Walks from 'from' in steps that turn by angleStep each time, starting at initAngle from
        /// up, inserting each point just before 'to'. Step length shrinks by vectorStep/maxPoint
        /// per step, down to 0.05, giving 0.5, 0.49, 0.48. Once the heading is within |angleStep|+1
        /// degrees of the direction to 'to', the walk stops. If more than the first step length
        /// then remains, straight points twice that far apart are added toward it.
        /// </summary>
        public static List<Vector3> GetVectors(Vector3 from, Vector3 to, float vectorStep, float angleStep, float initAngle = 0, int maxPoint = 50)
        {
            var ret = new List<Vector3>(maxPoint)
            {
                from, to
            };

            var maxAngle = Mathf.Abs(angleStep) + 1;
            var vsubstep = vectorStep / maxPoint;
            var max = vectorStep;

            for (int p = 0; p < maxPoint - 2; ++p)
            {
                var angle = p == 0 ? initAngle : initAngle + p * angleStep;
                var dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;

                var nextPos = ret[p] + dir * vectorStep;
                var toTarget = (ret[ret.Count - 1] - nextPos).normalized;

                var nowAngle = Vector3.Angle(dir, toTarget);
                vectorStep = Mathf.Max(0.05f, vectorStep - vsubstep);
                ret.Insert(ret.Count - 1, nextPos);
                if (nowAngle <= maxAngle)
                {
                    var distance = Vector3.Distance(ret[ret.Count - 1], nextPos);
                    if (distance > max)
                    {
                        var step = max * 2;
                        var count = Mathf.FloorToInt(distance / step);
                        for (int j = 0; j < count; j++)
                        {
                            // ret[p + 1] is the point just added, so each fill point extends the
                            // previous one along toTarget.
                            var next = ret[p + j + 1] + toTarget * step;
                            ret.Insert(ret.Count - 1, next);
                        }
                    }
                    break;
                }
            }

            return ret;
        }
    }
}
