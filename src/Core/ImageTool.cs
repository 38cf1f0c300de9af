using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Scan.Core
{
    /// <summary>Bitmap to and from Base64, for the page images stored with a template.</summary>
    public static class ImageTool
    {
        /// <summary>Decodes a Base64 image (any format GDI+ reads) into a bitmap independent of the data.</summary>
        public static Bitmap Base64StringToImage(string base64)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
            using (var image = new Bitmap(stream))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>Base64 of the image encoded as PNG.</summary>
        public static string ImgToBase64String(Bitmap image)
        {
            return ImgToBase64String(image, ImageFormat.Png);
        }

        /// <summary>Base64 of the image encoded in the given format.</summary>
        public static string ImgToBase64String(Bitmap image, ImageFormat format)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, format);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
