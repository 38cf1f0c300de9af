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

        /// <summary>
        /// Image anchors (LocationImage, ABM, TagImage): Base64 of the gray pixels under the graph's
        /// rectangle (row by row, Rectangle.Width x Rectangle.Height), taken from the template image
        /// the first time the anchor is searched; scanned sheets are matched against it.
        /// </summary>
        public string Pattern { get; set; }

        /// <summary>Recognition: the cell was found marked.</summary>
        [JsonIgnore]
        public bool Checked { get; set; }

        /// <summary>Recognition: mean darkness inside the cell, 0 white to 255 black.</summary>
        [JsonIgnore]
        public int Darkness { get; set; }

        /// <summary>Moves the graph by (dx, dy).</summary>
        public void Offset(float dx, float dy)
        {
            var rect = RectangleF;
            rect.Offset(dx, dy);
            RectangleF = rect;
        }
    }

    /// <summary>Numbering and naming of a graph.</summary>
    public class GraphProperty
    {
        public int Index { get; set; }
        public string Value { get; set; }
        public int SingleOrMulti { get; set; }
        public int ChooseIndex { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// "Name-Index-Value": the text before the first '-' names the frame the graph belongs to
        /// (cells made by CreateItem carry no Name, so the cells of a page form one group).
        /// </summary>
        public override string ToString()
        {
            return (Name ?? "") + "-" + Index + "-" + (Value ?? "");
        }
    }
}
