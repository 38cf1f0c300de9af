using System;
using System.Drawing;

namespace Scan.Core
{
    public static class BitmapExtensions
    {
        /// <summary>Saves a scanned page as TIFF, CCITT4-compressed when asked.</summary>
        public static void SaveWithCompress(this Bitmap image, string fileName, bool compress)
        {
            throw new NotImplementedException();
        }
    }
}
