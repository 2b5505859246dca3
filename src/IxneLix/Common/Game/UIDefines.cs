/*
 * Holds the panel names as const strings. Const values are copied into every referencing assembly
 * at compile time, so changing one requires rebuilding those assemblies.
 */
namespace IxneLix.Common.Game 
{
	public static class UIDefines
	{
		//路牌panel
		public const string PANEL_NAMEROAD = "p_nameRoadPanel";

		//蓝图panel
		public const string PANEL_BLUEPRINT = "p_bluePrintPanel";

		//公共编辑个人信息panel
		public const string PANEL_PUBLICEDIT = "p_publicEditPanel";

		//弹窗panel
		public const string PANEL_POPUP = "p_popupPanel";

		//聚焦panel
		public const string PANEL_FOCUS = "p_focusPanel";

		//弹窗提示panel
		public const string PANEL_POPUPTIPS = "p_popupTipsPanel";

		//泡泡panel
		public const string PANEL_BUBBLE = "p_bubblePanel";
	}
}
