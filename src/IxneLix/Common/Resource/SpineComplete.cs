using UnityEngine;

namespace IxneLix.Common.Resource
{
    /// <summary>
    /// Spine加载
    /// </summary>
    /// <param name="key"></param>
    /// <param name="gObj"></param>
    /// <returns></returns>
    public delegate bool SpineComplete(string key, GameObject gObj);
}
