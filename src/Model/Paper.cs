using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Scan.Model
{
    /// <summary>
    /// Answer-sheet template layout: its pages keyed by page name ("A1", "A2"...), the first
    /// letter of a name being the group code. Stored as JSON in Template.Context.
    /// </summary>
    public class Paper
    {
        /// <summary>Graph types drawn in View/Answer/Data modes: answer cells and areas.</summary>
        private static readonly string[] VisibleTypes =
            { "Object", "Choose", "Number", "Numocr", "Subject", "A", "B", "Loss", "NumberImage" };

        public Dictionary<string, Page> Pages { get; set; } = new Dictionary<string, Page>();

        /// <summary>Pages per sheet.</summary>
        [JsonIgnore]
        public int Length => Pages.Count;

        /// <summary>Sheets per batch read from a folder.</summary>
        public int Count { get; set; } = 1;

        public Dictionary<int, Question> AllObjectiveQuestion(string groupCode)
        {
            return Collect(groupCode, x => x.ObjectQuestion());
        }

        public Dictionary<int, Question> AllSubjectQuestion(string groupCode)
        {
            return Collect(groupCode, x => x.SubjectQuestion());
        }

        public Dictionary<int, Question> AllChooseQuestion(string groupCode)
        {
            return Collect(groupCode, x => x.ChooseQuestion());
        }

        /// <summary>An independent deep copy (JSON round trip; recognition marks are not copied).</summary>
        public Paper Clone()
        {
            return JsonConvert.DeserializeObject<Paper>(JsonConvert.SerializeObject(this));
        }

        /// <summary>Shows the answer cells and areas, hides the design-only frames and anchors.</summary>
        public void Visible()
        {
            foreach (var graph in Pages.Values.SelectMany(x => x.Graphs.Values))
                graph.Visible = VisibleTypes.Contains(graph.Type);
        }

        /// <summary>The questions of the group's pages by number; parts on several pages are merged.</summary>
        private Dictionary<int, Question> Collect(string groupCode, Func<Page, Dictionary<int, Question>> select)
        {
            var all = new Dictionary<int, Question>();
            foreach (var page in Pages.Values.Where(x => x.Name != null && x.Name.StartsWith(groupCode)))
            {
                foreach (var pair in select(page))
                {
                    if (all.TryGetValue(pair.Key, out var question))
                        question.Merge(pair.Value);
                    else
                        all.Add(pair.Key, pair.Value);
                }
            }
            return all.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
        }
    }
}
