namespace IxneLix.Common.Load
{
    public enum EResType
    {
        /// <summary> 默认 </summary>
        AssetType_Default = 0,
        /// <summary> 音频类 </summary>
        AssetType_Audio = 1,
        /// <summary> 特效类 </summary>
        AssetType_Particle = 2,
        /// <summary> 角色类 </summary>
        AssetType_Character = 3,
        /// <summary> 玩家类 </summary>
        AssetType_Player = 4,
        /// <summary> UI类 </summary>
        AssetType_UI = 5,
        /// <summary> 图片类 </summary>
        AssetType_Icon = 6,
        /// <summary> 大图类 </summary>
        AssetType_Texture = 7,
        /// <summary> 文本类 </summary>
        AssetType_TextAsset = 8,
        /// <summary> 图集类 </summary>
        AssetType_Atlas = 9,
        /// <summary> 地图块 </summary>
        AssetType_Block = 10,
        /// <summary> 场景 </summary>
        AssetType_Scene = 11,
        /// <summary> 动画 </summary>
        AssetType_Cinema = 12,
        /// <summary> 动画 </summary>
        AssetType_Spine = 13,
    }
}
