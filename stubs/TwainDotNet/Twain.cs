// Stand-in for the TWAIN scanner library (a scanner is a device and can't be had here). It has
// only the members the project calls. Its "scanner" is a folder: the environment variable
// TWAIN_FEEDER names it, and StartScanning feeds that folder's image files (sorted by name) one
// page at a time through TransferImage on the window's UI thread, then raises ScanningComplete.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using TwainDotNet.WinFroms;

namespace TwainDotNet
{
    public class Twain
    {
        private readonly WinFormsWindowMessageHook hook;

        public event EventHandler<TransferImageEventArgs> TransferImage;
        public event EventHandler<ScanningCompleteEventArgs> ScanningComplete;

        public Twain(WinFormsWindowMessageHook hook)
        {
            this.hook = hook;
        }

        /// <summary>The only source is the TWAIN_FEEDER folder; there is nothing to choose.</summary>
        public void SelectSource()
        {
        }

        public void StartScanning(ScanSettings settings)
        {
            var folder = Environment.GetEnvironmentVariable("TWAIN_FEEDER");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                throw new TwainException("没有可用的扫描仪（TWAIN_FEEDER 未指向图像文件夹）");
            var files = Directory.GetFiles(folder)
                .Where(x => new[] { ".tif", ".tiff", ".png", ".jpg", ".jpeg", ".bmp" }.Contains(Path.GetExtension(x).ToLowerInvariant()))
                .OrderBy(x => x, StringComparer.Ordinal).ToArray();
            hook.Window.BeginInvoke(new Action(() => Feed(files, 0)));
        }

        private void Feed(string[] files, int index)
        {
            if (index < files.Length)
            {
                var args = new TransferImageEventArgs(new Bitmap(files[index]), index < files.Length - 1);
                TransferImage?.Invoke(this, args);
                if (args.ContinueScanning)
                {
                    hook.Window.BeginInvoke(new Action(() => Feed(files, index + 1)));
                    return;
                }
            }
            ScanningComplete?.Invoke(this, new ScanningCompleteEventArgs());
        }
    }

    public class TwainException : Exception
    {
        public TwainException(string message) : base(message)
        {
        }
    }

    public class TransferImageEventArgs : EventArgs
    {
        public TransferImageEventArgs(Bitmap image, bool continueScanning)
        {
            Image = image;
            ContinueScanning = continueScanning;
        }

        public Bitmap Image { get; }

        /// <summary>True while more pages follow; a handler sets it false to stop the feeder.</summary>
        public bool ContinueScanning { get; set; }
    }

    public class ScanningCompleteEventArgs : EventArgs
    {
    }
}
