using System.Collections.Generic;

namespace Scan.Model
{
    /// <summary>Recognition result of one sheet.</summary>
    public class Result
    {
        public string Code { get; set; }
        public string ResultMsg { get; set; }
        public string AB { get; set; }
        /// <summary>
        /// It starts as an empty dictionary, so a new result can be filled without creating one.
        /// </summary>
        public Dictionary<int, Question> ObjectQuestion { get; set; } = new Dictionary<int, Question>();
    }
}
