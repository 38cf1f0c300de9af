using System.Collections.Generic;

namespace Scan.Model
{
    /// <summary>One objective, subjective or choose question assembled from graphs.</summary>
    public class Question
    {
        public int Index { get; set; }
        public string Name { get; set; }
        /// <summary>0 single choice, else multiple.</summary>
        public int DanDuoXuan { get; set; }
        public int ChooseIndex { get; set; }
        /// <summary>Recognised letters; "#" when nothing is marked.</summary>
        public string Result { get; set; }
        /// <summary>Marked options and their darkness (255 = fully marked).</summary>
        public Dictionary<string, int> OptionResult { get; set; } = new Dictionary<string, int>();
        /// <summary>The question's graphs keyed by option.</summary>
        public Dictionary<string, Graph> Rect { get; set; } = new Dictionary<string, Graph>();
    }
}
