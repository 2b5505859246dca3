/*
 * Holds constant resource names for the display layer's pipes, switch, inlet, mailbox, cell
 * selection, red carpet pieces, gnome buff shapes and highlights, so spawning code can refer to
 * them instead of to literals.
 */
namespace IxneLix.Common.Game.Display
{
    public class ResName
    {
        /// <summary>
        /// Pipe piece resources for corners, three-way and four-way corners, joints, switches and
        /// inlets.
        /// </summary>
        public const string Pipes_Corner = "wall_corner";
        public const string Pipes_Corner_3 = "wall_corner_3"; //3向管道，前方有1个水分叉
        public const string Pipes_Corner_4 = "wall_corner_4";
        public const string Pipes_Joint = "wall_joint";
        public const string Pipes_Switch = "wall_switch"; //开关
        public const string Pipes_End = "wall_end"; //进水口
        public const string Mailbox = "mailbox"; //邮箱
        public const string Cell_Select = "cell_select";

        //buff

        public const string RedCarpet_Side = "redcarpet_side_"; //红毯侧边切图，根据red_carpet等级来获取, Ex.redcarpet_side_0,1,2
        public const string RedCarpet_Line = "redcarpet_line_1"; //红毯两格子之间的加强线，根据red_carpet等级来获取, Ex.redcarpet_line_1,2,3
        public const string RedCarpet_Line_Half = "redcarpet_line_half"; //红毯半格子的那一条刷，
        public const string RedCarpet_Line_Corner = "redcarpet_line_corner"; //红毯拐角小圆圈

        /// <summary>
        /// The string values differ from the constant names in places; for example Gnomes3X2M1 maps
        /// to gnomes3x2-2.
        /// </summary>
        public const string Gnomes2X1P1 = "gnomes2x1+1"; //2横1竖2纵buff
        public const string Gnomes2X2 = "gnomes2x2"; //2横2纵
        public const string Gnomes2X2P1 = "gnomes2x2+1"; //2横2竖+2纵
        public const string Gnomes3X2M1 = "gnomes3x2-2"; //3横2竖-2纵

        /// <summary>
        /// Highlight overlays for a single cell and for a red carpet cell.
        /// </summary>
        public const string CellHighLight = "cell_high_light";
        public const string RedCarpetHighLight = "redcarpet_high_light";
    }
}
