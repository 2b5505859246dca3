/*
 * Static geometry helpers for the game world, which treat Y as height and mostly work on the XZ
 * ground plane. They convert between radians and XZ directions, compare floats and vectors within
 * small tolerances, and measure horizontal distances. Angles are radians counted from +X toward
 * +Z. ComputePosHeight casts a downward ray through the scene to find the ground height under a
 * point.
 */
using System;
using UnityEngine;

public class MathUtils
{
    /// <summary>
    /// Compared against squared XZ distance in IsXZEqual, so it means a horizontal distance below
    /// 0.01.
    /// </summary>
    public const float FLOAT_THRESHHOLD = 0.0001f;

    /// <summary>
    /// Y is always 0; for example π/2 gives (0, 0, 1).
    /// </summary>
    public static Vector3 RadianToVector3(float radian)
    {
        return new Vector3((float)Math.Cos(radian), 0f, (float)Math.Sin(radian));
    }

    public static float Vector3ToAngle(Vector3 v)
    {
        float result = (float)Math.Atan2(v.z, v.x);
        // Atan2 returns values in (-π, π]. Negative z is shifted into [0, 2π), so (0, 0, -1) gives
        // -π/2 + 2π = 3π/2.
        return (v.z < 0) ? result + ((float)Math.PI * 2) : result;
    }

    public static bool IfAngleChanged(float newAngle, float oldAngle)
    {
        // The difference is taken directly with no wrap-around, so 0 and 2π count as changed.
        return Mathf.Abs(newAngle - oldAngle) >= 0.01f;
    }

    public static float GetAngle(Vector3 dir1, Vector3 dir2)
    {
        // Quaternion.Angle returns degrees from 0 to 180, not radians like the other helpers.
        return Quaternion.Angle(Quaternion.LookRotation(dir1), Quaternion.LookRotation(dir2));
    }

    //计算地形高度
    public static float ComputePosHeight(Vector3 pos)
    {
        Ray ray = new Ray();
        Vector3 direction = new Vector3(0, -1, 0);
        //射线的高度必需要保证能超过地面的高度
        float height = pos.y;//地表高度
        // The ray starts at y 1000 and is 2000 long, so it covers surfaces from 1000 down to -1000
        // whatever the input height.
        pos.y = 1000;
        ray.direction = direction;
        ray.origin = pos;

        RaycastHit[] result = null;

        int mask = -1;

        // Only hits on the object, point-to-object and terrain layers count.
        mask = 1 << LayerUtility.ObjectLayer | 1 << LayerUtility.PointToObjectLayer | 1 << LayerUtility.TerrainLayer;


        result = Physics.RaycastAll(ray, 2000.0f, mask);
        if (result == null || result.Length == 0)
        {
            // With no hit, the caller's own height is kept.
            return height;
        }

        float maxhight = result[0].point.y;
        // Takes the highest hit, so an object standing on terrain wins over the terrain below it.
        // The result is lifted by 0.01 above that surface.
        for (int i = 0; i < result.Length; i++)
        {
            if (result[i].point.y > maxhight)
            {
                maxhight = result[i].point.y;      //取最大高度点
            }
        }
        return maxhight + 0.01f;
    }

    public static Vector3 Vector3Rotato(Vector3 pos, float angle)
    {
        // Rotates around the Y axis by adding angle to the current heading and rebuilding the
        // point at the same horizontal length. For example, (1, 5, 0) with π/2 gives (0, 5, 1).
        angle += Mathf.Atan2(pos.z, pos.x);

        float length = MathUtils.Length(pos.x, pos.z);
        float x = length * Mathf.Cos(angle);
        float z = length * Mathf.Sin(angle);

        return new Vector3(x, pos.y, z);
    }

    public static float Length(float x, float z)
    {
        return Mathf.Sqrt(x * x + z * z);
    }

    public static float GetMax(float param1, float param2, float param3, float param4)
    {
        float maxValue = (param1 > param2) ? param1 : param2;
        maxValue = (maxValue > param3) ? maxValue : param3;
        maxValue = (maxValue > param4) ? maxValue : param4;
        return maxValue;
    }

    public static float GetMin(float param1, float param2, float param3, float param4)
    {
        float minValue = (param1 < param2) ? param1 : param2;
        minValue = (minValue < param3) ? minValue : param3;
        minValue = (minValue < param4) ? minValue : param4;
        return minValue;
    }

    ///<summary>
    /// 比较两取向量是否相等
    /// 保留3位数
    ///</summary>
    public static bool Vector3Equal(Vector3 src, Vector3 dest)
    {
        // Each axis must match within 0.001, limits included.
        if (Mathf.Abs(src.x - dest.x) <= 0.001f)
            if (Mathf.Abs(src.y - dest.y) <= 0.001f)
                if (Mathf.Abs(src.z - dest.z) <= 0.001f)
                    return true;

        return false;
    }

    ///<summary>
    /// 比较两取向量是否相等,只判断,xz
    /// 保留3位数
    ///</summary>
    public static bool Vector3EqualRejectY(Vector3 src, Vector3 dest)
    {
        if (Mathf.Abs(src.x - dest.x) <= 0.001f)
            if (Mathf.Abs(src.z - dest.z) <= 0.001f)
                return true;

        return false;
    }
    ///<summary>
    /// 比较两个float是否相等
    /// 保留4位数
    ///</summary>
    public static bool floatEqual(float src, float dest)
    {
        if (Mathf.Abs(src - dest) <= 0.0001)
                return true;

        return false;
    }

    public static bool IsXZEqual(Vector3 pos1, Vector3 pos2)
    {
        float M1 = pos1.x - pos2.x;
        float M2 = pos1.z - pos2.z;

        float m = M1 * M1 + M2 * M2;
        // Points closer than 0.01 apart horizontally count as equal, whatever their heights.
        if (m < FLOAT_THRESHHOLD)
        {
            return true;
        }
        return false;
    }

    public static bool IsLessThen(Vector3 pos1, Vector3 pos2, float dis2)
    {
        float M1 = pos1.x - pos2.x;
        float M2 = pos1.z - pos2.z;

        float m = M1 * M1 + M2 * M2;
        // dis2 is a squared distance, so pass 4 for a radius of 2.
        if (m <= dis2)
        {
            return true;
        }
        return false;
    }

    public static Vector3 GetVector3ByString(string str, Vector3 defaultValue)
    {
        if (string.IsNullOrEmpty(str))
        {
            return defaultValue;
        }
        // Expects "x:y:z". Missing or unparsable parts keep the default's value, so "1:abc" with
        // default (0, 0, 0) gives (1, 0, 0).
        string[] parts = str.Split(':');
        float x = defaultValue.x;
        float y = defaultValue.y;
        float z = defaultValue.z;
        float parsed;
        if (float.TryParse(parts[0], out parsed))
        {
            x = parsed;
        }
        if (parts.Length > 1 && float.TryParse(parts[1], out parsed))
        {
            y = parsed;
        }
        if (parts.Length > 2 && float.TryParse(parts[2], out parsed))
        {
            z = parsed;
        }

        // defaultValue is a struct copy, so the caller's vector is not changed.
        defaultValue.Set(x, y, z);
        return defaultValue;
    }

    // pos2 是终点， pos1是起点
    public static float GetDistance(Vector3 pos1, Vector3 pos2)
    {
        // Y is zeroed on the local copies, so the result is the horizontal distance only.
        pos1.y = 0;
        pos2.y = 0;
        return Vector3.Distance(pos1, pos2);
    }

    public static float GetDistanceProx(Vector3 pos1, Vector3 pos2)
    {
        // The larger of the X and Z differences, which is never above the true distance. The
        // offset (3, 4) gives 4 instead of 5.
        return Mathf.Max(Mathf.Abs(pos1.x - pos2.x), Mathf.Abs(pos1.z - pos2.z));
    }
}
