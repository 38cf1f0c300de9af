using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Scan.Core
{
    /// <summary>File helpers for folder entry.</summary>
    public static class Common
    {
        public static bool FileStrings(this string folder, int pagesPerSheet, ref Dictionary<string, List<string>> bag, bool flag)
        {
            throw new NotImplementedException();
        }

        public static ConcurrentDictionary<int, string[]> FilterImageBag(this List<string> files, int pagesPerSheet)
        {
            throw new NotImplementedException();
        }
    }
}
