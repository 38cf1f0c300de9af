using System.Drawing;

namespace Scan.Model
{
    /// <summary>Stored template of a subject.</summary>
    public class Template
    {
        public int Id { get; set; }
        public int SubjectId { get; set; }
        /// <summary>';'-joined Base64 page images in page order.</summary>
        public string Image { get; set; }
        /// <summary>Paper JSON.</summary>
        public string Context { get; set; } = "";
        public int Count { get; set; }
        public Size Size { get; set; }
        public string Path { get; set; }
    }
}
