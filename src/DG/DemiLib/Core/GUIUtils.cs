/*
 * Holds one public static flag, isProSkin, that any code can read or set.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.DemiLib.Core
{
    /// <summary>
    /// GUI UTILS
    /// </summary>
    public static class GUIUtils
    {
        public static bool isProSkin;
    }
}
