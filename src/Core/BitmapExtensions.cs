using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Scan.Core
{
    public static class BitmapExtensions
    {
        /// <summary>Gray level under which a pixel becomes black in a compressed (1-bit) page.</summary>
        private const int BlackUnder = 128;

        /// <summary>
        /// Saves a scanned page as TIFF, CCITT4-compressed when asked. The file is written through a
        /// stream: Mono's libgdiplus would take the forms' backslash paths literally (MONO_IOMAP maps
        /// only managed file access), so the page would not land in the folder the forms read.
        /// </summary>
        public static void SaveWithCompress(this Bitmap image, string fileName, bool compress)
        {
            var codec = ImageCodecInfo.GetImageEncoders().First(x => x.FormatID == ImageFormat.Tiff.Guid);
            using (var stream = File.Create(fileName))
            {
                if (!compress)
                {
                    image.Save(stream, codec, null);
                    return;
                }
                using (var bitonal = ToBitonal(image))
                using (var parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionCCITT4);
                    try
                    {
                        bitonal.Save(stream, codec, parameters);
                    }
                    catch (NotImplementedException)
                    {
                        // Mono's libgdiplus cannot write 1-bit TIFFs at all (GDI+ status NotImplemented,
                        // tried here), so under Mono the page is saved as a plain, uncompressed TIFF.
                        stream.SetLength(0);
                        image.Save(stream, codec, null);
                    }
                }
            }
        }

        /// <summary>A 1bpp copy of the image: pixels darker than BlackUnder are black.</summary>
        private static Bitmap ToBitonal(Bitmap image)
        {
            var width = image.Width;
            var height = image.Height;
            using (var rgb = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var g = Graphics.FromImage(rgb))
                    g.DrawImage(image, 0, 0, width, height);
                var result = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
                if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
                    result.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                var source = rgb.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, rgb.PixelFormat);
                var target = result.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, result.PixelFormat);
                var inRow = new byte[source.Stride];
                var outRow = new byte[target.Stride];
                for (var y = 0; y < height; y++)
                {
                    Marshal.Copy(source.Scan0 + y * source.Stride, inRow, 0, source.Stride);
                    Array.Clear(outRow, 0, outRow.Length);
                    for (var x = 0; x < width; x++)
                    {
                        var gray = (inRow[x * 3] * 114 + inRow[x * 3 + 1] * 587 + inRow[x * 3 + 2] * 299) / 1000;
                        // Palette entry 0 is black, 1 white: set bits are white.
                        if (gray >= BlackUnder)
                            outRow[x >> 3] |= (byte)(0x80 >> (x & 7));
                    }
                    Marshal.Copy(outRow, 0, target.Scan0 + y * target.Stride, outRow.Length);
                }
                rgb.UnlockBits(source);
                result.UnlockBits(target);
                return result;
            }
        }
    }
}
