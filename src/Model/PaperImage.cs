using System;

namespace Scan.Model
{
    /// <summary>One scanned page waiting for its sheet to complete.</summary>
    public class PaperImage
    {
        public DateTime Key { get; set; }
        public string File { get; set; }
    }

    /// <summary>Which grid a record came from.</summary>
    public enum ImageStyle
    {
        Normal = 0,
        Error = 1
    }
}
