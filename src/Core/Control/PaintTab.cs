using System;
using System.Drawing;
using System.Windows.Forms;
using Scan.Model;

namespace Scan.Core.Control
{
    public enum PaintTabMode
    {
        Design,
        Answer,
        View,
        Data
    }

    /// <summary>One PaintPage per page of a sheet; loads the images, recognises them, hosts the designer.</summary>
    public class PaintTab : TabControl
    {
        public PaintTabMode Mode { get; set; }
        public Paper Paper { get; private set; }
        public Result Result { get; private set; }
        /// <summary>';'-joined image files of the record shown (FormRepeatViewer).</summary>
        public string File { get; set; }
        /// <summary>Id of the record shown (FormRepeatViewer).</summary>
        public string Key { get; set; }

        public event MouseEventHandler MouseValidDoubleClick;
        public event MouseEventHandler MouseDrawed;
        public event EventHandler GraphDeleted;

        public PaintBox SelectedPaintBox => (SelectedTab as PaintPage)?.PaintBox;
        public Page SelectedPage => (SelectedTab as PaintPage)?.Page;

        public void Init()
        {
            throw new NotImplementedException();
        }

        public void Init(Paper paper, Parameter parameter, string[] imageFiles)
        {
            throw new NotImplementedException();
        }

        public void Init(Paper paper, Parameter parameter, Bitmap[] images)
        {
            throw new NotImplementedException();
        }

        public void Init(int pageCount, Size size, Bitmap[] images)
        {
            throw new NotImplementedException();
        }

        public void Distinguish(Parameter parameter)
        {
            throw new NotImplementedException();
        }
    }
}
