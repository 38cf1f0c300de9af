using System.Drawing;

namespace Scan.UI.Properties
{
    /// <summary>
    /// The program's resources. The toolbar art is missing, so every image is a blank 32x32
    /// placeholder.
    /// </summary>
    internal static class Resources
    {
        /// <summary>0 or 3 anchors are allowed.</summary>
        internal static string LocationLength => "定位元素只能是0个或3个，请检查定位点和文字定位";

        /// <summary>An outer frame has no inner frame to go with it.</summary>
        internal static string NotMacthInside => "未找到对应的内框，请先绘制内框";

        /// <summary>
        /// Each call makes a new bitmap. Every property read therefore gives a distinct image,
        /// which the reader owns and must dispose.
        /// </summary>
        private static Bitmap Blank() => new Bitmap(32, 32);

        /// <summary>
        /// Two reads of the same property are never the same object, so reference comparison
        /// between them fails.
        /// </summary>
        internal static Bitmap AddFile_32x32 => Blank();
        internal static Bitmap AddFooter_32x32 => Blank();
        internal static Bitmap Add_32x32 => Blank();
        internal static Bitmap AlignMiddleCenter_32x32 => Blank();
        internal static Bitmap Area_32x32 => Blank();
        internal static Bitmap Article_32x32 => Blank();
        internal static Bitmap BO_State_32x32 => Blank();
        internal static Bitmap Barcode_32x32 => Blank();
        internal static Bitmap CheckBox2_32x32 => Blank();
        internal static Bitmap CheckBox_32x32 => Blank();
        internal static Bitmap CheckButtons_32x32 => Blank();
        internal static Bitmap Close_32x32 => Blank();
        internal static Bitmap Convert_32x32 => Blank();
        internal static Bitmap Copy_32x32 => Blank();
        internal static Bitmap Customers_32x32 => Blank();
        internal static Bitmap DefaultPrinter_32x32 => Blank();
        internal static Bitmap DeleteList2_32x32 => Blank();
        internal static Bitmap DoubleNext_32x32 => Blank();
        internal static Bitmap EditName_32x32 => Blank();
        internal static Bitmap FullExtent_32x32 => Blank();
        internal static Bitmap IDE_32x32 => Blank();
        internal static Bitmap Lan_32x32 => Blank();
        internal static Bitmap MoveDown_32x32 => Blank();
        internal static Bitmap MoveUp_32x32 => Blank();
        internal static Bitmap PageMargins_32x32 => Blank();
        internal static Bitmap Preview_32x32 => Blank();
        internal static Bitmap Printer_32x32 => Blank();
        internal static Bitmap Redo_32x32 => Blank();
        internal static Bitmap Refresh_32x32 => Blank();
        internal static Bitmap Remove_32x32 => Blank();
        internal static Bitmap SelectAll_32x32 => Blank();
        internal static Bitmap ShowComments_32x32 => Blank();
        internal static Bitmap SplineArea_32x32 => Blank();
        internal static Bitmap Text2_32x32 => Blank();
        internal static Bitmap TopCenterHorizontalInside_32x32 => Blank();
        internal static Bitmap Up_32x32 => Blank();
        internal static Bitmap WrapText2_32x32 => Blank();
        internal static Bitmap Zoom100_32x32 => Blank();
        internal static Bitmap ZoomIn_32x32 => Blank();
        internal static Bitmap ZoomOut_32x32 => Blank();
    }
}
