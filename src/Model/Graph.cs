using System;
using System.Drawing;
using Newtonsoft.Json;

namespace Scan.Model
{
    /// <summary>One drawn template element, identified by its Type.</summary>
    public class Graph
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string ParentKey { get; set; }
        public string Text { get; set; }
        public GraphProperty Property { get; set; } = new GraphProperty();
        public RectangleF RectangleF { get; set; }

        [JsonIgnore]
        public Rectangle Rectangle => Rectangle.Round(RectangleF);

        /// <summary>Drawn in View mode (see Paper.Visible).</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Recognition: the cell was found marked.</summary>
        [JsonIgnore]
        public bool Checked { get; set; }
    }

    /// <summary>Numbering and naming of a graph.</summary>
    public class GraphProperty
    {
        public int Index { get; set; }
        public string Value { get; set; }
        public int SingleOrMulti { get; set; }
        public int ChooseIndex { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            throw new NotImplementedException();
        }
    }
}
