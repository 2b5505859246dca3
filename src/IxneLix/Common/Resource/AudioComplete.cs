using UnityEngine;

namespace IxneLix.Common.Resource
    {
    /// <summary>
    /// 音频加载
    /// </summary>
    /// <param name="key"></param>
    /// <param name="clip"></param>
    /// <returns></returns>
    public delegate bool AudioComplete(string key, AudioClip clip);
}
