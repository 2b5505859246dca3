/*
 * Small static helpers: a list extension that appends one list to another, a parser that turns a
 * string of '0' and '1' characters into an int bit mask, and a check for whether the primary mouse
 * button or the first touch is held down.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CommonUtils
{
    public static void CopyFrom<T>(this List<T> dest, List<T> src, bool autoUniqueness = true)
    {
        if (null == src || null == dest || src.Count < 1)
            return;

        for (int i = 0; i < src.Count; i++)
        {
            T item = src[i];
            // Duplicates inside src are also dropped, because the first copy is already in dest
            // when the second is checked.
            if (autoUniqueness && dest.Contains(item))
                continue;

            dest.Add(item);
        }
    }

    public static int GetMask(string str)
    {
        int layermask = 0;
        char[] letters = str.ToCharArray();
        int length = letters.Length;
        // The rightmost character is bit 0, so "101" gives 1 | 4 = 5; any character other than '1'
        // counts as zero.
        for (int i = 0; i < length; i++)
        {
            // 从右往左进行数位，第N个为1则掩码得这个数位是1
            if (letters[length - i - 1] == '1')
            {
                layermask |= 1 << i;// 假设我们在前一次得到的数是 a，那么位操作为 a |= (1 << N)
            }
        }
        return layermask;
    }

    public static bool IsPressed()
    {
            if (Input.GetMouseButton(0)) {
                return true;
            }

            // A first touch in the Ended or Canceled phase counts as not pressed.
            if (Input.touchCount > 0)
            {
                Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began ||
                    t.phase == TouchPhase.Moved ||
                    t.phase == TouchPhase.Stationary)
                {
                    return true;
                }
            }
        return false;
    }
}
