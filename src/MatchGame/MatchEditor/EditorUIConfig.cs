/*
 * Configuration for editor layout and drawing, held by a scene component and reachable through the
 * static Inst, which is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System;

namespace MatchGame.MatchEditor
{
    public class EditorUIConfig : MonoBehaviour
    {
        /// <summary>
        /// NonSerialized fields keep their code defaults and Inspector edits to them are not saved,
        /// unlike ChipScale, LineColor and Camera.
        /// </summary>
        [NonSerialized]
        public int UpperRulerHeight = 40;//棋盘上标尺高度
        [NonSerialized]
        public int LeftRulerWidth = 60;//棋盘左标尺的宽度
        [NonSerialized]
        public int RowCount = 10;//棋盘行数
        [NonSerialized]
        public int ColumnCount = 19;//棋盘列数
        [NonSerialized]
        public float GridSize = 84;//格子尺寸
        [NonSerialized]
        public float GridSizeInMenu = 50;//菜单中格子尺寸
        [NonSerialized]
        public float ChipResSpriteSize = 135;//chipRes里sprite的尺寸
        [NonSerialized]
        public float GridZoomSpeed = 1.3f;//滚轮缩放时的速度

        [Range(0.2f, 3f)]
        public float ChipScale = 0.9f;//Chip缩放比例

        [NonSerialized]
        public int CameraColumnCount = 13;//摄像机宽度格子数
        [NonSerialized]
        public int CameraRowCount = 10;//摄像机高度格子数

        [NonSerialized]
        public int MaxTargetCount = 3;//每关最大目标数
               
        public Color LineColor;

        public Camera Camera;

        static EditorUIConfig _inst;

        /// <summary>
        /// Null before this component's Awake and after it is destroyed, so callers such as
        /// EditorMainWindow.ShowTip need the config present in the scene.
        /// </summary>
        public static EditorUIConfig Inst
        {
            get { return _inst; }
        }

        void Awake()
        {
            _inst = this;
        }

        void OnDestroy()
        {
            _inst = null;
        }
    }
}
