using System;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core.Control
{
    /// <summary>Zoomable canvas of one page image with its drawable graphs.</summary>
    public class PaintBox : System.Windows.Forms.Control
    {
        public Image<Gray, byte> OriginalImage { get; private set; }
        public GraphCollection Graphs { get; set; }
        public GraphTypes GraphTypes { get; } = new GraphTypes();
        /// <summary>Drawing tool: "" select, "Black", "White", "Line", or a Graph type.</summary>
        public string GraphType { get; set; } = "";

        public void ZoomIn() => throw new NotImplementedException();
        public void ZoomOut() => throw new NotImplementedException();
        public void InitSize() => throw new NotImplementedException();
        public void RotateFlip180() => throw new NotImplementedException();
        public void RotateFlip90() => throw new NotImplementedException();
        public void Save() => throw new NotImplementedException();
        public void LoadImage(Image<Gray, byte> image) => throw new NotImplementedException();
        public void Correct() => throw new NotImplementedException();
        public void KeyAdjusting(KeyEventArgs e) => throw new NotImplementedException();
    }

    /// <summary>Creates graphs of a type with a unique name.</summary>
    public class GraphTypes
    {
        public Graph CreateInstance(string type)
        {
            throw new NotImplementedException();
        }
    }
}
