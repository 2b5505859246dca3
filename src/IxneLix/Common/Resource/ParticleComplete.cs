using UnityEngine;

namespace IxneLix.Common.Resource
{
    /// <summary>
    /// 特效加载
    /// </summary>
    /// <param name="key"></param>
    /// <param name="gObj"></param>
    /// <returns></returns>
    public delegate bool ParticleComplete(string key, GameObject gObj);
}
