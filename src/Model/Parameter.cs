using System.ComponentModel;

namespace Scan.Model
{
    /// <summary>Recognition parameters of a template, and the client's settings.</summary>
    public class Parameter
    {
        /// <summary>Gray level under which a pixel counts as ink when matching anchor images.</summary>
        [DisplayName("定位图像墨迹灰度")]
        [Description("文字定位、AB标识、旋转校验匹配时，灰度低于此值(0-255)的像素视为墨迹")]
        public int PicLocateMinGray { get; set; } = 128;

        /// <summary>Darkness (0 white .. 255 black) a cell needs to count as marked.</summary>
        [DisplayName("填涂识别阈值")]
        [Description("选项内部平均黑度(0白-255黑)达到此值视为已填涂")]
        public int MarkMinDarkness { get; set; } = 100;

        /// <summary>Pixels around each anchor searched for it on a scanned page.</summary>
        [DisplayName("定位搜索范围")]
        [Description("在模板定位点位置四周多少像素内查找扫描图像上的定位点")]
        public int AnchorSearchRange { get; set; } = 100;

        /// <summary>
        /// Client setting, read from client_parameter (ParameterDal), not from a template: on FormEnter's
        /// activation, copy the special students from the server. Not shown in the template's parameters.
        /// </summary>
        [Browsable(false)]
        public bool AutoStudentInfo { get; set; }
    }
}
