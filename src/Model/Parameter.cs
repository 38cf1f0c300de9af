namespace Scan.Model
{
    /// <summary>Recognition parameters of a template, and the client's settings.</summary>
    public class Parameter
    {
        /// <summary>Gray level under which a pixel counts as ink when matching anchor images.</summary>
        public int PicLocateMinGray { get; set; } = 128;

        /// <summary>Client setting: sync students and errors from the server on FormEnter's activation.</summary>
        public bool AutoStudentInfo { get; set; }
    }
}
