using System;
using Emgu.CV;
using Emgu.CV.Structure;
using Scan.Model;

namespace Scan.Core
{
    /// <summary>
    /// Reads one sheet against its template: finds each page's anchors, shifts the page's graphs
    /// by the offset found, measures the cells and builds the Result. Used by PaintTab and by
    /// EnterDal.Enter.
    /// </summary>
    public static class Recognizer
    {
        public static Result Recognize(Paper paper, Parameter parameter, Image<Gray, byte>[] pages)
        {
            throw new NotImplementedException();
        }
    }
}
