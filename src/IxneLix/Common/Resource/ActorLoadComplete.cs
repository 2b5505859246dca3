using UnityEngine;

namespace IxneLix.Common.Resource
    {
    /// <summary>
    /// 角色加载完成
    /// </summary>
    public delegate void ActorLoadComplete(GameObject gObj);
}
