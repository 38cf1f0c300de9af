using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Scan.Core
{
    /// <summary>Bitmap to and from Base64, for the page images stored with a template.</summary>
    public static class ImageTool
    {
        public static Bitmap Base64StringToImage(string base64)
        {
            throw new NotImplementedException();
        }

        public static string ImgToBase64String(Bitmap image)
        {
            throw new NotImplementedException();
        }

        public static string ImgToBase64String(Bitmap image, ImageFormat format)
        {
            throw new NotImplementedException();
        }
    }
}
