using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;

namespace Scan.Model
{
    /// <summary>One page of a Paper: all its graphs, and views of them by kind.</summary>
    public class Page
    {
        public string Name { get; set; }
        public Size Size { get; set; }
        public int CodeLength { get; set; }
        public int ChooseLength { get; set; }
        public GraphCollection Graphs { get; set; } = new GraphCollection();

        /// <summary>Correction lines.</summary>
        [JsonIgnore] public Graph[] Correct => Graphs.GetGraphsByType("Line");
        /// <summary>Front/back check marks.</summary>
        [JsonIgnore] public Graph[] Check => Graphs.GetGraphsByType("Check");

        /// <summary>Three anchor slots; null is a free slot.</summary>
        [JsonIgnore]
        public Graph[] Location
        {
            get
            {
                var slots = new Graph[3];
                Graphs.Values.Where(x => x.Type == "LocationPoint" || x.Type == "LocationImage")
                    .OrderBy(x => x.Property.Index).Take(3).ToArray().CopyTo(slots, 0);
                return slots;
            }
        }

        [JsonIgnore] public Graph Loss => First("Loss");

        /// <summary>[0] the A card mark, [1] the B card mark; null when absent.</summary>
        [JsonIgnore] public Graph[] AB => new[] { First("A"), First("B") };

        /// <summary>Bubbled exam-number cells.</summary>
        [JsonIgnore] public Graph[] Code => Graphs.GetGraphsByType("Number");
        /// <summary>Bar-code exam-number area.</summary>
        [JsonIgnore] public Graph CodeImage => First("NumberImage");
        /// <summary>Rotation-check mark.</summary>
        [JsonIgnore] public Graph TagImage => First("TagImage");

        /// <summary>All three anchors are present.</summary>
        [JsonIgnore] public bool LocationEffective => Location.All(x => x != null);

        /// <summary>Objective questions of this page keyed by question number.</summary>
        public Dictionary<int, Question> ObjectQuestion()
        {
            return Question.FromCells(Graphs.GetGraphsByType("Object"));
        }

        /// <summary>Subjective questions of this page keyed by question number.</summary>
        public Dictionary<int, Question> SubjectQuestion()
        {
            return Question.FromAreas(Graphs.GetGraphsByType("Subject"));
        }

        /// <summary>Choose questions of this page keyed by question number.</summary>
        public Dictionary<int, Question> ChooseQuestion()
        {
            return Question.FromCells(Graphs.GetGraphsByType("Choose"));
        }

        private Graph First(string type)
        {
            return Graphs.GetGraphsByType(type).FirstOrDefault();
        }
    }
}
