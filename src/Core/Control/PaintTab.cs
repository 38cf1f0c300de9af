using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Emgu.CV;
using Emgu.CV.Structure;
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
        /// <summary>Template given to Init with files; each recognition works on a fresh copy of it.</summary>
        private Paper source;

        public PaintTabMode Mode { get; set; }
        public Paper Paper { get; private set; } = new Paper();
        public Result Result { get; private set; } = EmptyResult();
        /// <summary>';'-joined image files of the record shown (FormRepeatViewer).</summary>
        public string File { get; set; }
        /// <summary>Id of the record shown (FormRepeatViewer).</summary>
        public string Key { get; set; }

        public event MouseEventHandler MouseValidDoubleClick;
        public event MouseEventHandler MouseDrawed;
        public event EventHandler GraphDeleted;

        public PaintBox SelectedPaintBox => (SelectedTab as PaintPage)?.PaintBox;
        public Page SelectedPage => (SelectedTab as PaintPage)?.Page;

        /// <summary>Clears the tab.</summary>
        public void Init()
        {
            Clear();
            source = null;
            Paper = new Paper();
            File = null;
            Key = null;
            Result = EmptyResult();
        }

        /// <summary>Loads the page files of one sheet and recognises them against a copy of paper.</summary>
        public void Init(Paper paper, Parameter parameter, string[] imageFiles)
        {
            source = paper;
            Paper = paper.Clone();
            Build(imageFiles.Select(x => new Image<Gray, byte>(x)).ToArray());
            for (var i = 0; i < TabPages.Count && i < imageFiles.Length; i++)
                ((PaintPage)TabPages[i]).PaintBox.FilePath = imageFiles[i];
            Distinguish(parameter);
        }

        /// <summary>Designer: shows the stored images with the graphs of paper (the same instance).</summary>
        public void Init(Paper paper, Parameter parameter, Bitmap[] images)
        {
            source = null;
            Paper = paper;
            Build(images.Select(x => new Image<Gray, byte>(x)).ToArray());
            // Every page with a correction line is shown straightened, not only the selected one.
            foreach (var page in TabPages.Cast<PaintPage>())
                page.PaintBox.Correct();
        }

        /// <summary>Designer: a blank layout of pages "A1".."A&lt;pageCount&gt;".</summary>
        public void Init(int pageCount, Size size, Bitmap[] images)
        {
            var paper = new Paper();
            for (var i = 1; i <= pageCount; i++)
                paper.Pages.Add("A" + i, new Page { Name = "A" + i, Size = size });
            Init(paper, null, images);
        }

        /// <summary>Recognises the current images again and refreshes Result.</summary>
        public void Distinguish(Parameter parameter)
        {
            var pages = TabPages.Cast<PaintPage>().ToArray();
            if (pages.Length == 0) return;
            if (source != null)
            {
                Paper = source.Clone();
                foreach (var page in pages)
                {
                    page.Page = Paper.Pages[page.Name];
                    page.PaintBox.Graphs = page.Page.Graphs;
                }
            }
            Result = Recognizer.Recognize(Paper, parameter, pages.Select(x => x.PaintBox.OriginalImage).ToArray());
            foreach (var page in pages)
                page.PaintBox.Invalidate();
        }

        private void Build(Image<Gray, byte>[] images)
        {
            Clear();
            var i = 0;
            foreach (var page in Paper.Pages.Values)
            {
                var image = i < images.Length ? images[i] : Blank(page.Size);
                i++;
                var tabPage = new PaintPage(page, image, Mode);
                tabPage.PaintBox.MouseDrawed += (s, e) => MouseDrawed?.Invoke(s, e);
                tabPage.PaintBox.MouseValidDoubleClick += (s, e) => MouseValidDoubleClick?.Invoke(s, e);
                tabPage.PaintBox.GraphDeleted += (s, e) => GraphDeleted?.Invoke(s, e);
                TabPages.Add(tabPage);
            }
        }

        private void Clear()
        {
            // Mono hands the focus of a removed page on to the tab itself, whose Enter then reads the
            // removed page (ArgumentOutOfRangeException): the tab takes the focus first.
            var form = FindForm();
            if (form != null && Contains(form.ActiveControl)) form.ActiveControl = this;
            var pages = TabPages.Cast<TabPage>().ToArray();
            TabPages.Clear();
            foreach (var page in pages)
                page.Dispose();
        }

        private static Image<Gray, byte> Blank(Size size)
        {
            var data = new byte[Math.Max(1, size.Height), Math.Max(1, size.Width)];
            for (var y = 0; y < data.GetLength(0); y++)
                for (var x = 0; x < data.GetLength(1); x++)
                    data[y, x] = 255;
            return new Image<Gray, byte>(data);
        }

        private static Result EmptyResult() => new Result { Code = "", AB = "", ResultMsg = "" };
    }
}
