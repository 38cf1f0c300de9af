using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// Builds one question per Property.Index from option cells (Rect keyed by Property.Value,
        /// in key order); Result and OptionResult follow the cells' Checked marks.
        /// </summary>
        internal static Dictionary<int, Question> FromCells(IEnumerable<Graph> cells)
        {
            var questions = new Dictionary<int, Question>();
            foreach (var group in cells.GroupBy(x => x.Property.Index).OrderBy(x => x.Key))
            {
                var question = new Question
                {
                    Index = group.Key,
                    Name = group.Key.ToString(),
                    DanDuoXuan = group.Max(x => x.Property.SingleOrMulti),
                    ChooseIndex = group.Max(x => x.Property.ChooseIndex)
                };
                foreach (var cell in group.OrderBy(x => x.Property.Value))
                    question.Rect[cell.Property.Value ?? cell.Name] = cell;
                question.Mark();
                questions.Add(group.Key, question);
            }
            return questions;
        }

        /// <summary>Subjective questions: Subject areas per Property.Index, Rect keyed by graph name.</summary>
        internal static Dictionary<int, Question> FromAreas(IEnumerable<Graph> areas)
        {
            var questions = new Dictionary<int, Question>();
            foreach (var group in areas.GroupBy(x => x.Property.Index).OrderBy(x => x.Key))
            {
                var first = group.First();
                var question = new Question
                {
                    Index = group.Key,
                    Name = first.Property.Name,
                    ChooseIndex = first.Property.ChooseIndex
                };
                foreach (var area in group)
                    question.Rect[area.Name] = area;
                questions.Add(group.Key, question);
            }
            return questions;
        }

        /// <summary>Adds another page's part of the same question (cells are marked again).</summary>
        internal void Merge(Question other)
        {
            foreach (var pair in other.Rect)
                Rect[pair.Key] = pair.Value;
            ChooseIndex = System.Math.Max(ChooseIndex, other.ChooseIndex);
            if (Result != null)
                Mark();
        }

        /// <summary>Result and OptionResult from the checked cells.</summary>
        private void Mark()
        {
            OptionResult.Clear();
            foreach (var pair in Rect.Where(x => x.Value.Checked).OrderBy(x => x.Key))
                OptionResult[pair.Key] = pair.Value.Darkness;
            Result = OptionResult.Count == 0 ? "#" : string.Join("", OptionResult.Keys);
        }
    }
}
