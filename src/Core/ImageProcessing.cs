using System;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core
{
    /// <summary>Anchor detection on a page image; moves the given graphs to where they are found.</summary>
    public static class ImageProcessing
    {
        public static bool FindShapeAnchor(Image<Gray, byte> image, Graph[] graphs, float x)
        {
            throw new NotImplementedException();
        }

        public static bool FindImageAnchor(Image<Gray, byte> image, Graph[] graphs, int minGray)
        {
            throw new NotImplementedException();
        }
    }
}
