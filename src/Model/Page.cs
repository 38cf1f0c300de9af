using System;
using System.Collections.Generic;
using System.Drawing;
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

        [JsonIgnore] public Graph[] Correct => throw new NotImplementedException();
        [JsonIgnore] public Graph[] Check => throw new NotImplementedException();
        /// <summary>Three anchor slots; null is a free slot.</summary>
        [JsonIgnore] public Graph[] Location => throw new NotImplementedException();
        [JsonIgnore] public Graph Loss => throw new NotImplementedException();
        [JsonIgnore] public Graph[] AB => throw new NotImplementedException();
        [JsonIgnore] public Graph[] Code => throw new NotImplementedException();
        [JsonIgnore] public Graph CodeImage => throw new NotImplementedException();
        [JsonIgnore] public Graph TagImage => throw new NotImplementedException();
        [JsonIgnore] public bool LocationEffective => throw new NotImplementedException();

        public Dictionary<int, Question> ObjectQuestion()
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, Question> SubjectQuestion()
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, Question> ChooseQuestion()
        {
            throw new NotImplementedException();
        }
    }
}
