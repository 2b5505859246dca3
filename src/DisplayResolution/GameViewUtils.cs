/*
 * Supplies the display values for the match editor from one static portrait flag. While Portrait
 * is true, the game display size, grid row and column counts, default name and game scene name
 * return their portrait values; otherwise they return the landscape ones. The editor display size
 * ignores the flag and stays landscape. The two edge-point methods combine that fixed editor width
 * with the column count, which does depend on the flag, and the editor UI config's grid size.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityObject = UnityEngine.Object;


namespace DisplayResolution
{
	/// <summary>
	/// 可以用来设置横屏与竖屏分辨率的工具类
	/// </summary>
    public class GameViewUtils : SingletonBase<GameViewUtils>
    {
	    public static string DefaultName
	    {
		    get
		    {
			    if (Portrait)
				    return S_Portrait_DefaultName;
			    else
				    return S_Landscape_DefaultName;
		    }
	    }
	    /// <summary>
	    /// 横屏的宽高
	    /// </summary>
	    private static readonly int S_Landscape_width = 1920;
	    private static readonly int S_Landscape_height = 1080;
	    /// <summary>
	    /// 竖屏的宽高
	    /// </summary>
	    private static readonly int S_Portrait_width = 1080;
	    private static readonly int S_Portrait_height = 1920;
	    /// <summary>
	    /// 横屏的行数与列数
	    /// </summary>
	    private static readonly int S_Landscape_row = 9;
	    private static readonly int S_Landscape_column = 11;
	    /// <summary>
	    /// 竖屏的行数与列数
	    /// </summary>
	    private static readonly int S_Portrait_row = 11;
	    private static readonly int S_Portrait_column = 9;
	    
	    private static readonly string S_Portrait_DefaultName = "default_portrait";
	    private static readonly string S_Landscape_DefaultName = "default_landscape";

	    /// <summary>
	    /// Static and false by default, so every flag-dependent getter returns landscape values
	    /// until Portrait is set; the value is shared by all callers rather than held per instance.
	    /// </summary>
	    private static bool m_portrait = false;
	    /// <summary>
	    /// 是否启用竖屏，以及具体使用场景中的位置
	    /// </summary>
        public static bool Portrait
        {
            get { return m_portrait; }
            set { m_portrait = value; }
        }

      

        public static int GameDisplayWidth
        {
	        get
	        {
		        if (Portrait)
		        {
			        return S_Portrait_width;
		        }
		        return S_Landscape_width;
	        }
        }
        public static int GameDisplayHeigth
        {
	        get
	        {
		        if (Portrait)
		        {
			        return S_Portrait_height;
		        }
		        return S_Landscape_height;
	        }
        }
        /// <summary>
        /// 编辑器的显示宽高不分横竖屏，都是横屏显示
        /// </summary>
        public static int EditorDisplayWidth
        {
	        get { return S_Landscape_width; }
        }
        public static int EditorDisplayHeigth
        {
	        get { return S_Landscape_height; }
        }
        
        public static int DisplayRow
        {
	        get
	        {
		        if (Portrait)
		        {
			        return S_Portrait_row;
		        }
		        return S_Landscape_row;
	        }
        }
        public static int DisplayColumn
        {
	        get
	        {
		        if (Portrait)
		        {
			        return S_Portrait_column;
		        }
		        return S_Landscape_column;
	        }
        }

        public static string GameSceneName
        {
	        get
	        {
		        if (Portrait)
		        {
			        return "Portrait_Game";
		        }
		        else
		        {
			        return "Landscape_Game";
		        }
	        }
        }

        /// <summary>
        /// EntryPoint
        /// </summary>
        /// <returns></returns>
        public static float GetLeftPoint()
	    {
		    // Centres a row of DisplayColumn cells on the editor width, then moves half a cell
		    // right to land on the first column's centre; with 11 columns and a grid size of 100,
		    // 960 - 550 + 50 = 460, where the grid's left edge sits at 410.
		    float EntryPointX = (float) EditorDisplayWidth / 2 - DisplayColumn * MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2 + MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize/2f;
		    return EntryPointX ;
	    }

        /// <summary>
        /// EntryPoint
        /// </summary>
        /// <returns></returns>
        public static float GetRightEndPoint()
        {
	        // Uses the same terms with the column span added; with 11 columns and grid size 100,
	        // 960 + 550 + 50 = 1560, which is half a cell beyond the grid's right edge at 1510.
	        float EntryPointX = (float) EditorDisplayWidth / 2 + DisplayColumn * MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize / 2 + MatchGame.MatchEditor.EditorUIConfig.Inst.GridSize/2f;
	        return EntryPointX;
        }
        
        /// <summary>
        /// 设置分辨率大小，输入分辨率的宽高
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetDisplaySize(int width, int height)
        {
	        // Requests a windowed resolution (fullscreen false) with a preferred refresh rate of
	        // 60.
	        Screen.SetResolution(width, height, false,60);
        }
    }
}
